namespace FrameWork
{
    /// <summary>
    /// Implicit values from Walk = 0. Hiding and Hide are separate members.
    /// </summary>
    public enum BuffID
    {
        //走
        Walk,
        //蹲
        Crouch,
        //梯子上
        OnLadder,
        //投掷物品
        ThrowWeapon,
        //射击
        ShotWeapon,
        //隐藏
        Hiding,
        Hide,
        //拍照中
        Film,
        //背包中
        Knapsack,
        //检视中
        LookUp,
        //设置中
        Setting,
    }

    /// <summary>
    /// Rules for a buff that arrives while others are active: ignore it, restart it, or the
    /// additive forms of each.
    /// </summary>
    public enum BuffType
    {
        ///音频为例（3个不同Buff、音频分别为A、B、C）
        //完全忽视 当前为:A状态忽需再次触发A状态（通常不会执行到start或end 只会执行update） 例：F————F—L—F
        Ignore,
        //重新开始 当前为:A状态允许再次执行B状态	 例：AA...BC————>BC... (B就是为了实现重新开始)
        Restart,
        //附加忽视 当前为:AB状态除了B状态不被影响，A状态不再受影响，且抛弃C状态	 例: BAA...<————BC...
        AdditionIgnore,
        //附加重新开始 当前为:AB状态允许执行C状态 例：CBCAC...<————BCC
        AdditionRestart,
    }

    /// <summary>
    ///  行为状态
    /// </summary>
    public enum BehaviorState
    {
        NONE,
        PAUSE,
        STOP,
        RUNNING
    }

    /// <summary>
    /// Ai的动画枚举
    /// </summary>
    public enum AIAnimType
    {
        /// <summary>
        /// Explicit values, so insertions do not shift existing animation types.
        /// </summary>
        None = 0,
        Born = 1,
        Idle = 2,
        Walk = 3, 
        Patrol = 4, //巡逻
        Stroll = 5, //徘徊
        Shot = 6,
        Flee = 7, //逃跑
        Die = 8,
        Hit = 9,
        Scare = 10, //吓
        Exploration = 11, //搜索
        Sleep = 12,
        Cripple = 13, //残疾
        Shock = 14, //惊吓
    }
    /// <summary>
    /// 动画状态
    /// </summary>
    public enum AIAnimState
	{
        None = 0,
        Idle = 1,
        Walk = 2,
        Exploration = 3,
        Attack= 4,
        Check = 5,
        Threaten = 6,
        Chase = 7,
        Death = 8,
        Specified = 9,
        Hit = 10,
        Run = 11,
    }

	/// <summary>
	/// Ai的状态
	/// </summary>
	public enum AIState
    {
        None = 0,
        Normal = None,
        Idle = 1,
        Patrol = 2,//巡逻
        Walk = 3,
        Exploration = 4,//搜索
        Attack = 5,//攻击
        Check = 6,//调查
        Threaten = 7,//威胁
        Chase = 8,//追击
        Death = 9,
    }

    /// <summary>
    /// Ai的类型 友 敌 中立
    /// </summary>
    public enum AIType
    {
        Enemy,
        Friend,
        Neutral
    }

    /// <summary>
    /// Ai角色类型
    /// </summary>
    public enum AISubType
	{
        LadyGhost = 0,
        LittleGirl = 1,
        Fish = 2,
    }

    /// <summary>
    /// Ai的性别
    /// </summary>
    public enum AIGender
	{
        Male,
        Female
	}

    /// <summary>
    /// BehaviorName:行为树名字 （可迭代） Module_XXX为公共模块，可在行为树中调用
    /// 行为树加载的时候，通过名字自动加载行为树方法
    /// </summary>
    public enum BehaviorName
    {
        None,
        Default = None,
        //太太初始状态行为树
        Default_LittleGirl1,
        Default_LittleGirl2,
        Default_LittleGirl3,
        //女鬼太太状态行为树
        Default_LadyGhost1,
        Default_LadyGhost2,
        Default_LadyGhostGuide,
        Module_Patrol,
        Module_Explore,
        Module_Attack,
        Module_Check,
        Module_Chase,
        Default_LittleGirl4,
        Default_LadyGhostGuide1,
        Default_LadyGhostGuide2,
        Default_LittleGirl5,
        Default_LittleGirl6,
    }

    /// <summary>
    /// Explicit values per model.
    /// </summary>
    public enum AIModelID
    {
        //男鬼太太
        MWife = 0,
        //金鱼
        Fish = 2,
        //女鬼太太
        MGirl = 1
    }
}
