using System.Collections.Generic;
using DrateRio.DynamicBone.Native;
using UnityEngine;

namespace DrateRio.DynamicBone
{
    /// <summary>
    /// 这是动态骨骼结构意外的功能属性代理
    /// </summary>
    /// <remarks>可以将动态骨骼中的参数等替换为其他的数据格式，来实现动态骨骼的具体业务逻辑中的可变性</remarks>
    /// <example>动态骨骼的功能属性，大部分由Json配置(牵引力度，移动次数等），这里即可以转换为Json字符串采集到动态骨骼中，也可以是根据数据过程自动生成Json，还可以是其他格式的数据，比如Xml</example>
    public interface DynamicBoneAgent
    {
        /// <summary>
        /// 根据属性包装一个动态骨骼（此时没有动态骨骼的Get能力，只能操作传入的动态骨骼对象）
        /// </summary>
        /// <param name="dynamicBone"></param>
        /// <returns></returns>
        bool DynamicBonePacking(Native.DynamicBone dynamicBone);
        /// <summary>
        /// 添加一个动态骨骼碰撞器代理
        /// </summary>
        /// <param name="colliderAgent"></param>
        /// <returns></returns>
        bool AddDynamicBoneCollider(DynamicBoneColliderBaseAgent colliderAgent);
        /// <summary>
        /// 添加一批动态骨骼碰撞器代理
        /// </summary>
        /// <param name="colliderAgents"></param>
        /// <returns></returns>
        bool AddDynamicBoneColliderRange(DynamicBoneColliderBaseAgent[] colliderAgents);
        /// <summary>
        /// 移除一个动态骨骼碰撞器代理
        /// </summary>
        /// <param name="colliderAgent"></param>
        /// <returns></returns>
        bool RemoveDynamicBoneCollider(DynamicBoneColliderBaseAgent colliderAgent);
        /// <summary>
        /// 移除一批动态骨骼碰撞器代理
        /// </summary>
        /// <param name="colliderAgents"></param>
        /// <returns></returns>
        bool RemoveDynamicBoneColliderRange(DynamicBoneColliderBaseAgent[] colliderAgents);

        /// <summary>
        /// 初始化（无法直接初始化，以为此时动态骨骼的各种参数还没有收集完全竟医，因此实现该接口的类还存在Init，但是一般会在StartDynamicBone中执行Init）
        /// </summary>
        void Init();
        /// <summary>
        /// 开始动态骨骼计算（此时参数已经收集完成，可以直接初始化，如果动态骨骼的参数还检查完成，那么对应的动态骨骼初始化时，可能会存在问题）
        /// </summary>
        void StartDynamicBone();
        /// <summary>
        /// 停止动态骨骼计算，但是不移除动态骨骼的属性和碰撞器等。需要再次计算时，直接调用StartDynamicBone()即可。
        /// </summary>
        void StopDynamicBone();

        /// <summary>
        /// 获取碰撞器个数
        /// </summary>
        int ColliderCount { get; }
        /// <summary>
        /// 获取碰撞器代理
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        DynamicBoneColliderBaseAgent GetCollider(int index);

        /// <summary>
        /// 获取动态骨骼的名字
        /// </summary>
        string RootName { get; }
        /// <summary>
        /// 获取/设置动态骨骼的根节点
        /// </summary>
        Transform Root { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼的刷新模式
        /// </summary>
        Native.DynamicBone.UpdateMode UpdateMode { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼的刷新的频率
        /// </summary>
        float UpdateRate { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼阻尼力
        /// </summary>
        float Damping { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼阻尼力度中各个骨骼阻尼权重的衰减曲线
        /// </summary>
        AnimationCurve DampingDistrib { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼弹性力
        /// </summary>
        float Elasticity { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼弹性力度中各个骨骼弹性权重的衰减曲线
        /// </summary>
        AnimationCurve ElasticityDistrib { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼的硬度
        /// </summary>
        float Stiffness { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼硬度力度中各个骨骼硬度权重的衰减曲线
        /// </summary>
        AnimationCurve StiffnessDistrib { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼的惯性
        /// </summary>
        float Inert { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼惯性力度中各个骨骼惯性权重的衰减曲线
        /// </summary>
        AnimationCurve InertDistrib { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼碰撞时的半径
        /// </summary>
        float Radius { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼碰撞时的半径力度中各个骨骼碰撞半径权重的衰减曲线
        /// </summary>
        AnimationCurve RadiusDistrib { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼末端长度
        /// </summary>
        float EndLength { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼末端偏移
        /// </summary>
        Vector3 EndOffset { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼的重力
        /// </summary>
        Vector3 Gravity { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼的牵引力
        /// </summary>
        Vector3 Force { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼的排除骨骼（即不进行动态骨骼计算的骨骼）
        /// </summary>
        List<Transform> Exclusions { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼的冻结轴
        /// </summary>
        Native.DynamicBone.FreezeAxis FreezeAxis { get; set; }
        /// <summary>
        /// 获取/设置是否按距离禁用动态骨骼
        /// </summary>
        bool DistantDisable { get; set; }
        /// <summary>
        /// 获取/设置动态骨骼计算时的参考对象
        /// </summary>
        Transform ReferenceObject { get; set; }
        /// <summary>
        /// 获取/设置参考对象和动态骨骼的距离
        /// </summary>
        float DistanceToObject { get; set; }
    }
}
