/*
 * Body mount points with explicit values 0 to 8, so stored numbers stay the same even if the
 * members are reordered.
 */
namespace FrameWork
{
    /// <summary>
    /// 部位挂载点
    /// </summary>
    public enum BodyPart
    {
        HeadPoint = 0,
        RightHandPoint = 1,
        LeftHandPoint = 2,
        BackPoint = 3,
        BodyPoint = 4,
        ChestPoint = 5,
        EysPoint = 6,
        Puppet = 7,
        //渲染器挂点
        Render = 8,
    }
}
