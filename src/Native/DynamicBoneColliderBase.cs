/*
 * Holds what the native colliders share: an axis, a local center and whether particles stay
 * outside or inside. Its m_Collide leaves particles in place unless a subclass overrides it.
 * Native.DynamicBone calls m_Collide on colliders that are not agents.
 */
using UnityEngine;

namespace DrateRio.DynamicBone.Native
{
	/// <summary>
	/// 动态骨骼碰撞器基类：在碰撞器自身空间中，m_Center为位置，m_Direction为轴
	/// </summary>
	public class DynamicBoneColliderBase : MonoBehaviour
	{
		public enum Direction { X, Y, Z }

		public enum Bound { Outside, Inside }

		public Direction m_Direction = Direction.Y;
		public Vector3 m_Center;
		public Bound m_Bound = Bound.Outside;

		/// <summary>
		/// 将粒子移出（或留在）碰撞器，基类不移动粒子
		/// </summary>
		public virtual void m_Collide(ref Vector3 particlePosition, float particleRadius)
		{
		}

		/// <summary>
		/// m_Direction轴在世界空间中的单位向量
		/// </summary>
		protected Vector3 WorldAxis()
		{
			return transform.TransformDirection(new Vector3(m_Direction == Direction.X ? 1 : 0, m_Direction == Direction.Y ? 1 : 0, m_Direction == Direction.Z ? 1 : 0));
		}
	}
}
