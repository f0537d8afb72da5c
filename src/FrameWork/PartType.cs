namespace FrameWork
{
    /// <summary>
    /// None is 0, so a default part is no slot.
    /// </summary>
    public enum PartType
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 头
        /// </summary>
        Head = 1,

        /// <summary>
        /// 手部
        /// </summary>
        Hand = 2,

        /// <summary>
        /// 背部
        /// </summary>
        Back = 3,

        /// <summary>
        /// 身体
        /// </summary>
        Body = 4
    }
}
