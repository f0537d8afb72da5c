/*
 * Keeps the AI objects for the current game node in a dictionary keyed by AI ID. On each next
 * event it queues a pre-action that unloads the previous set, builds AI for the event's entries,
 * then advances the pre-action sequence. Restart only clears the set, exit calls Clear on each AI
 * but keeps the entries, and GetAI filters the current set with a predicate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.Battle
{
    public class BattleAICtrl : IBattleCtrl
    {
        public Dictionary<int, AIInfo> curNodeAI = new Dictionary<int, AIInfo>();

        public PositionInfoRecorder positionInfoRecorder { get; private set; }

        /// <summary>
        /// Does nothing when the set is already empty; otherwise each AI's view is unloaded before
        /// its reference is dropped.
        /// </summary>
        void ClearLastNodeAI()
        {
            if (curNodeAI.Count != 0)
            {
                foreach (var item in curNodeAI.Values)
                {
                    item?.ai?.UnloadView();
                    item.ai = null;
                }
                curNodeAI.Clear();
                // The field is given a fresh dictionary, so it no longer shares an instance with
                // anything that held the old one.
                curNodeAI = new Dictionary<int, AIInfo>();
            }
        }

        public override void OnRestart(GameLevelInfo levelData, RunTimeSequence preAction, RunTimeSequence finishAction)
        {
            ClearLastNodeAI();
        }

        /// <summary>
        /// Leaving the level stops and hides its AI, which would otherwise go on looking for a
        /// player who has left.
        /// </summary>
        public override void OnExit(OutGameStation station)
        {
            foreach (AIInfo item in curNodeAI.Values)
            {
                item.ai?.Clear();
            }
        }



        public override void OnNextEvent(GameNodeEvent lastEvent, GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction, SkipType skipType)
        {
            preAction.Add(new RunTimeAction(() =>
            {
                ClearLastNodeAI();
                // Entries marked Stay create nothing here, even though the previous set has just
                // been cleared.
                for (int i = 0; i < events.aiInfo.AiItem.Count; i++)
                {
                    if (events.aiInfo.AiItem[i].inheritState != InHeritState.Stay)
                    {
                        GameTaskAIInfo data = events.aiInfo.AiItem[i];
                        // If the event lists the same ID twice, only the first entry is built.
                        if (!curNodeAI.ContainsKey(data.ID))
                        {
                            AIInfo item = new AIInfo();
                            item.ChangeData(data);
                            item.ai = item.CreateAIBase(Singleton<BattleController>.Instance.aiTransform);
                            curNodeAI.Add(data.ID, item);
                        }
                    }
                }
                // The pre-action sequence advances only after the new AI set is in place.
                preAction.NextAction();
            }));

        }


        /// <summary>
        /// 通过检查操作 获取一个AI列表
        /// </summary>
        /// <param name="condition">条件判断方法</param>
        /// <returns></returns>
        public AIBase[] GetAI(Predicate<AIBase> condition)
        {
            // Results follow dictionary enumeration order; an empty array is returned when nothing
            // matches.
            List<AIBase> ai = new List<AIBase>();
            foreach (var item in curNodeAI.Values)
            {
                if (condition(item.ai))
                {
                    ai.Add(item.ai);
                }
            }
            return ai.ToArray();
        }




    }
}
