/*
 * Checks the collider wrappers one call at a time. Each check moves a particle through the
 * wrapper's Collider method and compares the result, within a small tolerance, to a position
 * worked out from the sphere, capsule and plane rules. Further checks cover the IO switch, the
 * Inside bound, packing native colliders into wrappers, the Enabled state and Destory.
 */
using System;
using DrateRio.DynamicBone;
using UnityEngine;
using Xunit;
using Native = DrateRio.DynamicBone.Native;

public class ColliderTests
{
    /// <summary>
    /// A tolerance of 1e-4 absorbs float rounding in the square roots and divisions.
    /// </summary>
    static void AssertMoves(DynamicBoneColliderBaseAgent collider, Vector3 from, float radius, Vector3 to)
    {
        collider.Collider(ref from, radius);
        Assert.True((from - to).magnitude < 1e-4f, "expected " + to + ", got " + from);
    }

    static T At<T>(float x, float y) where T : Component, new()
    {
        T collider = new GameObject(typeof(T).Name).AddComponent<T>();
        collider.transform.position = new Vector3(x, y, 0);
        return collider;
    }

    [Fact]
    public void SphereKeepsParticlesOutOrInAndIOOffLeavesThem()
    {
        DynamicBoneCollider sphere = At<DynamicBoneCollider>(1, 0);
        sphere.Radius = 1;
        // The particle is 0.5 from the center, inside the reach of 1 + 0.1, so it goes to 1 + 0.5
        // × (1.1 / 0.5) = 2.1.
        AssertMoves(sphere, new Vector3(1.5f, 0, 0), 0.1f, new Vector3(2.1f, 0, 0));
        AssertMoves(sphere, new Vector3(3, 0, 0), 0.1f, new Vector3(3, 0, 0));
        sphere.IO = false;
        // With IO off, the same overlapping particle is expected to stay put.
        AssertMoves(sphere, new Vector3(1.5f, 0, 0), 0.1f, new Vector3(1.5f, 0, 0));
        sphere.IO = true;
        sphere.Bound = Native.DynamicBoneColliderBase.Bound.Inside;
        // Inside keeps the particle within 1 - 0.1 = 0.9 of the center, so x 3 is pulled back to
        // 1.9.
        AssertMoves(sphere, new Vector3(3, 0, 0), 0.1f, new Vector3(1.9f, 0, 0));
    }

    [Fact]
    public void CapsuleStretchesAlongItsDirection()
    {
        DynamicBoneCollider capsule = At<DynamicBoneCollider>(0, 1);
        capsule.Radius = 0.5f;
        capsule.Height = 3;
        capsule.Direction = Native.DynamicBoneColliderBase.Direction.Y;
        // The core segment runs from y 0 to y 2. At (0.2,1.9,0) the nearest point is (0,1.9,0), so
        // the particle is pushed out sideways to radius 0.5.
        AssertMoves(capsule, new Vector3(0.2f, 1.9f, 0), 0, new Vector3(0.5f, 1.9f, 0));
        // Past the segment's top, the end cap applies: 0.4 from (0,2,0), so the particle goes to
        // 0.5 above it.
        AssertMoves(capsule, new Vector3(0, 2.4f, 0), 0, new Vector3(0, 2.5f, 0));
        // About 0.82 from the segment's top, beyond the radius, so it is not moved.
        AssertMoves(capsule, new Vector3(0.2f, 2.8f, 0), 0, new Vector3(0.2f, 2.8f, 0));
        capsule.Bound = Native.DynamicBoneColliderBase.Bound.Inside;
        // With Inside, a particle 2 from the core at (0,1,0) is drawn back to 0.5 from it.
        AssertMoves(capsule, new Vector3(2, 1, 0), 0, new Vector3(0.5f, 1, 0));
    }

    [Fact]
    public void PlaneKeepsParticlesOnOneSide()
    {
        DynamicBoneColliderPanel plane = At<DynamicBoneColliderPanel>(0, 1);
        plane.Direction = Native.DynamicBoneColliderBase.Direction.X;
        // The plane passes through x 0 with normal +x. A particle at height -1 is lifted by 0.1 -
        // (-1) = 1.1, to x 0.1.
        AssertMoves(plane, new Vector3(-1, 0, 0), 0.1f, new Vector3(0.1f, 0, 0));
        AssertMoves(plane, new Vector3(3, 5, 0), 0.1f, new Vector3(3, 5, 0));
        plane.Bound = Native.DynamicBoneColliderBase.Bound.Inside;
        // With Inside the allowed side flips: height 3 moves by -0.1 - 3, to x -0.1.
        AssertMoves(plane, new Vector3(3, 5, 0), 0.1f, new Vector3(-0.1f, 5, 0));
    }

    [Fact]
    public void WrappersPackNativeCollidersAndReportTheirState()
    {
        Native.DynamicBoneCollider native = new Native.DynamicBoneCollider
        {
            m_Direction = Native.DynamicBoneColliderBase.Direction.Z, m_Center = new Vector3(1, 2, 3),
            m_Bound = Native.DynamicBoneColliderBase.Bound.Inside, m_Radius = 2, m_Height = 5,
        };
        GameObject parent = new GameObject("Body");
        DynamicBoneColliderBase wrapper = At<DynamicBoneColliderBase>(0, 0);
        wrapper.transform.parent = parent.transform;

        Assert.False(wrapper.DynamicBonePacking(null));
        Assert.True(wrapper.DynamicBonePacking(native));
        Assert.Equal((native.m_Direction, native.m_Center, native.m_Bound), (wrapper.Direction, wrapper.Center, wrapper.Bound));
        Assert.Equal("DynamicBoneColliderBase", wrapper.ColliderName);
        Assert.True(wrapper.Enabled);
        parent.SetActive(false);
        // Enabled is expected to follow the parent GameObject's active state, not just the
        // wrapper's own flag.
        Assert.False(wrapper.Enabled);

        DynamicBoneCollider capsule = At<DynamicBoneCollider>(0, 0);
        Assert.True(capsule.DynamicBonePacking(native));
        Assert.Equal((2f, 5f), (capsule.Radius, capsule.Height));
        // A plane collider cannot be packed into the sphere wrapper, and the call is expected to
        // throw rather than return false.
        Assert.Throws<InvalidCastException>(() => capsule.DynamicBonePacking(new Native.DynamicBonePlaneCollider()));
        capsule.enabled = false;
        Assert.False(capsule.Enabled);
        capsule.Destory();
        // The check runs in the same frame, so it expects the component to be gone at once.
        Assert.Null(capsule.gameObject.GetComponent<DynamicBoneCollider>());
    }
}
