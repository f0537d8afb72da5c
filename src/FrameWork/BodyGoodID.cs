namespace FrameWork
{
    /// <summary>
    /// 身体装备类型
    /// </summary>
    public enum BodyGoodID
    {
        /// <summary>
        /// Same members as BackGoodID, but it is a separate enum.
        /// </summary>
        None,
        Knapsack01,//背包
        Vest01//马甲
    }
}
