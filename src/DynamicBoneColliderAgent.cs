using DrateRio.DynamicBone.Native;
using UnityEngine;

namespace DrateRio.DynamicBone
{
    /// <summary>
    /// 这是动态骨骼碰撞器结构意外的功能属性操作代理
    /// </summary>
    /// <remarks>可以将动态骨骼中的碰撞器的参数等替换为其他的数据格式，来实现动态骨骼碰撞器的具体业务逻辑中的可变性</remarks>
    /// <example>动态骨骼碰撞器的功能属性，大部分由Json配置(碰撞半径或球Trigger的半径等），这里即可以转换为Json字符串采集到动态骨骼碰撞器中，也可以是根据数据过程自动生成Json，还可以是其他格式的数据，比如Xml</example>
    public interface DynamicBoneColliderAgent : DynamicBoneColliderBaseAgent
    {
        /// <summary>
        /// 动态骨骼碰撞器的半径
        /// </summary>
        float Radius { get; set; }
        /// <summary>
        /// 动态骨骼碰撞器的高度
        /// </summary>
        float Height { get; set; }
    }
}
