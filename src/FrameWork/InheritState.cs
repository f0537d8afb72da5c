namespace FrameWork
{
    /// <summary>
    /// 资料的继承状态
    /// </summary>
    public enum InHeritState
    {
        //新的
        New = 0,
        //保留
        Stay = 1,
        //修改
        Modify = 2,
        //删除
        Delete = 3,
    }
}
