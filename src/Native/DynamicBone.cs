/*
 * Simulates a chain of bones as particles. SetupParticles walks the hierarchy under m_Root depth
 * first into m_Particles, and LateUpdate advances them in fixed steps of 1/m_UpdateRate and writes
 * their positions back to the bones. Each step pins the root particle to m_Root and moves every
 * other particle by damped Verlet integration under gravity plus force and an inert share of the
 * object's movement. It then pulls the particle toward its rest pose, lets each collider in
 * m_Colliders push it, and restores its length to its parent. Per-particle settings are copied at
 * setup, so SetupParticles must run again after they change; nothing moves while m_IO is false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrateRio.DynamicBone.Native
{
	/// <summary>
	/// 动态骨骼：m_Root下的骨骼链在重力、牵引力和惯性下摆动，并被碰撞器推开
	/// </summary>
	public class DynamicBone : MonoBehaviour
	{
		public enum UpdateMode { Normal, AnimatePhysics, UnscaledTime }

		public enum FreezeAxis { None, X, Y, Z }

		public Transform m_Root;
		public UpdateMode m_UpdateMode = UpdateMode.Normal;
		public float m_UpdateRate = 60;
		public float m_Damping = 0.1f;
		public AnimationCurve m_DampingDistrib;
		public float m_Elasticity = 0.1f;
		public AnimationCurve m_ElasticityDistrib;
		public float m_Stiffness = 0.1f;
		public AnimationCurve m_StiffnessDistrib;
		public float m_Inert;
		public AnimationCurve m_InertDistrib;
		public float m_Radius;
		public AnimationCurve m_RadiusDistrib;
		public float m_EndLength;
		public Vector3 m_EndOffset;
		public Vector3 m_Gravity;
		public Vector3 m_Force;
		public List<DynamicBoneColliderBase> m_Colliders = new List<DynamicBoneColliderBase>();
		public List<Transform> m_Exclusions = new List<Transform>();
		public FreezeAxis m_FreezeAxis = FreezeAxis.None;
		public bool m_DistantDisable;
		public Transform m_ReferenceObject;
		public float m_DistanceToObject = 20;
		/// <summary>
		/// 是否在每帧计算，启动前为false
		/// </summary>
		public bool m_IO;

		/// <summary>
		/// m_Transform is null for an end particle and m_ParentIndex is -1 for the root.
		/// m_RestOffset is the world offset from the parent at setup, and m_Depth is the sum of
		/// rest lengths back to the root.
		/// </summary>
		internal class Particle
		{
			internal Transform m_Transform;
			internal int m_ParentIndex;
			internal float m_Damping, m_Elasticity, m_Stiffness, m_Inert, m_Radius, m_Depth;
			internal Vector3 m_Position, m_PrevPosition, m_RestOffset;
		}

		/// <summary>
		/// Depth-first order gives every parent a lower index than its children. UpdateParticles
		/// relies on this: it walks upward from index 1 and reads each parent after that parent has
		/// already moved in the same step.
		/// </summary>
		internal readonly List<Particle> m_Particles = new List<Particle>();
		private Vector3 m_ObjectPrevPosition;
		/// <summary>
		/// Holds time left over below one step, carried from frame to frame.
		/// </summary>
		private float m_Time;

		/// <summary>
		/// 从m_Root建立粒子：每根骨骼一个（排除m_Exclusions及其子骨骼），链末端可再加一个无骨骼的粒子
		/// </summary>
		public void SetupParticles()
		{
			m_Particles.Clear();
			m_Time = 0;
			m_ObjectPrevPosition = transform.position;
			if (m_Root == null)
				return;

			AppendParticles(m_Root, -1);

			float maxDepth = 0;
			foreach (Particle p in m_Particles)
				maxDepth = System.Math.Max(maxDepth, p.m_Depth);
			foreach (Particle p in m_Particles)
			{
				// Depth is normalised to 0..1. For example, bones 1 apart plus an end particle
				// give depths 0, 1, 2, 3, which become 0, 1/3, 2/3, 1. A radius of 3 with a curve
				// from (0,0) to (1,1) then gives radii 0, 1, 2, 3.
				float depth = maxDepth > 0 ? p.m_Depth / maxDepth : 0;
				p.m_Damping = Distrib(m_Damping, m_DampingDistrib, depth);
				p.m_Elasticity = Distrib(m_Elasticity, m_ElasticityDistrib, depth);
				p.m_Stiffness = Distrib(m_Stiffness, m_StiffnessDistrib, depth);
				p.m_Inert = Distrib(m_Inert, m_InertDistrib, depth);
				p.m_Radius = Distrib(m_Radius, m_RadiusDistrib, depth);
			}
		}

		private void AppendParticles(Transform bone, int parentIndex)
		{
			// Read before AddParticle. For the root this is the bone's own position, so a
			// childless root's end particle gets only m_EndOffset.
			Vector3 parentPosition = parentIndex >= 0 ? m_Particles[parentIndex].m_Position : bone.position;
			int index = AddParticle(bone, bone.position, parentIndex);

			int included = 0;
			for (int i = 0; i < bone.childCount; i++)
			{
				Transform child = bone.GetChild(i);
				if (m_Exclusions.Contains(child))
					continue;
				AppendParticles(child, index);
				included++;
			}

			// Extends the last bone by m_EndLength times its own length. With bones at x 1 and 2
			// and m_EndLength 1, the end particle lands at (3,0,0).
			if (included == 0 && (m_EndLength > 0 || m_EndOffset.sqrMagnitude > 0))
				AddParticle(null, bone.position + (bone.position - parentPosition) * m_EndLength + bone.TransformDirection(m_EndOffset), index);
		}

		private int AddParticle(Transform bone, Vector3 position, int parentIndex)
		{
			Particle p = new Particle { m_Transform = bone, m_ParentIndex = parentIndex, m_Position = position, m_PrevPosition = position };
			if (parentIndex >= 0)
			{
				Particle parent = m_Particles[parentIndex];
				p.m_RestOffset = position - parent.m_Position;
				p.m_Depth = parent.m_Depth + p.m_RestOffset.magnitude;
			}
			m_Particles.Add(p);
			return m_Particles.Count - 1;
		}

		private static float Distrib(float value, AnimationCurve curve, float depth)
		{
			// A null curve or one without keys leaves the base value unscaled.
			return curve != null && curve.keys.Length > 0 ? value * curve.Evaluate(depth) : value;
		}

		void LateUpdate()
		{
			Vector3 objectMove = transform.position - m_ObjectPrevPosition;
			// Updated even when the method returns early, so resuming after a stop or a distant
			// pause does not apply the whole move made meanwhile as one jump.
			m_ObjectPrevPosition = transform.position;
			if (!m_IO || m_Particles.Count == 0)
				return;
			if (m_DistantDisable && m_ReferenceObject != null && (m_ReferenceObject.position - transform.position).magnitude > m_DistanceToObject)
				return;

			// Fixed steps are taken from the accumulated time. At m_UpdateRate 30 with frames of
			// 1/60, a step runs every second frame; at 0 the step is infinite and the loop never
			// runs.
			m_Time += m_UpdateMode == UpdateMode.AnimatePhysics ? Time.fixedDeltaTime
				: m_UpdateMode == UpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			float step = 1 / m_UpdateRate;
			for (; m_Time >= step; m_Time -= step)
			{
				UpdateParticles(step, objectMove);
				// The object's move is applied only in the first step of a frame.
				objectMove = Vector3.zero;
			}

			// Positions are written in index order, parents first. Each child's world position is
			// set after its parent has moved; in the other order, the parent's later move would
			// drag the child.
			foreach (Particle p in m_Particles)
				if (p.m_Transform != null)
					p.m_Transform.position = p.m_Position;
		}

		private void UpdateParticles(float step, Vector3 objectMove)
		{
			Particle root = m_Particles[0];
			// Setting both positions pins the root with no velocity.
			root.m_Position = root.m_PrevPosition = m_Root.position;
			// Verlet takes acceleration times step squared. For example, gravity -9.8 at 60 steps
			// per second adds about -0.0027 per step.
			Vector3 force = (m_Gravity + m_Force) * (step * step);
			Vector3 freezeNormal = m_Root.TransformDirection(new Vector3(m_FreezeAxis == FreezeAxis.X ? 1 : 0, m_FreezeAxis == FreezeAxis.Y ? 1 : 0, m_FreezeAxis == FreezeAxis.Z ? 1 : 0));

			for (int i = 1; i < m_Particles.Count; i++)
			{
				Particle p = m_Particles[i];
				Particle parent = m_Particles[p.m_ParentIndex];

				// Verlet: last motion less damping, the force over the step, the inert share of the object's move.
				Vector3 inertMove = objectMove * p.m_Inert;
				Vector3 velocity = p.m_Position - p.m_PrevPosition;
				// Adding inertMove to both positions carries the particle along with the object
				// without turning that move into velocity.
				p.m_PrevPosition = p.m_Position + inertMove;
				p.m_Position = p.m_Position + velocity * (1 - p.m_Damping) + force + inertMove;

				Vector3 restPosition = parent.m_Position + p.m_RestOffset;
				// An elasticity of 0.1 closes 10% of the gap to the rest position each step.
				p.m_Position = p.m_Position + (restPosition - p.m_Position) * p.m_Elasticity;
				float restLength = p.m_RestOffset.magnitude;
				if (p.m_Stiffness > 0)
				{
					Vector3 away = p.m_Position - restPosition;
					// With a rest length of 1, stiffness 0.1 allows 1.8 away from the rest
					// position, and stiffness 1 locks the particle onto it.
					float maxAway = restLength * (1 - p.m_Stiffness) * 2;
					if (away.magnitude > maxAway)
						p.m_Position = restPosition + away * (maxAway / away.magnitude);
				}

				foreach (DynamicBoneColliderBase collider in m_Colliders)
				{
					// A collider that is also an agent is handled through its own Collider method
					// instead of m_Collide. Colliders run in list order, so a later one can push a
					// particle back into an earlier one.
					DynamicBoneColliderBaseAgent agent = collider as DynamicBoneColliderBaseAgent;
					if (agent != null)
						agent.Collider(ref p.m_Position, p.m_Radius);
					else
						collider.m_Collide(ref p.m_Position, p.m_Radius);
				}

				if (m_FreezeAxis != FreezeAxis.None)
					p.m_Position = p.m_Position - freezeNormal * Vector3.Dot(p.m_Position - parent.m_Position, freezeNormal);

				Vector3 fromParent = p.m_Position - parent.m_Position;
				// This length constraint runs last, so it overrides the colliders and a particle
				// can end slightly inside one.
				if (fromParent.magnitude > 0)
					p.m_Position = parent.m_Position + fromParent * (restLength / fromParent.magnitude);
			}
		}
	}
}
