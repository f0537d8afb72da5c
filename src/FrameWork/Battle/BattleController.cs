/*
 * Runs one battle session as a singleton. The EnterBattle overloads resolve a mission, build or
 * accept a BattleProcedure of controllers, load the level's scene and then start it through
 * RestartGame. Every node change goes through OnNextEvent, which lets the controllers queue work
 * on two shared RunTimeSequences and then runs them in order: m_preAction first, then
 * m_finishAction from the RunGame coroutine once the pre sequence is done. m_isResult blocks node
 * navigation after a task result until a restart clears it. m_gameStation moves from UI to Loading
 * on entry, and to Battle once a pre sequence completes.
 */
using FrameWork.Chapter;
using FrameWork.UI;
using UnityEngine;

namespace FrameWork.Battle
{
    //游戏整体主程序

    public class BattleController : Singleton<BattleController>
    {
        /// <summary>
        /// Shared by all hooks of one battle: controllers add actions to this pre sequence and to
        /// m_finishAction during OnRestart, OnNextEvent and OnRestartCurrentEvent, and RunGame
        /// clears both when the finish sequence completes. Both objects are replaced on each fresh
        /// EnterBattle.
        /// </summary>
        private RunTimeSequence m_preAction;
        private RunTimeSequence m_finishAction;
        /// <summary>
        /// Set true by OnTaskResult before the controllers' hooks run, and cleared by RestartGame
        /// and RestartCurrentEvent; while it is true, NextEvent and both SkipEvent overloads do
        /// nothing.
        /// </summary>
        private bool m_isResult = false;
        public bool isResult
        {
            get
            {
                return m_isResult;
            }
        }

        private GameStation m_gameStation;
        public GameStation gameStation
        {
            get
            {
                return m_gameStation;
            }
        }

        private Chapter.Mission m_mission = null;
        public Chapter.Mission mission { get { return m_mission; } }

        /// <summary>
        /// Holds the controllers of the current battle. GetCtrl and every hook call read it, and it
        /// is null after ExitBattle until EnterBattle runs again.
        /// </summary>
        private BattleProcedure _mCtrlProcedure = null;
        public BattleProcedure ctrlProcedure
        {
            get
            {
                return _mCtrlProcedure;
            }
        }
        private Transform m_transform;
        /// <summary>
        /// Looked up once with GameObject.Find on the object named "BattleController" and then
        /// cached; each child transform below is found relative to it on first use and cached the
        /// same way.
        /// </summary>
        public Transform transform
        {
            get
            {
                if (m_transform == null)
                {
                    m_transform = GameObject.Find("BattleController").transform;
                }
                return m_transform;
            }
        }

        private Transform m_roleTransform;
        public Transform roleTransform
        {
            get
            {
                if(m_roleTransform == null)
                {
                    m_roleTransform = transform.Find("Role");
                }
                return m_roleTransform;
            }
        }

        private Transform m_aiTransform;
        public Transform aiTransform
        {
            get
            {
                if (m_aiTransform == null)
                {
                    m_aiTransform = transform.Find("AICreator");
                }
                return m_aiTransform;
            }
        }

        private Transform m_effectTransform;
        public Transform effectTransform
        {
            get
            {
                if (m_effectTransform == null)
                {
                    m_effectTransform = transform.Find("EffectPool");
                }
                return m_effectTransform;
            }
        }

        private Transform m_propsTransform;
        public Transform propsTransform
        {
            get
            {
                if (m_propsTransform == null)
                {
                    m_propsTransform = transform.Find("Props");
                }
                return m_propsTransform;
            }
        }

        private Transform m_animatorTransform;
        public Transform animatorTransform
        {
            get
            {
                if (m_animatorTransform == null)
                {
                    m_animatorTransform = transform.Find("Animator");
                }
                return m_animatorTransform;
            }
        }

        /// <summary>
        /// Only resets the station to UI and marks the process complete at once; nothing is loaded
        /// asynchronously here.
        /// </summary>
        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            m_gameStation = GameStation.UI;
            process.SetComplete();
            return process;
        }

        public BattleProcedure EnterBattle(bool reloadScene)
        {
            return EnterBattle(new Chapter.Mission(ChapterController.Instance.currentMission),reloadScene);
        }

