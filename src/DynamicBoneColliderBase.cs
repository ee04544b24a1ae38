/*
 * Gives the native base collider the agent interface: an IO flag, name and activity queries, and a
 * packing method that copies the fields shared by every collider type.
 */
using System;
using UnityEngine;

namespace DrateRio.DynamicBone
{
	public class DynamicBoneColliderBase : Native.DynamicBoneColliderBase, DynamicBoneColliderBaseAgent
	{
		/// <summary>
		/// Defaults to true. Collider in this class never reads it, so it only matters to overrides
		/// or to callers that check IO.
		/// </summary>
		private bool m_IO = true;

		public string ColliderName { get { return this.gameObject.name; } }

		/// <summary>
		/// DynamicBone要导入的dynamicBoneColliderBase信息
		/// </summary>
		public virtual bool DynamicBonePacking(Native.DynamicBoneColliderBase dynamicBoneColliderBase)
		{
			if (dynamicBoneColliderBase == null)
				return false;

			// No cast is done here, so any native collider type is accepted; only direction,
			// center and bound are copied.
			Direction = dynamicBoneColliderBase.m_Direction;
			Center = dynamicBoneColliderBase.m_Center;
			Bound = dynamicBoneColliderBase.m_Bound;

			return true;
		}

		/// <summary>
		/// 销毁该实例
		/// </summary>
		public void Destory()
		{
			UnityEngine.Object.Destroy(this);
		}

		public bool IO
		{
			get { return m_IO; }
			set { m_IO = value; }
		}

		public bool Enabled {
			get {
				// Unlike the other collider wrappers, this checks whether the GameObject is active
				// in the hierarchy, not the component's enabled flag.
				return this.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// DynamicBone值设置值获取
		/// </summary>
		public new Native.DynamicBoneColliderBase.Direction Direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}
		public new Vector3 Center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}
		public new Native.DynamicBoneColliderBase.Bound Bound
		{
			get { return m_Bound; }
			set { m_Bound = value; }
		}

		/// <summary>
		/// The body is empty here, so a plain DynamicBoneColliderBase leaves particle positions
		/// unchanged; derived classes can override it.
		/// </summary>
		public virtual void Collider(ref Vector3 particlePosition, float particleRadius)
		{
		}
	}
}
