/*
 * Plain data structs describing a level: a GameLevelData holds its nodes, and each GameNodeData
 * carries that node's player, AI, task and prop setup. The numeric suffixes mark nesting depth;
 * for example, GamePropsData_1 holds arrays of GamePropsData_2, which hold arrays of
 * GamePropsData_3. Many numeric-looking values, such as positions, counts, rates and timeMax, are
 * stored as strings. Being structs, these are copied on assignment, but their array fields are
 * references, so a copy shares its array contents with the original.
 */
using UnityEngine;

using SqlCipher4Unity3D;

namespace FrameWork.Data
{
    public struct GameLevelData
    {
        public int levelID;//关卡ID
        public string title;//关卡连接符
        public string sceneName; //使用资料包场景名称
        public string description;
        public string enterAnimator;
		public string playerPos;
		public GameNodeData[] nodeData;
    }

    public struct GameNodeData
	{
        public int ID;
        public int nodeType;
        public string animatorKey;
		public string title;
        public string description;
		/// <summary>
		/// Node links are int arrays, so a node can have any number of predecessors and successors,
		/// and either array may be empty or null.
		/// </summary>
		public int[] previousNode;
		public int[] nextNode;

		//忽略时间控制
		public bool isTeachNode;
		public string teachID;
        public bool isMissionStart;

        /// <summary>
        /// Stored as a string rather than a number, so it must be parsed before any arithmetic.
        /// </summary>
        public string timeMax;
        public string musicName;
		/// <summary>
		/// These nested structs can never be null. In a default node they are default values
		/// themselves, with null arrays inside.
		/// </summary>
		public GamePlayerData playerInfo;
		public GameAIData AiInfo;
		public GameTaskData taskInfo;
		public GamePropsData propsData;
	}

    public struct GamePlayerData
    {
        public string playerPos;
        public string playerDir;

        public double Llimit;
        public double Rlimit;
        public double Ulimit;
        public double Dlimit;
        public bool includeView;
        public bool limiteRevert;

        public string enterAnima;

        public bool isActive;
        public GamePropsData_2[] registerEvent;
    }

    #region PROPS
    public struct GamePropsData
    {
        public GamePropsData_1[] propsData;
    }
    /// <summary>
    /// One prop entry. Position and direction are strings, and creatState is a PropsCreatState
    /// whose members are CreatWorld 0, CreatLocal 1 and CurrentExit 2.
    /// </summary>
    public struct GamePropsData_1
    {
        public int ID;

        public string propName;
        public string pos;
        public string dir;

        public string inheritState;

        public GamePropsData_2[] dispatchProps;
        public GamePropsData_2[] registerProps;

        public string arg1;
        public string arg2;
        public string arg3;
        public string groupID;
        //1表示本地动态创建 2表示父节点创建 其他表示，游戏一开场创建
        public Battle.PropsCreatState creatState;
        public string creatParentID;
        //是否创建时隐藏
        public bool isHide;
    }
	public struct GamePropsData_2
	{
        public string ID;
        public string arg1;
        public string arg2;
        /// <summary>
        /// count is a string here and in GamePropsData_3, so a non-numeric value only shows up when
        /// it is parsed.
        /// </summary>
        public string count;
        public GamePropsData_3[] eventArgs;
    }
	public struct GamePropsData_3
	{
        public string ID;
        public string rate;
        public string count;
        public string arg1;
        public string arg2;
    }
    #endregion

    #region AI
    public struct GameAIData
    {
        public GameAIData_1[] AiItem;
    }

    /// <summary>
    /// Per-AI setup: identity and behaviour references are strings, isTimeControl flags the
    /// time-strategy block below, and five point arrays share the GameAIData_2 shape.
    /// </summary>
    public struct GameAIData_1
    {
        public int ID;
        public string inheritState;
        public string dataID;
        //Ai ID
        public string AiID;
        //Ai 类型
        public string AiType;
        //Ai行为树ID
        public string behaviorID;
        //Ai行为树索引
        public string behaviorIndex;
        //是否启用时间管控
        public bool isTimeControl;

        //时间策略控制
        #region
        //描点出现时间间隔
        public double interval;
        //可出现最大次数
        public int maxCount;
        //是否随机出现
        public bool isRandom;
        //延迟出来的时间
        public double delay;
        //多久后死亡
        public double killTime;
        //ai是否已死
        public bool isDead;
        #endregion

        //AI类型
        public string subType;

        public bool isHide;
        //描点点信息
        public GameAIData_2[] creatPoints;
        public GameAIData_2[] attackPoints;
        public GameAIData_2[] hidePoints;
        public GameAIData_2[] retreatPoints;
        public GameAIData_2[] patrolPoints;
        public GameAiGoodData[] goodData;
        //存储岗位触发列表
        public GamePropsData_2[] registerEvent;
    }

    public struct GameAIData_2
    {
        public string pointVector;//JSON字符串Vector3下的x，y，z
        public GameAIDate_3[] functions;
    }

    /// <summary>
    /// functionName is a plain string, so a misspelt name is not caught at compile time.
    /// </summary>
    public struct GameAIDate_3
    {
        public string functionName;//描点方法
        public string functionArg1;
        public string functionArg2;
    }
    public struct GameAiGoodData
    {
        public string part;
        public string goodID;
        public string color;
    }
    #endregion

    #region TASK
    public struct GameTaskData
    {
        public GameTaskData_1[] predicate;
    }

    public struct GameTaskData_1
    {
        public GameTaskData_2[] item;
    }
	public struct GameTaskData_2
	{
        public int ID;
        public string taskID;
        public string arg1;
        public string arg2;
        public string description;
        public string tips;
    }
    #endregion


    /// <summary>
    /// One localisation row with only a Chinese and an English column; the other languages listed
    /// in CurlanguageS have no column here.
    /// </summary>
    public struct LangInfo
    {
        public int ID;
        public string type;
        public string Chinese;
        public string English;
    }
}