        //进入游戏
        //reloadScene：重置场景
        public BattleProcedure EnterBattle(int id, bool reloadScene)
        {
            // The mission is found by ID in ChapterController's mission list and wrapped in a new
            // Mission.
            Chapter.Mission mission = new Chapter.Mission(ChapterController.Instance.missionList.Find((FrameWork.Data.MissionData mission1) => { return mission1.missionID == id; }));
            return EnterBattle(mission, reloadScene);
        }

        public BattleProcedure EnterBattle(FrameWork.Chapter.Mission mission, bool reloadScene)
        {
            GameDebug.Log("尝试进入关卡ID为" + mission.missionID + "的关卡");
            // A fresh procedure with new controller instances is built on every call, so no state
            // held by the previous battle's controllers is carried over.
            _mCtrlProcedure = new BattleProcedure();
            _mCtrlProcedure.Append(new BattleUIController());
            _mCtrlProcedure.Append(new BattlePlayerCtrl());
            _mCtrlProcedure.Append(new BattleAICtrl());
            _mCtrlProcedure.Append(new BattlePropsCtrl());
            _mCtrlProcedure.Append(new BattleTimerCtrl());
            _mCtrlProcedure.Append(new BattleEffectCtrl());
            _mCtrlProcedure.Append(new BattleBackpackCtrl());
            _mCtrlProcedure.Append(new BattleNewHandCtrl());
            _mCtrlProcedure.Append(new BattleAnimatorCtrl());
            _mCtrlProcedure.Append(new BattleAudioCtrl());
            _mCtrlProcedure.Append(new BattleResultCtrl());
            return EnterBattle(mission, _mCtrlProcedure, reloadScene);
        }

        public BattleProcedure EnterBattle(BattleProcedure procedure, bool reloadScene)
        {
            return EnterBattle(new Chapter.Mission(ChapterController.Instance.currentMission),procedure, reloadScene);
        }

        public BattleProcedure EnterBattle(int id, BattleProcedure procedure, bool reloadScene)
        {
            Chapter.Mission mission = new Chapter.Mission(ChapterController.Instance.missionList.Find((FrameWork.Data.MissionData mission1) => { return mission1.missionID == id; }));
            return EnterBattle(mission, procedure, reloadScene);
        }

        public BattleProcedure EnterBattle(FrameWork.Chapter.Mission mi, BattleProcedure procedure, bool reloadScene)
        {
            // The procedure is stored before the Loading check, so a call made while a scene is
            // already loading swaps in this procedure without starting a new load; the pending
            // load callback reads ctrlProcedure, so it runs StartBattle and RestartGame on the
            // newest procedure.
            _mCtrlProcedure = procedure;
            if (m_gameStation != GameStation.Loading)
            {
                m_gameStation = GameStation.Loading;
                m_mission = mi;
                GameLevelInfo levelData = m_mission.levelData;
                // New sequences for this battle; RestartGame and every later node change fill and
                // run these same two objects.
                m_preAction = RunTimeSequence.GetRunTime();
                m_finishAction = RunTimeSequence.GetRunTime();

                // BattlePrepare runs before the scene load begins, while StartBattle only runs in
                // the load callback.
                ctrlProcedure.RunMethod("BattlePrepare");

                //加载场景
                SceneController.Instance.Get(levelData.sceneName).Load(
                    (sceneLoad, gameLevelData) =>
                     {
                         // Runs after the scene has loaded: StartBattle on the controllers, then
                         // RestartGame with the level info handed back as the loader's first extra
                         // argument, which starts the first node.
                         ctrlProcedure.RunMethod("StartBattle", levelData);
                         RestartGame((GameLevelInfo)gameLevelData[0]);
                     }
                    , reloadScene, levelData);

                // The event goes out right after the load is requested, before the load callback
                // has run.
                EventCenter.Dispatch("Event_OnEnterBattle");
                return ctrlProcedure;
            }
            else
            {
                // Already loading: only the event is sent again.
                m_gameStation = GameStation.Loading;
                EventCenter.Dispatch("Event_OnEnterBattle");
            }
            return ctrlProcedure;
        }

        public T GetCtrl<T>() where T : IBattleCtrl
        {
            return ctrlProcedure.GetCtrl<T>();
        }

