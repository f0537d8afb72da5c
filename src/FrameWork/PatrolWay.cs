namespace FrameWork
{
    /// <summary>
    /// 巡逻方式
    /// </summary>
    public enum PatrolWay
    {
        /// <summary>
        /// Once stops at the end of the route; PingPong reverses back along it.
        /// </summary>
        Once = 0,
        PingPong = 1,
    }

    /// <summary>
    /// 站位的使用状态
    /// </summary>
    public enum PositionState
    {
        /// <summary>
        /// WillUsed marks a position that is claimed but not yet occupied.
        /// </summary>
        UnUsed = 0,
        WillUsed = 1,
        Used = 2,
    }
}
