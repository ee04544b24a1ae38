namespace DrateRio.DynamicBone
{
    /// <summary>
    /// 动态骨骼碰撞面的功能属性操作代理（平面没有半径和高度，因此不增加成员）
    /// </summary>
    public interface DynamicBoneColliderPanelAgnet : DynamicBoneColliderBaseAgent
    {
    }
}
