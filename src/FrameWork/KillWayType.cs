namespace FrameWork
{
    /// <summary>
    /// 死亡类型枚举
    /// </summary>
    public enum KillType
    {
        /// <summary>
        /// Explicit values for where a kill happens.
        /// </summary>
        Normal = 0,
        Bed = 1,
        Cabinet = 2,
    }

    /// <summary>
    /// 击杀方式
    /// </summary>
    public enum KillWay
    {
        /// <summary>
        /// 远程击杀
        /// </summary>
        Remotekill = 1,
        /// <summary>
        /// 意外死亡 自动触发
        /// </summary>
        AccidentalDeath = 2,
        /// <summary>
        /// 隐藏击杀
        /// </summary>
        HiddenKill = 3,
        /// <summary>
        /// 场景机关击杀
        /// </summary>
        Environmentalkiller = 4,

        /// <summary>
        /// 长击 击中脑袋部分
        /// </summary>
        ThroughHead = 5,
        /// <summary>
        /// 快杀 匕首快杀
        /// </summary>
        FastShotKill = 6,
        /// <summary>
        /// 长击 击中身体部分
        /// </summary>
        ThroughBody = 7,
        /// <summary>
        /// 残杀 击中脚部
        /// </summary>
        LimbsKill = 8
    }
}
