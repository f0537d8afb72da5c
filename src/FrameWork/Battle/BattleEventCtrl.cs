using System.Collections.Generic;

namespace FrameWork.Battle
{
    /// <summary>
    /// Walks the level's node graph. Each frame a node with success conditions is checked and
    /// moves on once all of them hold; Next (BattleController.NextEvent, called when a cut-scene or
    /// the death sequence has played out) checks the failure conditions first.
    /// </summary>
    public class BattleEventCtrl
    {
        public List<GameNodeEvent> allEvent { get; private set; } = new List<GameNodeEvent>();

        public GameNodeEvent currEvent { get; private set; }

        /// <summary>
        /// Links the level's nodes and starts at the first one.
        /// </summary>
        public void OnRestart(GameLevelInfo levelData)
        {
            allEvent = new List<GameNodeEvent>(levelData.nodes);
            for (int i = 0; i < allEvent.Count; i++)
            {
                allEvent[i].InitConnection();
            }
            currEvent = allEvent[0];
            GamePlay.Instance.OnGameUpdate -= OnUpdate;
            GamePlay.Instance.OnGameUpdate += OnUpdate;
        }

        private void OnUpdate()
        {
            BattleController battle = BattleController.Instance;
            // A procedure replaced by the next level entry stops checking its graph.
            if (battle.ctrlProcedure == null || battle.ctrlProcedure.eventCtrl != this)
            {
                GamePlay.Instance.OnGameUpdate -= OnUpdate;
                return;
            }
            if (!battle.isResult && currEvent.taskInfo.taskList[0].cells.Count > 0 && currEvent.IsSuccess())
            {
                Next();
            }
        }

        /// <summary>
        /// A holding failure condition fails the node; else, once the node has succeeded, a tail
        /// node wins the level and any other moves on to its first next node.
        /// </summary>
        public void Next()
        {
            GameTaskInfo fail = currEvent.IsFail();
            if (fail != null)
            {
                BattleController.Instance.OnTaskResult(false, currEvent, fail);
            }
            else if (currEvent.IsSuccess())
            {
                if (currEvent.isTailNode())
                {
                    BattleController.Instance.OnTaskResult(true, currEvent, null);
                }
                else
                {
                    Skip(currEvent.nextTask[0], SkipType.Normal);
                }
            }
        }

        public void Skip(GameNodeEvent node)
        {
            Skip(node, SkipType.Skip);
        }

        private void Skip(GameNodeEvent node, SkipType type)
        {
            GameNodeEvent last = currEvent;
            currEvent = node;
            BattleController.Instance.OnNextEvent(last, node, type);
        }
    }
}
