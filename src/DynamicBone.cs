/*
 * Wraps the native DynamicBone component so that its settings and collider list can be reached
 * through public properties and the DynamicBoneAgent interface. DynamicBonePacking copies every
 * listed setting from an existing native component into this one. The collider methods then edit
 * m_Colliders one agent at a time, and the range methods loop over arrays. Init runs the inherited
 * SetupParticles, and StartDynamicBone and StopDynamicBone toggle the inherited m_IO flag. The
 * class declares no fields, so every property reads or writes a base field directly.
 */
using System;
using System.Collections.Generic;
using DrateRio.Helper;
using UnityEngine;

namespace DrateRio.DynamicBone
{
	public class DynamicBone : Native.DynamicBone, DynamicBoneAgent
	{
		public bool DynamicBonePacking(Native.DynamicBone dynamicBone)
		{
			// A null source leaves every setting untouched and returns false. Otherwise every
			// value below is copied and the result is always true.
			if (dynamicBone == null)
				return false;

			Root = dynamicBone.m_Root;
			UpdateMode = dynamicBone.m_UpdateMode;
			UpdateRate = dynamicBone.m_UpdateRate;
			Damping = dynamicBone.m_Damping;
			Elasticity = dynamicBone.m_Elasticity;
			Stiffness = dynamicBone.m_Stiffness;
			Inert = dynamicBone.m_Inert;
			Radius = dynamicBone.m_Radius;
			EndLength = dynamicBone.m_EndLength;
			EndOffset = dynamicBone.m_EndOffset;
			Gravity = dynamicBone.m_Gravity;
			Force = dynamicBone.m_Force;
			DampingDistrib = dynamicBone.m_DampingDistrib;
			ElasticityDistrib = dynamicBone.m_ElasticityDistrib;
			StiffnessDistrib = dynamicBone.m_StiffnessDistrib;
			InertDistrib = dynamicBone.m_InertDistrib;
			RadiusDistrib = dynamicBone.m_RadiusDistrib;
			// The base field is assigned directly because this class exposes no setter for the
			// collider list. The collider methods below then edit whatever this now refers to.
			m_Colliders = dynamicBone.m_Colliders;
			// Exclusions is a List, so this shares the source's list object: adding or removing
			// exclusions on either component afterwards changes both.
			Exclusions = dynamicBone.m_Exclusions;
			FreezeAxis = dynamicBone.m_FreezeAxis;
			DistantDisable = dynamicBone.m_DistantDisable;
			ReferenceObject = dynamicBone.m_ReferenceObject;
			DistanceToObject = dynamicBone.m_DistanceToObject;

			return true;
		}

		/// <summary>
		/// 增加骨骼碰撞体
		/// </summary>
		public bool AddDynamicBoneCollider(DynamicBoneColliderBaseAgent colliderAgent)
		{
			if (colliderAgent == null)
				return false;

			// The explicit cast requires the agent to be a Native.DynamicBoneColliderBase; any
			// other implementation throws InvalidCastException. The Contains check keeps each
			// collider at most once, so adding the same agent twice returns false the second time.
			if (m_Colliders.Contains((Native.DynamicBoneColliderBase)colliderAgent))
				return false;

			m_Colliders.Add((Native.DynamicBoneColliderBase)colliderAgent);
			return true;
		}
		/// <summary>
		/// 增加骨骼碰撞体组
		/// </summary>
		public bool AddDynamicBoneColliderRange(DynamicBoneColliderBaseAgent[] colliderAgents)
		{
			if (colliderAgents == null)
				return false;

			// Null or duplicate entries are turned away by AddDynamicBoneCollider, but its false
			// results are discarded. This method therefore returns true for any non-null array,
			// even an empty one.
			ArrayHelper.Foreach(colliderAgents, collider => {
				AddDynamicBoneCollider(collider);
			});

			return true;
		}

		/// <summary>
		/// 获取骨骼碰撞体总数
		/// </summary>
		public int ColliderCount { get { return m_Colliders.Count; } }

		/// <summary>
		/// 获取骨骼碰撞体
		/// </summary>
		public DynamicBoneColliderBaseAgent GetCollider(int index)
		{
			// The stored collider is cast back to the agent interface, which throws if the entry
			// does not implement DynamicBoneColliderBaseAgent.
			return (DynamicBoneColliderBaseAgent)m_Colliders[index];
		}

