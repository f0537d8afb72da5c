/*
 * Sends gameplay analytics to Umeng in three ways. There are plain TraceEvent counters and
 * first-time events guarded by PlayerPrefs keys. There is also a level-style funnel: the ordered
 * infos of analyticsContainer are walked by a cursor, and each step is opened with StartLevel and
 * closed with FinishLevel. Init must run before any funnel method, because both containers are
 * loaded there. EnterGame resets the death count, PlayerDie raises it, and GameEnd and GameOver
 * report it. StartRecordTime and GameEnd set the times that PlayTime formats.
 */
using SDK;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    public class AnalyticsManager : Singleton<AnalyticsManager>
    {
        /// <summary>
        /// Reset by EnterGame, raised by PlayerDie, and sent as DeadCount by GameEnd and GameOver.
        /// </summary>
        private int _playerDieCount;

        const string strDeadCount = "DeadCount";
        const string strEventID = "EventID";
        const string strNodeID = "NodeID";
        const string strPropID = "PropID";

        /// <summary>
        /// Funnel cursor into analyticsContainer.infos; -1 means no lookup yet. FindEvent searches
        /// only from here onward, so button and prop triggers can only move forward. SkinNode
        /// searches from 0 and can move it back.
        /// </summary>
        private int index = -1;

        /// <summary>
        /// Recomputed on each PlayTime read from endTime minus startTime.
        /// </summary>
        private TimeSpan ts;
        private DateTime startTime;
        private DateTime endTime;

        public int PlayerDieCount
        {
            get
            {
                return _playerDieCount;
            }
        }

        private AnalyticsContainer analyticsContainer;
        private AnalyticsContainer propAnalyticsContainer;

        /// <summary>
        /// The funnel step that was last started. It stays null until SkinNode, NextNode or
        /// NextEvent sets it, and the death and resurrection hooks do nothing while it is null.
        /// </summary>
        private UmengAnalytics currentEvent;

        public string PlayTime
        {
            get
            {
                // Logs ts before it is recomputed below, so the logged seconds come from the
                // previous read.
                GameDebug.Log("Player PlayTime:" + ts.Seconds.ToString());

                string value = "";

                // Example: startTime 10:00:00 and endTime 11:05:03 give 1:05:03, so the hour
                // branch builds hours 1, minutes 5, seconds 3. A 0:02:07 span takes the minutes
                // branch, and 0:00:09 shows seconds only.
                ts = endTime - startTime;

                if (ts.Hours > 0)
                {
                    value = ts.Hours.ToString() + "小时 " + ts.Minutes.ToString() + "分钟 " + ts.Seconds + "秒";
                }
                if (ts.Hours == 0 && ts.Minutes > 0)
                {
                    value = ts.Minutes.ToString() + "分钟 " + ts.Seconds + "秒";
                }
                if (ts.Hours == 0 && ts.Minutes == 0)
                {
                    value = ts.Seconds + "秒";
                }
                return value;
            }
        }

        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            // ScreenVideo is registered as the ad-cache callback, so interstitial reports reach
            // it.
            UACommunication.Instance.AddIsAdCache(ScreenVideo);
            // Both containers come from Resources; the funnel methods index into them and assume
            // the loads succeeded.
            analyticsContainer = Resources.Load<AnalyticsContainer>("Config/AnalyticsContainer");
            propAnalyticsContainer = Resources.Load<AnalyticsContainer>("Config/PropAnalytics");
            // Loading is synchronous, so the process is marked complete before returning.
            process.SetComplete();
            return process;
        }

        public void EnterGame()
        {
            _playerDieCount = 0;
        }

        public void TraceEvent(string EventName, Dictionary<string, string> param)
        {
            GameDebug.Log(string.Format("打点:{0}", EventName));
            // param may be null for events that carry no parameters.
            SDKMessage.GetInstance().MyUmeng.EventObject(EventName, param);
        }

        /// <summary>
        /// 死亡
        /// </summary>
        public void PlayerDie()
        {
            // The count rises before anything is sent. Dead goes out bare, DeadCount goes out with
            // the current node id, and then the open funnel step is failed.
            _playerDieCount += 1;
            TraceEvent("Dead", null);
            GameDebug.Log("AnalyticsManager:Dead");
            Dictionary<string, string> param = new Dictionary<string, string>();
            // Reads the current event from the battle controller, so there must be a current event
            // when a death is logged.
            param.Add(strNodeID, Singleton<FrameWork.Battle.BattleController>.Instance.ctrlProcedure.eventCtrl.currEvent.ID.ToString());
            TraceEvent(strDeadCount, param);
            GameDebug.Log("AnalyticsManager:Dead;节点:" + Singleton<FrameWork.Battle.BattleController>.Instance.ctrlProcedure.eventCtrl.currEvent.ID);

            LorroFenPlayerDie();
        }

        public void StartRecordTime()
        {
            GameDebug.Log("AnalyticsManager:StartRecordTime");
            startTime = DateTime.Now;
            ts = TimeSpan.Zero;
        }

        /// <summary>
        /// 通关
        /// </summary>
        public void GameEnd()
        {
            // Stamps the end time that PlayTime measures against.
            endTime = DateTime.Now;
            GameDebug.Log("AnalyticsManager:GameEndTime");

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(strDeadCount, PlayerDieCount.ToString());
            TraceEvent("DeadEnd", param);
            GameDebug.Log("AnalyticsManager:DeadEnd;DeadCount:" + PlayerDieCount);
            // The PlayerPrefs flag limits Victory to the first clear on this device.
            if (!PlayerPrefs.HasKey("Victory"))
            {
                PlayerPrefs.SetInt("Victory", 1);
                TraceEvent("Victory", null);
                GameDebug.Log("AnalyticsManager:Victory");
            }
        }

        /// <summary>
        /// 失败
        /// </summary>
        public void GameOver()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(strDeadCount, PlayerDieCount.ToString());
            TraceEvent("DeadFail", param);
            GameDebug.Log("AnalyticsManager:DeadFail;DeadCount:" + PlayerDieCount);
            // Fail is sent twice, once bare and once with the node id.
            TraceEvent("Fail", null);
            GameDebug.Log("AnalyticsManager:Fail");
            Dictionary<string, string> nodeParam = new Dictionary<string, string>();
            nodeParam.Add(strNodeID, Singleton<FrameWork.Battle.BattleController>.Instance.ctrlProcedure.eventCtrl.currEvent.ID.ToString());
            TraceEvent("Fail", nodeParam);
            GameDebug.Log("AnalyticsManager:Fail;节点:" + Singleton<FrameWork.Battle.BattleController>.Instance.ctrlProcedure.eventCtrl.currEvent.ID);
        }

        /// <summary>
        /// 视频激励广告点击
        /// </summary>
        public void RewardVideoClick()
        {
            // Like Fail, this goes out once bare and once with the node id.
            TraceEvent("RewardVideoClick", null);
            GameDebug.Log("AnalyticsManager:RewardVideoClick");
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(strNodeID, Singleton<FrameWork.Battle.BattleController>.Instance.ctrlProcedure.eventCtrl.currEvent.ID.ToString());
            TraceEvent("RewardVideoClick", param);
            GameDebug.Log("AnalyticsManager:RewardVideoClick;节点:" + Singleton<FrameWork.Battle.BattleController>.Instance.ctrlProcedure.eventCtrl.currEvent.ID);
        }

        /// <summary>
        /// 插屏广告点击(任意模块)
        /// </summary>
        public void ScreenVideo(string type)
        {
            // The ad callback passes a string, so only a ToBool-true result counts.
            if (type.ToBool())
            {
                TraceEvent("ScreenVideo", null);
                GameDebug.Log("AnalyticsManager:ScreenVideo");
            }
        }

        /// <summary>
        /// 付费玩法的面板
        /// </summary>
        public void DLCClick()
        {
            // Only logs; nothing is sent to Umeng.
            GameDebug.Log("AnalyticsManager:DLCClick");
        }

        /// <summary>
        /// 点击购买内购
        /// </summary>
        public void BuyDLC()
        {
            // Only logs, under the DLCClick2 tag.
            GameDebug.Log("AnalyticsManager:DLCClick2");
        }

        /// <summary>
        /// 获得道具
        /// </summary>
        public void PickProp(string id)
        {
            // The key is per id, so each id is reported once per device: id "5" stores PickProp5,
            // and later calls with "5" send nothing. The id travels under the NodeID key.
            string key = "PickProp" + id;
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 1);
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(strNodeID, id);
                TraceEvent("Pick", param);
                GameDebug.Log("AnalyticsManager:PickProp," + id);
            }
        }

        /// <summary>
        /// 走进节点
        /// </summary>
        public void GetEvent(string id)
        {
            // Same once-per-device guard as PickProp, with the id sent under the EventID key.
            string key = "GetEvent" + id;
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 1);
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(strEventID, id);
                TraceEvent("Event", param);
                GameDebug.Log("AnalyticsManager:GetEvent," + id);
            }
        }

        public void EnterNode(string id)
        {
            // Same guard, reported as Story with the id under NodeID.
            string key = "EnterNode" + id;
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 1);
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(strNodeID, id);
                TraceEvent("Story", param);
                GameDebug.Log("AnalyticsManager:EnterNode," + id);
            }
        }

        /// <summary>
        /// 拾取道具
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void PickProp(EventType type, string id)
        {
            // Advances the funnel when a matching step lies at or after the cursor. It also closes
            // any matching step in the prop container, whether or not the funnel matched.
            int index = FindEvent(type, id);
            if (index != -1)
            {
                NextEvent(index);
            }
            FindPickAnalytics(type, id);
        }

        /// <summary>
        /// 查看道具
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void CheckProp(EventType type, string id)
        {
            // Same as the typed PickProp: advance the funnel, then check the prop container.
            int index = FindEvent(type, id);
            if (index != -1)
            {
                NextEvent(index);
            }
            FindPickAnalytics(type, id);
        }

        /// <summary>
        /// 使用道具
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void UseProp(EventType type, string id)
        {
            // Advances the funnel only; the prop container is not checked here.
            int index = FindEvent(type, id);
            if (index != -1)
            {
                NextEvent(index);
            }
        }

        /// <summary>
        /// 开始播放动画
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void PlayAnimation(EventType type, string id)
        {

        }

        /// <summary>
        /// 动画播放完毕
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void AnimationComplete(EventType type, string id)
        {
            // Advances the funnel when a matching step is found at or after the cursor.
            int index = FindEvent(type, id);
            if (index != -1)
            {
                NextEvent(index);
            }
        }

        /// <summary>
        /// 进入节点
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void SkinNode(EventType type, string id)
        {
            // Closes the current step, then jumps to the first info whose TaskID equals id and
            // starts it. If nothing matches, the old, already finished step remains current.
            if (currentEvent != null)
            {
                // Finishes the previous step under its bare EventID, the name StartLevel used for it.
                UmengBase.GetInstance().FinishLevel(currentEvent.EventID);
                GameDebug.Log(currentEvent.EventID + ":succeed----LorroFen");
            }
            // Searches from 0 and not from the cursor, so a node entry can move the funnel
            // backward.
            for (int i = 0; i < analyticsContainer.infos.Count; i++)
            {
                if (analyticsContainer.infos[i].TaskID == id)
                {
                    index = i;
                    currentEvent = analyticsContainer.infos[i];
                    UmengBase.GetInstance().StartLevel(currentEvent.EventID);
                    GameDebug.Log(currentEvent.EventID + ":start----LorroFen");
                    break;
                }
            }
        }

        /// <summary>
        /// 下一节
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void NextNode(EventType type, string id)
        {
            // Moves the cursor and currentEvent by TaskID without starting or finishing any Umeng
            // level.
            GameDebug.Log("LorroFenNextNode:" + type + "," + id);
            if (currentEvent != null)
            {
                GameDebug.Log(currentEvent.EventID + ":succeed----LorroFen");
            }
            // Searches from the cursor onward (from 0 before any lookup) and sends nothing to
            // Umeng, only logs.
            for (int i = Math.Max(index, 0); i < analyticsContainer.infos.Count; i++)
            {
                if (analyticsContainer.infos[i].TaskID == id)
                {
                    index = i;
                    currentEvent = analyticsContainer.infos[i];
                    GameDebug.Log(currentEvent.EventID + ":start----LorroFen");
                    break;
                }
            }
        }

        /// <summary>
        /// 节点成功
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void NodeSucceed(EventType type, string id)
        {
            // Same find-then-advance pattern as the prop and button triggers.
            int index = FindEvent(type, id);
            if (index != -1)
            {
                NextEvent(index);
            }
        }

        /// <summary>
        /// 按钮点击
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        public void ClickButton(EventType type, string id)
        {
            // Advances the funnel when a matching Button step lies at or after the cursor.
            int index = FindEvent(type, id);
            if (index != -1)
            {
                NextEvent(index);
            }
        }

        /// <summary>
        /// 玩家死亡
        /// </summary>
        public void LorroFenPlayerDie()
        {
            // Does nothing before a funnel step has been started.
            if (currentEvent != null)
            {
                GameDebug.Log(currentEvent.EventID + ":failed----LorroFen");
                // Fails the level under the same name used to start it, and
                // LorroFenPlayerResurrection starts it again under that name.
                UmengBase.GetInstance().FailLevel(currentEvent.EventID);
            }
        }

        /// <summary>
        /// 玩家复活
        /// </summary>
        public void LorroFenPlayerResurrection()
        {
            // Restarts the current step under the same EventID that LorroFenPlayerDie failed it
            // with.
            if (currentEvent != null)
            {
                GameDebug.Log(currentEvent.EventID + ":start----LorroFen");
                UmengBase.GetInstance().StartLevel(currentEvent.EventID);
            }
        }

        /// <summary>
        /// The parameter shadows the field, so only the local copy is incremented and the cursor
        /// stays on the finished step. Example: index 3 finishes infos[3] and starts infos[4],
        /// while the field cursor stays at 3. At the last entry nothing new starts, and
        /// currentEvent stays on a step that is already finished.
        /// </summary>
        public void NextEvent(int index)
        {
            UmengBase.GetInstance().FinishLevel(analyticsContainer.infos[index].EventID);
            GameDebug.Log(analyticsContainer.infos[index].EventID + ":succeed----LorroFen");
            index++;
            if (index < analyticsContainer.infos.Count)
            {
                currentEvent = analyticsContainer.infos[index];
                UmengBase.GetInstance().StartLevel(analyticsContainer.infos[index].EventID);
                GameDebug.Log(analyticsContainer.infos[index].EventID + ":start----LorroFen");
            }
        }

        /// <summary>
        /// Matches on eventType and ID, not TaskID. The local result shadows the field cursor,
        /// which is set to 0 on first use and moved only on a match. Example: cursor 2, match at 5,
        /// so the cursor becomes 5 and 5 is returned. With no match it returns -1 and leaves the
        /// cursor unchanged.
        /// </summary>
        public int FindEvent(EventType type, string id)
        {
            int index = -1;
            if (this.index == -1)
            {
                this.index = 0;
            }
            for (int i = this.index; i < analyticsContainer.infos.Count; i++)
            {
                if (analyticsContainer.infos[i].eventType == type && analyticsContainer.infos[i].ID == id)
                {
                    index = i;
                    this.index = index;
                    break;
                }
            }
            return index;
        }

        public void FindPickAnalytics(EventType type, string id)
        {
            // Scans the whole prop container each time, with no cursor, and closes the first match
            // only. No next step is started.
            for (int i = 0; i < propAnalyticsContainer.infos.Count; i++)
            {
                if (propAnalyticsContainer.infos[i].eventType == type && propAnalyticsContainer.infos[i].ID == id)
                {
                    UmengBase.GetInstance().FinishLevel(propAnalyticsContainer.infos[i].EventID);
                    GameDebug.Log(propAnalyticsContainer.infos[i].EventID + ":succeed----LorroFen");
                    break;
                }
            }
        }

        /// <summary>
        /// One funnel entry. EventID is the level name sent to Umeng, eventType and ID are what
        /// FindEvent matches, and TaskID is what SkinNode and NextNode match. note is not read in
        /// this class.
        /// </summary>
        [Serializable]
        public class UmengAnalytics
        {
            public string EventID;
            public EventType eventType;
            public string ID;
            public string TaskID;
            public string note;
        }

        /// <summary>
        /// The trigger kinds a funnel entry can wait for; FindEvent compares this with the caller's
        /// type.
        /// </summary>
        public enum EventType
        {
            TakeProp,
            CheckProp,
            UseProp,
            Animation,
            Node,
            Button,
        }
    }
}