        //退出游戏
        public void ExitBattle(OutGameStation station)
        {
            // OnExit runs after the scene unload and the switch to UI, and the procedure is
            // dropped only afterwards, so controllers can still reach BattleController during
            // their OnExit.
            GameDebug.Log("退出游戏,因为" + station);
            SceneController.Instance.CurrentScene.UnLoad();
            m_gameStation = GameStation.UI;
            ctrlProcedure.RunMethod("OnExit", station);
            _mCtrlProcedure = null;
        }

        //继续游戏
        public void Continue()
        {
            ctrlProcedure.RunMethod("OnContinue");
        }

        //重置游戏
        public void Restart()
        {
            // Rebuilds from ChapterController's current mission rather than m_mission, and
            // restarts without reloading the scene.
            Chapter.Mission mission = new Chapter.Mission(ChapterController.Instance.currentMission);
            RestartGame(mission.levelData);
        }

        //暂停游戏
        public void Pause()
        {
            ctrlProcedure.RunMethod("OnPause");
        }

        //进入下一个节点
        public void NextEvent()
        {
            if (isResult)
                return;
            ctrlProcedure.eventCtrl.Next();
        }

        //跳转到指定节点
        public void SkipEvent(GameNodeEvent node)
        {
            if (isResult)
                return;
            ctrlProcedure.eventCtrl.Skip(node);
        }

        //跳过当前节点
        public void SkipEvent()
        {
            if (isResult)
                return;
            // Skipping moves to the first entry of the current node's nextTask list.
            ctrlProcedure.eventCtrl.Skip(ctrlProcedure.eventCtrl.currEvent.nextTask[0]);
        }

        internal void OnAddBuff(Buff buff)
        {
            ctrlProcedure.RunMethod("OnAddBuff", buff);
        }
        internal void OnRemoveBuff(Buff buff)
        {
            ctrlProcedure.RunMethod("OnRemoveBuff", buff);
        }
        public void RestartCurrentEvent()
        {
            GameDebug.Log("重新开始当前节点....");
            // Clears the result flag, lets each controller queue its replay work for the current
            // node, then runs the same pre-then-finish flow as a node change.
            m_isResult = false;
            ctrlProcedure.RunMethod("OnRestartCurrentEvent", ctrlProcedure.eventCtrl.currEvent, m_preAction, m_finishAction);
            m_preAction.BeginAction();
            StartCoroutine(RunGame(m_finishAction));
        }

        internal void OnNextEvent(GameNodeEvent lastNode, GameNodeEvent currEvent, SkipType type)
        {
            // A teaching node whose teachID NewHandController reports as passed is not played. The
            // skip is logged with the next task's ID, the event controller moves to its first next
            // task, and the sequences are started without running the OnNextEvent hooks for this
            // node.
            if (currEvent.isTeachNode && NewHandController.Instance.IsPass(currEvent.teachID))
            {            
                Singleton<AnalyticsManager>.Instance.SkinNode(AnalyticsManager.EventType.Node, mission.missionID.ToString() + '_' + currEvent.nextTask[0].ID.ToString());
                SkipEvent();
                m_preAction.BeginAction();
                StartCoroutine(RunGame(m_finishAction));
                return;
            }

            // Leaving a teaching node plays its teaching through NewHandController before the
            // hooks for the new node run.
            if (lastNode != null && lastNode.isTeachNode) {                
                NewHandController.Instance.Play(lastNode.teachID);
            }
            // The hooks must run before BeginAction below, because they are what add this node's
            // actions to m_preAction and m_finishAction.
            ctrlProcedure.RunMethod("OnNextEvent", lastNode, currEvent, m_preAction, m_finishAction,type);
            GameDebug.Log((lastNode == null ? "" : (lastNode.ID + "的节点过去了,")) + "开始节点ID:" + currEvent.ID);
            Singleton<AnalyticsManager>.Instance.NodeSucceed(AnalyticsManager.EventType.Node, mission.missionID.ToString() + '_' + currEvent.ID.ToString());
            // After a teaching node, the analytics timer starts recording again.
            if ( lastNode != null && lastNode.isTeachNode) {         
                Singleton<AnalyticsManager>.Instance.StartRecordTime();
            }
            EventCenter.Dispatch<GameNodeEvent, GameNodeEvent>("Event_OnNextNode",lastNode,currEvent);
            // The pre sequence starts now; RunGame waits for it to finish and then starts the
            // finish sequence.
            m_preAction.BeginAction();
            StartCoroutine(RunGame(m_finishAction));
            Singleton<AnalyticsManager>.Instance.EnterNode(currEvent.ID.ToString());
        }

