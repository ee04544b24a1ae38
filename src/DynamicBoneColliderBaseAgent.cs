/*
 * Interface for a collider proxy that wraps a native DynamicBoneColliderBase through
 * DynamicBonePacking and exposes its shape settings and collision step.
 */
using DrateRio.DynamicBone.Native;
using UnityEngine;

namespace DrateRio.DynamicBone
{
    /// <summary>
    /// 这是动态骨骼碰撞器结构意外的功能属性操作代理
    /// </summary>
    /// <remarks>可以将动态骨骼中的碰撞器的参数等替换为其他的数据格式，来实现动态骨骼碰撞器的具体业务逻辑中的可变性</remarks>
    /// <example>动态骨骼碰撞器的功能属性，大部分由Json配置(牵引力度，移动次数等）</example>
    public interface DynamicBoneColliderBaseAgent
    {
        string ColliderName { get; }
        /// <summary>
        /// Takes the native collider to wrap and reports the outcome as a bool.
        /// </summary>
        bool DynamicBonePacking(Native.DynamicBoneColliderBase dynamicBoneColliderBase);
        void Destory();

        /// <summary>
        /// 动态骨骼碰撞器的Trigger成员是否作为动态骨骼碰撞器的碰撞器，为false时是
        /// </summary>
        bool IO { get; set; }

        /// <summary>
        /// 动态骨骼碰撞器是否有效
        /// </summary>
        bool Enabled { get; }

        DynamicBoneColliderBase.Direction Direction { get; set; }

        Vector3 Center { get; set; }

        DynamicBoneColliderBase.Bound Bound { get; set; }

        /// <summary>
        /// The particle position is passed by ref, so an implementation can move it in place using
        /// the given particle radius.
        /// </summary>
        void Collider(ref Vector3 particlePosition, float particleRadius);
    }
}
