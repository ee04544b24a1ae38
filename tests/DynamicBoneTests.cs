/*
 * Runs the bone wrapper against the native simulation with the stub engine. Chain builds a bone
 * chain along x on a character, wraps its native bone as the example does, and Frames plays
 * 1/60-second frames by sending LateUpdate. The tests cover copying settings and sharing lists
 * through packing, adding and removing colliders, starting and stopping, exclusions and end
 * particles, distant disabling, and collisions with IO on or off.
 */
using DrateRio.DynamicBone;
using UnityEngine;
using Xunit;
using Native = DrateRio.DynamicBone.Native;

public class DynamicBoneTests
{
    // A native bone on a character, with a chain of bones 1 apart along x from the origin, wrapped as the example does.
    internal static DynamicBone Chain(int count, out Transform[] bones)
    {
        GameObject character = new GameObject("Character");
        bones = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            bones[i] = new GameObject("Bone" + i).transform;
            // The parent is set before the position, so each bone lands at world x = i.
            bones[i].parent = i == 0 ? character.transform : bones[i - 1];
            bones[i].position = new Vector3(i, 0, 0);
        }
        Native.DynamicBone native = character.AddComponent<Native.DynamicBone>();
        native.m_Root = bones[0];
        // A gravity of -10 with elasticity and stiffness at 0 lets the chain hang freely from its
        // root.
        native.m_Gravity = new Vector3(0, -10, 0);
        native.m_Elasticity = 0;
        native.m_Stiffness = 0;
        DynamicBone bone = character.AddComponent<DynamicBone>();
        bone.DynamicBonePacking(native);
        return bone;
    }

    internal static void Frames(DynamicBone bone, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // At the default m_UpdateRate of 60, each of these frames runs one simulation step.
            Time.deltaTime = 1 / 60f;
            bone.gameObject.SendMessage("LateUpdate");
        }
    }

    [Fact]
    public void PackingTakesEverySettingAndSharesTheLists()
    {
        Native.DynamicBone native = new Native.DynamicBone
        {
            m_Root = new GameObject("Root").transform, m_UpdateMode = Native.DynamicBone.UpdateMode.UnscaledTime, m_UpdateRate = 30,
            m_Damping = 0.2f, m_DampingDistrib = new AnimationCurve(), m_Elasticity = 0.3f, m_ElasticityDistrib = new AnimationCurve(),
            m_Stiffness = 0.4f, m_StiffnessDistrib = new AnimationCurve(), m_Inert = 0.5f, m_InertDistrib = new AnimationCurve(),
            m_Radius = 0.6f, m_RadiusDistrib = new AnimationCurve(), m_EndLength = 0.7f, m_EndOffset = new Vector3(1, 2, 3),
            m_Gravity = new Vector3(0, -1, 0), m_Force = new Vector3(4, 0, 0), m_FreezeAxis = Native.DynamicBone.FreezeAxis.Z,
            m_DistantDisable = true, m_ReferenceObject = new GameObject("Camera").transform, m_DistanceToObject = 5,
        };
        DynamicBone bone = new DynamicBone();

        // Packing null is expected to fail and report false.
        Assert.False(bone.DynamicBonePacking(null));
        Assert.True(bone.DynamicBonePacking(native));
        Assert.Equal((native.m_Root, native.m_UpdateMode, native.m_UpdateRate, native.m_Damping, native.m_DampingDistrib, native.m_Elasticity,
            native.m_ElasticityDistrib, native.m_Stiffness, native.m_StiffnessDistrib, native.m_Inert, native.m_InertDistrib, native.m_Radius,
            native.m_RadiusDistrib, native.m_EndLength, native.m_EndOffset, native.m_Gravity, native.m_Force, native.m_Exclusions,
            native.m_FreezeAxis, native.m_DistantDisable, native.m_ReferenceObject, native.m_DistanceToObject),
            (bone.Root, bone.UpdateMode, bone.UpdateRate, bone.Damping, bone.DampingDistrib, bone.Elasticity,
            bone.ElasticityDistrib, bone.Stiffness, bone.StiffnessDistrib, bone.Inert, bone.InertDistrib, bone.Radius,
            bone.RadiusDistrib, bone.EndLength, bone.EndOffset, bone.Gravity, bone.Force, bone.Exclusions,
            bone.FreezeAxis, bone.DistantDisable, bone.ReferenceObject, bone.DistanceToObject));
        Assert.Equal("Root", bone.RootName);

        DynamicBoneCollider collider = new GameObject("Head").AddComponent<DynamicBoneCollider>();
        bone.AddDynamicBoneCollider(collider);
        // A collider added through the wrapper is expected to appear in the native bone's own
        // list, so the two hold the same list.
        Assert.Same(collider, Assert.Single(native.m_Colliders));
    }

    [Fact]
    public void CollidersAreAddedAndRemovedThroughTheirAgents()
    {
        DynamicBone bone = new DynamicBone();
        DynamicBoneCollider head = new GameObject("Head").AddComponent<DynamicBoneCollider>();
        DynamicBoneColliderPanel floor = new GameObject("Floor").AddComponent<DynamicBoneColliderPanel>();

        Assert.True(bone.AddDynamicBoneCollider(head));
        Assert.False(bone.AddDynamicBoneCollider(head));
        Assert.False(bone.AddDynamicBoneCollider(null));
        Assert.False(bone.AddDynamicBoneColliderRange(null));
        // Head is already present, null is skipped and floor is counted once, yet the call is
        // expected to report true because it added something.
        Assert.True(bone.AddDynamicBoneColliderRange(new DynamicBoneColliderBaseAgent[] { head, null, floor, floor }));
        Assert.Equal(2, bone.ColliderCount);
        // Colliders are expected to keep the order in which they were added.
        Assert.Equal("Floor", bone.GetCollider(1).ColliderName);

        Assert.True(bone.RemoveDynamicBoneCollider(head));
        Assert.False(bone.RemoveDynamicBoneCollider(head));
        Assert.False(bone.RemoveDynamicBoneColliderRange(null));
        // Removing a range that holds an already-removed collider and a null is still expected to
        // report true, because floor is removed.
        Assert.True(bone.RemoveDynamicBoneColliderRange(new DynamicBoneColliderBaseAgent[] { head, null, floor }));
        Assert.Equal(0, bone.ColliderCount);
    }

    [Fact]
    public void StartedChainFallsKeepingItsLengthsAndHoldsStillWhenStopped()
    {
        DynamicBone bone = Chain(3, out Transform[] bones);
        bone.Init();
        Frames(bone, 10);
        // After Init but before StartDynamicBone, frames are expected to leave the bones
        // untouched.
        Assert.Equal(new Vector3(2, 0, 0), bones[2].position);

        bone.StartDynamicBone();
        Frames(bone, 30);
        // Thirty frames is half a second of falling, expected to drop the tip below -0.5.
        Assert.True(bones[2].position.y < -0.5f);
        for (int i = 1; i < 3; i++)
            Assert.Equal(1, (bones[i].position - bones[i - 1].position).magnitude, 3);

        bone.StopDynamicBone();
        Vector3 stopped = bones[2].position;
        Frames(bone, 10);
        // Once stopped, frames are expected to leave the bones exactly where they were.
        Assert.Equal(stopped, bones[2].position);

        bone.StartDynamicBone();
        Frames(bone, 10);
        // Restarting is expected to continue the fall from the stopped pose.
        Assert.True(bones[2].position.y < stopped.y);
    }

    [Fact]
    public void ParticlesLeaveOutExclusionsAndEndPastEachChain()
    {
        DynamicBone bone = Chain(3, out Transform[] bones);
        Transform excluded = new GameObject("Excluded").transform;
        excluded.parent = bones[0];
        new GameObject("UnderExcluded").transform.parent = excluded;
        bone.Exclusions.Add(excluded);
        bone.EndLength = 1;
        bone.Radius = 3;
        bone.RadiusDistrib = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        bone.Init();

        // Neither the excluded bone nor its child gets a particle. One transformless end particle
        // follows the last bone, because EndLength is positive.
        Assert.Equal(new[] { bones[0], bones[1], bones[2], null }, bone.m_Particles.ConvertAll(p => p.m_Transform));
        // The end particle extends the last bone by EndLength times its length: 2 + (2 - 1) × 1 =
        // 3 along x.
        Assert.Equal(new Vector3(3, 0, 0), bone.m_Particles[3].m_Position);
        // The depths 0..3 are normalised to 0..1, and the curve scales Radius 3 into 0, 1, 2, 3.
        Assert.Equal(new[] { 0f, 1, 2, 3 }, bone.m_Particles.ConvertAll(p => p.m_Radius));

        bone.Root = null;
        bone.Init();
        bone.StartDynamicBone();
        Frames(bone, 1);
        // A null Root is expected to give an empty chain that running frames leaves empty.
        Assert.Empty(bone.m_Particles);
    }

    [Fact]
    public void DistantDisableStopsTheChainWhileTheReferenceIsFar()
    {
        DynamicBone bone = Chain(2, out Transform[] bones);
        bone.DistantDisable = true;
        bone.DistanceToObject = 10;
        bone.ReferenceObject = new GameObject("Camera").transform;
        bone.ReferenceObject.position = new Vector3(0, 0, 11);
        bone.Init();
        bone.StartDynamicBone();
        Frames(bone, 10);
        // The camera is 11 away, beyond the limit of 10, so the bone is expected to stay level.
        Assert.Equal(new Vector3(1, 0, 0), bones[1].position);

        bone.ReferenceObject.position = new Vector3(0, 0, 9);
        Frames(bone, 10);
        // At 9 away the simulation resumes and the bone starts to fall.
        Assert.True(bones[1].position.y < 0);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void AColliderInTheListStopsAFallingBoneUnlessItsIOIsOff(bool io)
    {
        DynamicBone bone = Chain(2, out Transform[] bones);
        DynamicBoneColliderPanel floor = new GameObject("Floor").AddComponent<DynamicBoneColliderPanel>();
        // The plane sits at y -0.5 with its default normal +y, so the falling bone should rest on
        // it.
        floor.transform.position = new Vector3(0, -0.5f, 0);
        floor.IO = io;
        bone.AddDynamicBoneCollider(floor);
        bone.Init();
        bone.StartDynamicBone();
        Frames(bone, 60);
        // The small margin below the plane allows for the length constraint, which runs after the
        // colliders and can move the particle slightly.
        Assert.Equal(io, bones[1].position.y > -0.51f);
    }
}
