// Plays the engine's part (and the game's): builds a small scene, wraps a native bone, runs frames.
using System;
using DrateRio.DynamicBone;
using UnityEngine;
using Native = DrateRio.DynamicBone.Native;

GameObject character = new GameObject("Character");
Transform parent = character.transform;
Transform[] bones = new Transform[4];
for (int i = 0; i < bones.Length; i++)
{
    bones[i] = new GameObject("Hair" + i).transform;
    bones[i].parent = parent;
    // Each hair bone is parented to the previous one before its world position is set, so the
    // chain lies straight along x at height 2 with bones 0.5 apart. Lying sideways like this, it
    // swings down under gravity once started.
    bones[i].position = new Vector3(i * 0.5f, 2, 0);
    parent = bones[i];
}

Native.DynamicBone native = character.AddComponent<Native.DynamicBone>();
native.m_Root = bones[0];
native.m_Gravity = new Vector3(0, -9.8f, 0);
// With elasticity and stiffness at 0 there is no pull toward the rest pose, so only gravity,
// damping, the colliders and the fixed bone lengths shape the motion.
native.m_Elasticity = 0;
native.m_Stiffness = 0;
native.m_Radius = 0.05f;

DynamicBoneCollider head = new GameObject("Head").AddComponent<DynamicBoneCollider>();
head.transform.position = new Vector3(0.3f, 1.4f, 0);
head.Radius = 0.25f;
DynamicBoneColliderPanel floor = new GameObject("Floor").AddComponent<DynamicBoneColliderPanel>();
floor.transform.position = new Vector3(0, 0.8f, 0);

DynamicBone bone = character.AddComponent<DynamicBone>();
bone.DynamicBonePacking(native);
bone.AddDynamicBoneColliderRange(new DynamicBoneColliderBaseAgent[] { head, floor });
Console.WriteLine("Root: " + bone.RootName + ", colliders: " + bone.ColliderCount);
for (int i = 0; i < bone.ColliderCount; i++)
    Console.WriteLine("  " + bone.GetCollider(i).ColliderName);

bone.Init();
bone.StartDynamicBone();
Run(120, "started");
bone.StopDynamicBone();
Run(30, "stopped");

void Run(int frames, string state)
{
    for (int frame = 1; frame <= frames; frame++)
    {
        // The stub's Time never advances by itself. A frame of 1/60 matches the default
        // m_UpdateRate of 60, so each frame runs exactly one simulation step.
        Time.deltaTime = 1 / 60f;
        // Calls LateUpdate on each component of the character that declares one, which is how the
        // native bone advances.
        character.SendMessage("LateUpdate");
        if (frame % 30 == 0)
            Console.WriteLine(state + ", frame " + frame + ": " + string.Join(" ", Array.ConvertAll(bones, b => b.position)));
    }
}
