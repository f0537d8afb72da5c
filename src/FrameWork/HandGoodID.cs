namespace FrameWork
{
    /// <summary>
    /// 手部装备类型
    /// </summary>
    public enum HandGoodID
    {
        /// <summary>
        /// None is 0, meaning nothing in the hand.
        /// </summary>
        None,
        Box01,//盒子
        Hammer,//锤子
        /// <summary>
        /// 电话
        /// </summary>
        Phone01,
        //扳手
        Wrench
    }
}