        internal void OnTaskResult(bool result,GameNodeEvent node, GameTaskInfo taskInfo)
        {
            GameDebug.Log("玩家出现结局" + result);
            // The flag is set before the hooks run. A hook that restarts the node, as
            // BattleResultCtrl does on a failed result, therefore leaves it false. On success it
            // stays true and blocks NextEvent and SkipEvent.
            m_isResult = true;
            ctrlProcedure.RunMethod("OnTaskResult", result, node, taskInfo);
            EventCenter.Dispatch<bool, GameNodeEvent, GameTaskInfo>("Event_OnTaskResult",result,node,taskInfo);
        }

        private void RestartGame(GameLevelInfo levelData)
        {
            GameDebug.Log("重新开始游戏....");
            // Used for the first start after the scene loads and by Restart. It clears the result
            // flag, resets the procedure for the level and lets controllers queue restart work. It
            // then enters the current node as a New node with no previous one, which starts the
            // sequences.
            m_isResult = false;
            ctrlProcedure.OnRestart(levelData);
            ctrlProcedure.RunMethod("OnRestart", levelData, m_preAction, m_finishAction);
            EventCenter.Dispatch<GameLevelInfo>("Event_OnRestartGame", levelData);
            //下一步节点
            OnNextEvent(null,ctrlProcedure.eventCtrl.currEvent, SkipType.New);
        }

        //运行流程
        private System.Collections.IEnumerator RunGame(RunTimeSequence finishAction)
        {
            //等待preAction执行完成
            yield return new WaitUntil(delegate () {
                return m_preAction.isDone;
            });
            // The station becomes Battle only after the pre sequence is done; BattleTimerCtrl
            // checks this before starting its clock on a mission-start node.
            m_gameStation = GameStation.Battle;
            //启动finish流程
            GameDebug.Log("开始执行finish");
            finishAction.BeginAction();
            finishAction.OnComplete(() =>
            {
                // Both shared sequences are cleared once the finish sequence completes, so the
                // next node starts from empty ones.
                m_preAction.Clear();
                m_finishAction.Clear();
            });
        }

        public BattleProcedure StartMain()
        {
            // Enters the fixed mission id 100101 with a reduced procedure of three controllers and
            // a scene reload; the procedure returned is the one passed in.
            BattleProcedure battleProcedure = new BattleProcedure();
            battleProcedure.Append(new BattleAnimatorCtrl());
            battleProcedure.Append(new BattleMainUI());
            battleProcedure.Append(new BattleAudioCtrl());
            BattleController.Instance.EnterBattle(100101, battleProcedure, true);
            return battleProcedure;
        }

        //回到主界面
        public BattleProcedure BackToMain()
        {
            // Before entering, the UI camera is re-enabled, the loading screen is closed, every UI
            // is unloaded and the static MapSceneProps list is emptied.
            UIController.Instance.component.UICamera.gameObject.SetActive(true);
            UIController.Instance.OpenLoading(false);
            UIController.Instance.UnLoadAllUI();
            MapSceneProps.propsList.Clear();
            BattleProcedure battleProcedure = new BattleProcedure();
            battleProcedure.Append(new BattleAnimatorCtrl());
            battleProcedure.Append(new BattleMainUI());
            battleProcedure.Append(new BattleAudioCtrl());
            BattleController.Instance.EnterBattle(100101, battleProcedure, true);

            // When the showMarket switch is on, a common popup opens whose grey button calls
            // ClosePopup and whose other button calls OpenMark.
            if (CommonBase.GetInstance().SwitchState(SDK.E_SwichType.showMarket))
            {
                UIController.Instance.OpenCommonPopup(915, 3, 0, 1, new CommonPoupu.ButtonOption(916, ClosePopup, Color.gray), new CommonPoupu.ButtonOption(917, OpenMark, new Color(107 / 255f, 174 / 255f, 81 / 255f)));
            }
            return battleProcedure;
        }

        void OpenMark()
        {
            CommonBase.GetInstance().GotoMarket();
        }

        void ClosePopup()
        {
            // Sends an analytics event through UmengBase before closing the popup.
            UmengBase.GetInstance().EventObject("rate_2");
            UIController.Instance.component.commonPopup.Close();
        }
    }

}
