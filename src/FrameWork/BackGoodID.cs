namespace FrameWork
{
    /// <summary>
    /// 背包装备类型
    /// </summary>
    public enum BackGoodID
    {
        None,
        Knapsack01,//背包
        Vest01//马甲
    }
}