		/// <summary>
		/// 移除骨骼碰撞体
		/// </summary>
		public bool RemoveDynamicBoneCollider(DynamicBoneColliderBaseAgent colliderAgent)
		{
			if (colliderAgent == null)
				return false;

			// An agent that is not in the list returns false and changes nothing. Adds through
			// AddDynamicBoneCollider never store duplicates, so one Remove clears such an agent.
			if (!m_Colliders.Contains((Native.DynamicBoneColliderBase)colliderAgent))
				return false;

			m_Colliders.Remove((Native.DynamicBoneColliderBase)colliderAgent);
			return true;
		}
		/// <summary>
		/// 移除骨骼碰撞体组
		/// </summary>
		public bool RemoveDynamicBoneColliderRange(DynamicBoneColliderBaseAgent[] colliderAgents)
		{
			if (colliderAgents == null)
				return false;

			// As with the add range, per-element results are ignored and any non-null array
			// returns true.
			ArrayHelper.Foreach(colliderAgents, collider => {
				RemoveDynamicBoneCollider(collider);
			});

			return true;
		}

		/// <summary>
		/// DynamicBone设置值获取
		/// </summary>
		public new Transform Root
		{
			get { return m_Root; }
			set { m_Root = value; }
		}
		/// <summary>
		/// Each of these new properties hides the base member of the same name and reads or writes
		/// the inherited m_ field directly. Code holding the object as Native.DynamicBone sees the
		/// base member instead.
		/// </summary>
		public new UpdateMode UpdateMode
		{
			get { return m_UpdateMode; }
			set { m_UpdateMode = value; }
		}
		public new float UpdateRate
		{
			get { return m_UpdateRate; }
			set { m_UpdateRate = value; }
		}
		public new float Damping
		{
			get { return m_Damping; }
			set { m_Damping = value; }
		}
		public new float Elasticity
		{
			get { return m_Elasticity; }
			set { m_Elasticity = value; }
		}
		public new float Stiffness
		{
			get { return m_Stiffness; }
			set { m_Stiffness = value; }
		}
		public new float Inert
		{
			get { return m_Inert; }
			set { m_Inert = value; }
		}
		public new float Radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}
		public new float EndLength
		{
			get { return m_EndLength; }
			set { m_EndLength = value; }
		}
		public new Vector3 EndOffset
		{
			get { return m_EndOffset; }
			set { m_EndOffset = value; }
		}
		public new Vector3 Gravity
		{
			get { return m_Gravity; }
			set { m_Gravity = value; }
		}
		public new Vector3 Force
		{
			get { return m_Force; }
			set { m_Force = value; }
		}
		public new List<Transform> Exclusions
		{
			get { return m_Exclusions; }
			set { m_Exclusions = value; }
		}
		public new FreezeAxis FreezeAxis
		{
			get { return m_FreezeAxis; }
			set { m_FreezeAxis = value; }
		}
		public new bool DistantDisable
		{
			get { return m_DistantDisable; }
			set { m_DistantDisable = value; }
		}
		public new Transform ReferenceObject
		{
			get { return m_ReferenceObject; }
			set { m_ReferenceObject = value; }
		}
		public new float DistanceToObject
		{
			get { return m_DistanceToObject; }
			set { m_DistanceToObject = value; }
		}
        /// <summary>
        /// 取得骨骼根节点名字
        /// </summary>
        public string RootName
        {
            get
            {
				// Root must be assigned first, because this dereferences it without a check.
				return Root.name;
            }
        }

		/// <summary>
		/// 初始化DynamicBone。当DynamicBone创建完成后，必须执行此方法
		/// </summary>
		public void Init()
		{
			// This is only a public entry point to the inherited SetupParticles.
			SetupParticles ();
		}

		/// <summary>
		/// 启动DynamicBone
		/// </summary>
		public void StartDynamicBone()
		{
			// Only the inherited m_IO flag changes and nothing is reset, so stopping and then
			// starting resumes with the existing setup.
			m_IO = true;
		}

		/// <summary>
		/// 停用DynamicBone
		/// </summary>
		public void StopDynamicBone()
		{
			m_IO = false;
		}

		/// <summary>
		/// AnimationCurve is a class, so the five Distrib curves copied in DynamicBonePacking are
		/// shared with the source component rather than duplicated.
		/// </summary>
		public new AnimationCurve DampingDistrib {
			get { return m_DampingDistrib; }
			set { m_DampingDistrib = value; }
		}

		public new AnimationCurve ElasticityDistrib {
			get { return m_ElasticityDistrib; }
			set { m_ElasticityDistrib = value; }
		}

		public new AnimationCurve StiffnessDistrib {
			get { return m_StiffnessDistrib; }
			set { m_StiffnessDistrib = value; }
		}

		public new AnimationCurve InertDistrib {
			get { return m_InertDistrib; }
			set { m_InertDistrib = value; }
		}

		public new AnimationCurve RadiusDistrib {
			get { return m_RadiusDistrib; }
			set { m_RadiusDistrib = value; }
		}
    }
}
