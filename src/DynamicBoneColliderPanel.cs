/*
 * Wraps the native plane collider with the same agent surface as DynamicBoneCollider. It offers an
 * IO switch that gates collision, accessors for direction, center and bound, packing from another
 * native plane collider, and self-destruction. No radius or height is exposed or copied here.
 */
using System;
using DrateRio.Helper;
using UnityEngine;

namespace DrateRio.DynamicBone
{
    /// <summary>
    /// DynamicBone碰撞面
    /// </summary>
    public class DynamicBoneColliderPanel : Native.DynamicBonePlaneCollider, DynamicBoneColliderPanelAgnet, DynamicBoneColliderBaseAgent
    {
        /// <summary>
        /// 碰撞面状态
        /// </summary>
        private bool m_IO = true;

        #region ====================
        /// <summary>
        /// 碰撞面状态
        /// </summary>
        public bool IO
        {
            get { return m_IO; }
            set { m_IO = value; }
        }

        /// <summary>
        /// 碰撞体是否可用
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Returns the component's enabled flag, which is separate from IO.
                return this.enabled;
            }
        }
        #endregion

        #region ====================
        /// <summary>
        /// 碰撞体类型获取设置
        /// </summary>
        public new Native.DynamicBoneColliderBase.Direction Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        /// <summary>
        /// 碰撞面位置获取设置
        /// </summary>
        public new Vector3 Center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        /// <summary>
        /// 碰撞面作用区域获取设置
        /// </summary>
        public new Native.DynamicBoneColliderBase.Bound Bound
        {
            get { return m_Bound; }
            set { m_Bound = value; }
        }
        #endregion

        /// <summary>
        /// 碰撞面进行碰撞
        /// </summary>
        public void Collider(ref Vector3 particlePosition, float particleRadius)
        {
            // With m_IO false the particle position comes back unchanged.
            if (m_IO)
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

            // The cast requires a Native.DynamicBonePlaneCollider source; any other collider type
            // throws InvalidCastException instead of returning false.
            Native.DynamicBonePlaneCollider dynamicBonePlaneCollider = (Native.DynamicBonePlaneCollider)dynamicBoneColliderBase;

            Direction = dynamicBonePlaneCollider.m_Direction;
            Center = dynamicBonePlaneCollider.m_Center;
            Bound = dynamicBonePlaneCollider.m_Bound;

            return true;
        }

        /// <summary>
        /// 销毁该实例
        /// </summary>
        public void Destory()
        {
            // Removes only this component, and Unity defers this to the end of the frame; the
            // GameObject stays.
            UnityEngine.Object.Destroy(this);
        }

        public string ColliderName
        {
            get
            {
                // This is the same value as gameObject.name.
                return this.transform.name;
            }
        }
        #endregion
    }
}
