/*
 * Pushes a particle out of a sphere or capsule around m_Center, or keeps it inside one, by moving
 * the particle along the line from the nearest point of the capsule's core segment.
 */
using System;
using UnityEngine;

namespace DrateRio.DynamicBone.Native
{
	/// <summary>
	/// 球体碰撞器；m_Height大于两倍m_Radius时为沿m_Direction轴的胶囊体
	/// </summary>
	public class DynamicBoneCollider : DynamicBoneColliderBase
	{
		public float m_Radius = 0.5f;
		public float m_Height;

		public override void m_Collide(ref Vector3 particlePosition, float particleRadius)
		{
			// The nearest point of the capsule's core segment (a single point for a sphere).
			Vector3 center = transform.TransformPoint(m_Center);
			Vector3 half = WorldAxis() * Math.Max(0f, m_Height * 0.5f - m_Radius);
			Vector3 segment = half * 2;
			// t places the particle along the segment starting at center - half, clamped to its
			// ends. For a capsule at (0,1,0) with radius 0.5 and height 3 on Y, the segment runs
			// from y 0 to y 2; a particle at (0.2,1.9,0) gives t 0.95 and nearest point (0,1.9,0).
			float t = segment.sqrMagnitude > 0 ? Math.Clamp(Vector3.Dot(particlePosition - center + half, segment) / segment.sqrMagnitude, 0f, 1f) : 0f;
			Vector3 nearest = center - half + segment * t;

			Vector3 offset = particlePosition - nearest;
			float distance = offset.magnitude;
			if (m_Bound == Bound.Outside)
			{
				float limit = m_Radius + particleRadius;
				// A particle exactly on the core has no direction to be pushed in and is left
				// where it is.
				if (distance < limit && distance > 0)
					particlePosition = nearest + offset * (limit / distance);
			}
			else
			{
				// When the particle radius reaches the collider radius, limit is 0 and the
				// particle is drawn onto the core.
				float limit = Math.Max(0f, m_Radius - particleRadius);
				if (distance > limit)
					particlePosition = nearest + offset * (limit / distance);
			}
		}
	}
}
