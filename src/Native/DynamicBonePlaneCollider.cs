using UnityEngine;

namespace DrateRio.DynamicBone.Native
{
	/// <summary>
	/// 平面碰撞器：过m_Center、以m_Direction轴为法线的平面
	/// </summary>
	public class DynamicBonePlaneCollider : DynamicBoneColliderBase
	{
		public override void m_Collide(ref Vector3 particlePosition, float particleRadius)
		{
			Vector3 normal = WorldAxis();
			float height = Vector3.Dot(particlePosition - transform.TransformPoint(m_Center), normal);
			// Outside keeps the particle on the normal's side, Inside on the other side.
			float side = m_Bound == Bound.Outside ? 1 : -1;
			if (height * side < particleRadius)
				particlePosition = particlePosition + normal * (side * particleRadius - height);
		}
	}
}
