/*
 * Wraps the native DynamicBoneCollider so it can be configured through properties and switched off
 * without disabling the component. The private io flag gates Collider: when it is false, particle
 * positions pass through unchanged, whatever Unity enabled state Enabled reports.
 * DynamicBonePacking copies radius, height, direction, center and bound from another native
 * collider of the same type.
 */
using System;
using UnityEngine;

namespace DrateRio.DynamicBone
{
    /// <summary>
    /// DynamicBone碰撞体
    /// </summary>
    public class DynamicBoneCollider : Native.DynamicBoneCollider, DynamicBoneColliderAgent, DynamicBoneColliderBaseAgent
    {
        /// <summary>
        /// 碰撞体状态
        /// </summary>
        private bool io = true;

        #region ====================
        /// <summary>
        /// 碰撞体是否可用
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Reports only the component's Unity enabled flag; the IO switch does not affect
                // it.
                return this.enabled;
            }
        }

        /// <summary>
        /// 碰撞体是否可用
        /// </summary>
        public bool IO
        {
            get { return io; }
            set { io = value; }
        }
        #endregion

        #region ====================
        /// <summary>
        /// 半径获取设置
        /// </summary>
        public new float Radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }
        /// <summary>
        /// 高度获取设置
        /// </summary>
        public new float Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
        /// <summary>
        /// 碰撞体类型获取设置
        /// </summary>
        public new Direction Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }
        /// <summary>
        /// 碰撞体位置获取设置
        /// </summary>
        public new Vector3 Center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }
        /// <summary>
        /// 碰撞体作用区域获取设置
        /// </summary>
        public new Bound Bound
        {
            get { return m_Bound; }
            set { m_Bound = value; }
        }
        #endregion

        /// <summary>
        /// MonoBoundry碰撞体进行碰撞
        /// </summary>
        public void Collider(ref Vector3 particlePosition, float particleRadius)
        {
            // When io is false the position is left exactly as passed in, so the collider is
            // skipped without being removed from any bone's list.
            if (io)
                m_Collide(ref particlePosition, particleRadius);
        }

        #region ====================
        /// <summary>
        /// DynamicBone要导入的dynamicBoneColliderBase信息
        /// </summary>
        public bool DynamicBonePacking(Native.DynamicBoneColliderBase dynamicBoneColliderBase)
        {
            if (dynamicBoneColliderBase == null)
                return false;

            // Because of the explicit cast, the source must be a Native.DynamicBoneCollider.
            // Passing any other collider type throws InvalidCastException instead of returning
            // false.
            Native.DynamicBoneCollider dynamicBoneCollider = (Native.DynamicBoneCollider)dynamicBoneColliderBase;

            Radius = dynamicBoneCollider.m_Radius;
            Height = dynamicBoneCollider.m_Height;
            Direction = dynamicBoneCollider.m_Direction;
            Center = dynamicBoneCollider.m_Center;
            Bound = dynamicBoneCollider.m_Bound;

            return true;
        }

        /// <summary>
        /// 销毁该实例
        /// </summary>
        public void Destory()
        {
            // Only this component is destroyed, not its GameObject, and Unity carries out the
            // destruction at the end of the current frame.
            UnityEngine.Object.Destroy(this);
        }

        public string ColliderName
        {
            get
            {
                // transform.name is the GameObject's name, the same value that
                // DynamicBoneColliderBase returns.
                return this.transform.name;
            }
        }
        #endregion
    }
}
