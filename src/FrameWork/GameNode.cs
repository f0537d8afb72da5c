/*
 * Turns raw level data into runtime objects for one task node. GameNodeEvent copies a
 * GameNodeData's fields and wraps its AI, task, player and prop sections in the classes below.
 * Those classes convert strings to enums, vectors, colours and numbers through Util. After every
 * node exists in the battle controller's event list, InitConnection links the nodes to one another
 * by ID. Success and failure conditions and AI point actions are created by reflection from type
 * names in the data. The node answers success, partial-success, failure and tail queries by
 * polling those conditions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using FrameWork.Data;
using FrameWork.Battle;
using System.Reflection;

namespace FrameWork
{
    public class GameNodeEvent
    {
        public int ID;
        public string title;                                            //节点标题
        public NodeType nodeType;                                       //节点类型
        public string animatorKey;                                      //节点对应动画的key
        public bool isTeachNode;                                        //该节点是否是教学节点
        public string teachID;                                          //教学引导内容的ID
        public bool isMissionStart;                                     //该节点是否是任务开始的节点
        public float timeMax;                                           //任务时间限制（若时间为-1 则代表该节点对时间无任务限制）
        public string description;                                      //任务节点为阶段提示描述
        public AudioName musicName;              //该节点的背景音乐
        public List<GameNodeEvent> nextTask;                            //连接的下个节点
        public List<GameNodeEvent> previousTask;                        //连接的上个节点
        public GameTaskAIList aiInfo;										//该任务节点中有关AI的信息
        public GameTaskTaskList taskInfo;                     			//该任务节点的任务信息（包括失败结果和成功结果）
        public GameTaskPlayerInfo playerInfo;								//节点进行时物理有关玩家的信息  传位置  传当前视口  人物状态等等“
        public GamePropsInfo propsInfo;                                    //任务节点中有关道具的信息

        /// <summary>
        /// Kept so InitConnection can read the node-ID arrays after all nodes have been built.
        /// </summary>
        private GameNodeData m_data;

        public GameNodeEvent(GameNodeData data)
        {
			this.m_data = data;

			this.ID = data.ID;
            this.title = data.title;
            this.nodeType = (FrameWork.NodeType)data.nodeType;
            this.animatorKey = data.animatorKey;
            this.description = data.description;
            this.isTeachNode = data.isTeachNode;
            this.teachID = data.teachID;
			this.isMissionStart = data.isMissionStart;
			this.musicName = Util.ToEnum<AudioName>(data.musicName);
			// timeMax is set only for mission-start nodes; other nodes keep the default 0. A start
			// node with an empty timeMax string gets -1.
			if (this.isMissionStart)            //如果是任务开始节点
			{
				this.timeMax = (!string.IsNullOrEmpty(data.timeMax)) ? Util.ToFloat(data.timeMax) : -1;//获取任务执行时间
			}
            this.aiInfo = new GameTaskAIList(data.AiInfo);
            // predicate[0] becomes the success list and predicate[1] the failure list. IsSuccess
            // and IsFail rely on these indices.
            this.taskInfo = new GameTaskTaskList(data.taskInfo.predicate[0], data.taskInfo.predicate[1]);
            this.playerInfo = new GameTaskPlayerInfo(data.playerInfo);
            this.propsInfo = new GamePropsInfo(data.propsData);
        }

        /// <summary>
        /// Must run after allEvent holds every node. The lists are created only when null, so a
        /// second call appends duplicate links. Linked nodes follow allEvent's order, not the order
        /// of the ID arrays. IDs with no matching node are skipped. An ID listed twice, or two
        /// nodes sharing an ID, yields repeated entries.
        /// </summary>
        public void InitConnection()
        {
			if (nextTask == null)
			{
				nextTask = new List<GameNodeEvent>();
			}
			if (previousTask == null)
			{
				previousTask = new List<GameNodeEvent>();
			}
			//初始化连接关系
			for (int j = 0; j < Singleton<BattleController>.Instance.ctrlProcedure.eventCtrl.allEvent.Count; j++)
			{
				for (int i = 0; i < m_data.nextNode.Length; i++)
				{
					if (Singleton<BattleController>.Instance.ctrlProcedure.eventCtrl.allEvent[j].ID == m_data.nextNode[i])
					{
						this.nextTask.Add(Singleton<BattleController>.Instance.ctrlProcedure.eventCtrl.allEvent[j]);
					}
				}

				for (int i = 0; i < m_data.previousNode.Length; i++)
				{
					if (Singleton<BattleController>.Instance.ctrlProcedure.eventCtrl.allEvent[j].ID == m_data.previousNode[i])
					{
						this.previousTask.Add(Singleton<BattleController>.Instance.ctrlProcedure.eventCtrl.allEvent[j]);
					}
				}
            }
        }

        /// <summary>
        /// With no success conditions the node counts as successful at once. Otherwise every
        /// condition must be reached. Once one is false, &amp;&amp; stops calling IsReachPredicate
        /// on the rest.
        /// </summary>
        public bool IsSuccess()
        {
            bool isSuccess = true;
            if (Util.IsNullOrEmpty(taskInfo.taskList[0].cells))
            {
                isSuccess = true;
                return isSuccess;
            }
            for (int i = 0; i < taskInfo.taskList[0].cells.Count; i++)
            {
                isSuccess = isSuccess && taskInfo.taskList[0].cells[i].IsReachPredicate();
            }
            return isSuccess;
        }

        /// <summary>
        /// A node is a tail when nextTask is null or empty, so every node looks like a tail until
        /// InitConnection has run.
        /// </summary>
        public bool isTailNode()
        {
            if (Util.IsNullOrEmpty(nextTask))
            {
                return true;   
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 判断是否满足一个条件即为成功（调查线索文件）
        /// </summary>
        /// <returns></returns>
        public bool isPreSuccess()
        {
            if (Util.IsNullOrEmpty(taskInfo.taskList[0].cells))
            {
                return false;
            }

            // Counts conditions that are not yet reached but whose isPreReach is true. The result
            // is true only for a count of exactly one. Example: with three conditions where one is
            // pre-reached and unreached, the count is 1, so true. Two such conditions give false,
            // and zero give false.
            int sum = 0;
            for (int i = 0; i < taskInfo.taskList[0].cells.Count; i++)
            {
                GameTaskInfo cell = taskInfo.taskList[0].cells[i];
                if (!cell.IsReachPredicate() && cell.isPreReach())
                {
                    sum += 1;
                }
            }

            if (sum == 1)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Scans failure conditions in order and returns the first one reached. Returns null when
        /// none is reached or the list is empty.
        /// </summary>
        public GameTaskInfo IsFail()
        {
            if (Util.IsNullOrEmpty(taskInfo.taskList[1].cells))
            {
                return null;
            }
            bool isFail = false;
            for (int i = 0; i < taskInfo.taskList[1].cells.Count; i++)
            {
                isFail = isFail || taskInfo.taskList[1].cells[i].IsReachPredicate();

                if (isFail)
                {
                    return taskInfo.taskList[1].cells[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Base for actions attached to AI points. Instances are created by reflection in
    /// GameTaskAiPointInfo. SetAI returns the same object so it can be chained after creation.
    /// </summary>
    public abstract class GamePointFuncition
    {
        public AIBase AI;
        public bool IsComplete;

        public abstract void Invoke(string arg1, string arg2);

        public GamePointFuncition SetAI(AIBase ai)
        {
            this.AI = ai;
            return this;
        }
    }

    #region  节点任务信息中有关AI的数据定义
    /// <summary>
    /// One GameTaskAIInfo per data entry, in the same order. The source AiItem array must not be
    /// null.
    /// </summary>
    public class GameTaskAIList
    {
        public List<GameTaskAIInfo> AiItem = new List<GameTaskAIInfo>();

        public GameTaskAIList(GameAIData aiInfo)
        {
            for (int i = 0; i < aiInfo.AiItem.Length; i++)
            {
                this.AiItem.Add(new GameTaskAIInfo(aiInfo.AiItem[i]));
            }
        }
    }

    public class GameTaskAIInfo
    {
        public int ID;                                                              	//AI编号
		public int dataID;																//AI数据编号
		public bool isKey;																//是否是关键AI
        public bool isTimeControl;                                                      //生成时间是否线性控制
        public float interval;                                                          //生成间隔
        public int maxCount;                                                            //最大生成数量
        public InHeritState inheritState;                                               //继承状态
        public AIModelID modelID;                                                       //AI模型编号
        public BehaviorName behaviorID;                                                 //AI行为编号
        /// <summary>
        /// 如果是静态AI 就是默认播放动画的索引号
        /// </summary>
        public string behaviorIndex;
        public bool isRandom;                                                           //是否是随机生成点
        public float delay;                                                             //生成延迟
        public AIType AiType;                                                           //AI类型
        public AISubType subType;                                                       //AI子类型
        public bool isHide;                                                             //是否一开始隐藏
        public float killTime;                                                          //AI执行杀人需要的时间
        public bool isDead;                                                             //AI是否死亡
        public GameTaskAiGoodInfo[] goodInfo;                                           //AI状态关联信息

		public List<PropsEvent> registerEvent = new List<PropsEvent>();                 //AI中注册的事件数组
		public List<GameTaskAiPointInfo> creatPoints = new List<GameTaskAiPointInfo>(); //AI生成的坐标点位置
		public List<GameTaskAiPointInfo> attackPoints = new List<GameTaskAiPointInfo>();//AI攻击的坐标点位置
		public List<GameTaskAiPointInfo> hidePoints = new List<GameTaskAiPointInfo>();  //AI隐藏的坐标点位置
		public List<GameTaskAiPointInfo> retreatPoints = new List<GameTaskAiPointInfo>();//AI撤退的坐标点位置
		public List<GameTaskAiPointInfo> patrolPoints = new List<GameTaskAiPointInfo>(); //AI巡逻的坐标点位置

		public GameTaskAIInfo(GameAIData_1 info)
        {
            this.ID = info.ID;
            this.inheritState = Util.ToEnum<InHeritState>(info.inheritState);
            this.modelID = Util.ToEnum<AIModelID>(info.AiID);
            // A null dataID defaults to 1.
            this.dataID = ((info.dataID == null) ? 1 : Util.ToInt(info.dataID));
            this.behaviorID = Util.ToEnum<BehaviorName>(info.behaviorID);
            this.behaviorIndex = info.behaviorIndex;
            this.interval = (float)info.interval;
            this.maxCount = info.maxCount;
            this.isTimeControl = info.isTimeControl;
            this.AiType = Util.ToEnum<AIType>(info.AiType);
            this.subType = Util.ToEnum<AISubType>(info.subType);
            this.isHide = info.isHide;
            // Without part data, a default entry is made for every PartType name except the first,
            // cast from values 1 to N-1. For example, four names give three entries for PartType
            // 1, 2 and 3, each with partID "None" and white colour.
            if (!Util.IsNullOrEmpty(info.goodData))
            {
                this.goodInfo = new GameTaskAiGoodInfo[info.goodData.Length];
                for (int i = 0; i < this.goodInfo.Length; i++)
                {
                    goodInfo[i] = new GameTaskAiGoodInfo(info.goodData[i]);
                }
            }
            else
            {
                goodInfo = new GameTaskAiGoodInfo[Enum.GetNames(typeof(PartType)).Length - 1];
                for(int i =0;i < this.goodInfo.Length;i++)
                {
                    goodInfo[i] = new GameTaskAiGoodInfo((PartType)(i + 1));
                }
            }
            this.isRandom = info.isRandom;
            this.delay = (float)info.delay;
            this.killTime = (float)info.killTime;
            this.isDead = info.isDead;

            // Lengths are read without null checks, so each source array must exist. Empty arrays
            // give empty lists.
            for (int i = 0; i < info.registerEvent.Length; i++)
            {
                this.registerEvent.Add(new PropsEvent(info.registerEvent[i]));
            }

            for (int i = 0; i < info.creatPoints.Length; i++)
            {
                this.creatPoints.Add(new GameTaskAiPointInfo(info.creatPoints[i]));
            }

            for (int i = 0; i < info.attackPoints.Length; i++)
            {
                this.attackPoints.Add(new GameTaskAiPointInfo(info.attackPoints[i]));
            }

            for (int i = 0; i < info.hidePoints.Length; i++)
            {
                this.hidePoints.Add(new GameTaskAiPointInfo(info.hidePoints[i]));
            }

            for (int i = 0; i < info.retreatPoints.Length; i++)
            {
                this.retreatPoints.Add(new GameTaskAiPointInfo(info.retreatPoints[i]));
            }

            for (int i = 0; i < info.patrolPoints.Length; i++)
            {
                this.patrolPoints.Add(new GameTaskAiPointInfo(info.patrolPoints[i]));
            }
        }
    }

    /// <summary>
    /// Colour stays white unless the data-based constructor parses one with '_' as the separator.
    /// </summary>
    public class GameTaskAiGoodInfo
    {
        public PartType partType;//部位信息
        public string partID;//AI部位信息中的部位编号
        public Color color = Color.white;

        public GameTaskAiGoodInfo(PartType partType, string partID)
        {
            this.partType = partType;
            this.partID = partID;
        }

        public GameTaskAiGoodInfo(PartType type)
        {
            this.partType = type;
            this.partID = "None";
            this.color = Color.white;
        }
        public GameTaskAiGoodInfo(GameAiGoodData gameAiGoodData)
        {
            this.partType = Util.ToEnum<PartType>(gameAiGoodData.part);
            this.partID = gameAiGoodData.goodID;
            this.color = Util.ToColor(gameAiGoodData.color, '_');
        }
    }
    /// <summary>
    /// 用于处理AI在不重叠的点做动作的信息
    /// </summary>
    public class GameTaskAiPointInfo
    {
        public Matrix4x4 pos;//坐标位置
        /// <summary>
        /// 这个可以被废弃掉了 因为可以通过pos.GetRow(3)了
        /// </summary>
        public PositionState positionState;
        public GameTaskAiPointFunctionInfo[] functions;

        public GameTaskAiPointInfo(GameAIData_2 info)
        {
            // The point string is parsed into a full matrix using '#' and '_' as the two
            // separators.
            this.pos = Util.ToMatrix4x4(info.pointVector, '#', '_');
            // functions stays null when the data has no entries, so callers must check for null.
            if (!Util.IsNullOrEmpty(info.functions))
            {
                this.functions = new GameTaskAiPointFunctionInfo[info.functions.Length];
                for (int i = 0; i < info.functions.Length; i++)
                {
                    this.functions[i] = new GameTaskAiPointFunctionInfo();
                    // The type name is built as "Game.AIBehaviorTree.PointAction." plus the name
                    // from the data and created with its parameterless constructor. The `as` cast
                    // leaves null when no such type exists or it does not derive from
                    // GamePointFuncition.
                    functions[i].function = Assembly.GetExecutingAssembly().CreateInstance("Game.AIBehaviorTree.PointAction." + info.functions[i].functionName) as GamePointFuncition;
                    this.functions[i].functionArg1 = info.functions[i].functionArg1;
                    this.functions[i].functionArg2 = info.functions[i].functionArg2;
                }
            }
        }
    }

    public class GameTaskAiPointFunctionInfo
    {
        public GamePointFuncition function;
        public string functionArg1;
        public string functionArg2;
    }
    #endregion

    public class GameTaskPlayerInfo
    {
        public Vector3 pos;//游戏状态  玩家生成坐标
        public Vector3 dir;//游戏状态  玩家生成是朝向
        public float Llimit;//游戏状态 玩家移动场景左界限
        public float Rlimit;//游戏状态 玩家移动场景右界限
        public float Ulimit;//游戏状态 玩家移动场景上界限
        public float Dlimit;//游戏状态 玩家移动场景下界限
        public bool includeView;//某些特殊台词 玩家无法说话
        public bool limiteRevert;
        public string enterAnim;//玩家进入该节点执行的初始带你动画状态
        public bool isActive;//当玩家切换Active时是否切换节点执行逻辑
        public List<PropsEvent> registerEvent = new List<PropsEvent>();

		/// <summary>
		/// Position and facing are parsed with '_' as the separator. registerEvent in the data must
		/// not be null.
		/// </summary>
		public GameTaskPlayerInfo(GamePlayerData info)
        {
            this.pos = Util.ToVector(info.playerPos, '_');
            this.dir = Util.ToVector(info.playerDir, '_');
            this.Llimit = (float)info.Llimit;
            this.Rlimit = (float)info.Rlimit;
            this.Ulimit = (float)info.Ulimit;
            this.Dlimit = (float)info.Dlimit;
            this.includeView = info.includeView;
            this.limiteRevert = info.limiteRevert;
            this.enterAnim = info.enterAnima;
            this.isActive = info.isActive;

            for (int i = 0; i < info.registerEvent.Length; i++)
            {
                this.registerEvent.Add(new PropsEvent(info.registerEvent[i]));
            }
        }
    }

	#region 关卡任务数据定义
	public class GameTaskTaskList
	{
		public GameTaskTaskPredicate[] taskList;

		public GameTaskTaskList(GameTaskData_1 success, GameTaskData_1 fail)
		{
			// Always exactly two lists: index 0 is success and index 1 is failure.
			taskList = new GameTaskTaskPredicate[2];
			taskList[0] = new GameTaskTaskPredicate(success.item);
			taskList[1] = new GameTaskTaskPredicate(fail.item);
		}
	}

	public class GameTaskTaskPredicate
	{
		public List<GameTaskInfo> cells = new List<GameTaskInfo>();
		public GameTaskTaskPredicate(GameTaskData_2[] item)
		{
			if (Util.IsNullOrEmpty(item))
			{
				return;
			}
			for (int i = 0; i < item.Length; i++)
			{
				// The lookup of "GameTask." plus taskID ignores case and passes the data item as
				// the single constructor argument. A type name that is not found adds null to
				// cells.
				var cell = Assembly.GetExecutingAssembly().CreateInstance("GameTask." + item[i].taskID,
				   true, BindingFlags.Default, null,
				   new object[] { item[i] }, null, null) as GameTaskInfo;
				this.cells.Add(cell);
			}
		}
	}

	/// <summary>
	/// Concrete condition types need a public constructor that takes one GameTaskData_2, because
	/// GameTaskTaskPredicate creates them by reflection that way.
	/// </summary>
	public abstract class GameTaskInfo
	{
		public int ID;//关卡成功条件选项编号  目前没有运用
		public string arg1;//成功条件的第一个参数
		public string arg2;//成功条件的第二个参数
		public string description;//成功条件是什么
		public string tips;//成功条件的提示
		public GameTaskInfo(GameTaskData_2 cell)
		{
			this.ID = cell.ID;
			this.arg1 = cell.arg1;
			this.arg2 = cell.arg2;
			this.description = cell.description;
			this.tips = cell.tips;
		}
		/// <summary>
		/// 判断是否成功
		/// </summary>
		/// <returns></returns>
		public abstract bool IsReachPredicate();
		/// <summary>
		/// 前一个任务是否完成
		/// </summary>
		/// <returns></returns>
		public abstract bool isPreReach();
	}
	#endregion

	public class GamePropsInfo
	{
		public List<PropsInfoItem> propsList;
		
		public GamePropsInfo(GamePropsData data)
		{
			// One PropsInfoItem per data entry; propsData must not be null.
			this.propsList = new List<PropsInfoItem>();

			for (int i = 0; i < data.propsData.Length; i++)
			{
				var prop = new PropsInfoItem(data.propsData[i]);
				this.propsList.Add(prop);
			}
        }

    }

    public class PropsInfoItem
    {
        public int ID;
        public PropsName name;
        public InHeritState inheritState;
        public Vector3 pos;
        public Vector3 dir;
        public string arg1;
        public string arg2;
        public string arg3;
        public int groupID;				           //所属的组ID （如是属于某个AI的派发物品、或者是一组任务组合，如钥匙和门的组合）
        public int creatParentID;                              //该道具生成时的父对象ID
        public PropsCreatState creatState;				//创建道具后的状态如阅读 、被摧毁、被捡起
		public bool isHide;
		public List<PropsEvent> dispatchEvent = new List<PropsEvent>();
		public List<PropsEvent> registerEvent = new List<PropsEvent>();

		public PropsInfoItem(GamePropsData_1 data)
        {
            this.ID = Util.ToInt(data.ID);
            this.pos = Util.ToVector(data.pos, '_');
            this.dir = Util.ToVector(data.dir, '_');
            this.name = Util.ToEnum<PropsName>(data.propName);
            this.creatState = data.creatState;
            this.inheritState = Util.ToEnum<InHeritState>(data.inheritState);
            this.arg1 = data.arg1;
            this.arg2 = data.arg2;
            this.arg3 = data.arg3;
			// An empty parent ID is written back into the source data as "-1". Both this item and
			// any later reader of that data see -1.
			if (String.IsNullOrEmpty(data.creatParentID))
			{
				data.creatParentID = "-1";
			}
            this.creatParentID = Util.ToInt(data.creatParentID);
            this.isHide = data.isHide;
            // An empty group ID also means -1, but here the source data is left unchanged.
            if (String.IsNullOrEmpty(data.groupID))
            {
                this.groupID = -1;
            }
            else
            {
                this.groupID = Util.ToInt(data.groupID);
            }

            // dispatchProps and registerProps are read without null checks; empty arrays give
            // empty lists.
            for (int i = 0; i < data.dispatchProps.Length; i++)
            {
                var e = new PropsEvent(data.dispatchProps[i]);
                this.dispatchEvent.Add(e);
            }

            for (int i = 0; i < data.registerProps.Length; i++)
            {
                var e = new PropsEvent(data.registerProps[i]);
				this.registerEvent.Add(e);
            }
        }
    }

    /// <summary>
    /// 注册事件类
    /// </summary>
    public class PropsEvent
    {
        public string ID;
        public string arg1;
        public string arg2;
        public int count;                                               //已经执行的次数（0为不限次数）
        public List<PropsEventArgs> eventArgs = new List<PropsEventArgs>();

        public PropsEvent(GamePropsData_2 dataDispatchProp)
        {
            this.ID = dataDispatchProp.ID;
            this.arg1 = dataDispatchProp.arg1;
            this.arg2 = dataDispatchProp.arg2;
            this.count = Util.ToInt(dataDispatchProp.count);
            for (int i = 0; i < dataDispatchProp.eventArgs.Length; i++)
            {
                PropsEventArgs eventArg = new PropsEventArgs(dataDispatchProp.eventArgs[i]);
                this.eventArgs.Add(eventArg);
            }
        }

        /// <summary>
        /// The dictionary keys are ignored. Each value becomes the ID of an argument with rate 1
        /// and count 1. This event's arg1, arg2 and count keep their defaults of null, null and 0.
        /// </summary>
        public PropsEvent(string key, Dictionary<string, string> value)
        {
            this.ID = key;
            foreach (var v in value)
            {
                PropsEventArgs eventArg = new PropsEventArgs(v.Value);
                this.eventArgs.Add(eventArg);
            }
        }
    }

    public class PropsEventArgs
    {
        public string ID;                                               //事件参数
        public float rate;                                              //事件派发概率
        public int count;                                               //生成次数（0代表无限次数）
        public string arg1;                                             //第一个参数
        public string arg2;                                             //第二个参数

        public PropsEventArgs(GamePropsData_3 data)
        {
            this.ID = data.ID;
            this.rate = Util.ToFloat(data.rate);
            // An empty count is written back into the data as "1", so the argument fires once by
            // default.
            if (string.IsNullOrEmpty(data.count))
            {
                data.count = "1";
            }
            this.count = Util.ToInt(data.count);
            this.arg1 = data.arg1;
            this.arg2 = data.arg2;
        }

        /// <summary>
        /// Builds an argument from an ID alone, with rate 1, count 1, and null arg1 and arg2.
        /// </summary>
        public PropsEventArgs(string ID)
        {
            this.ID = ID;
            this.rate = 1;
            this.count = 1;
        }
    }
}
