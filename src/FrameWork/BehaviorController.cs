using BehaviorDesigner.Runtime;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Runs the AI's behaviour tree (Resources/Behavior/BehaviorName) on a BehaviorTree of its view.
    /// The tree is loaded at once and started by StartBehavior; Pause keeps its place, Stop makes it
    /// start over, Remove drops it and makes ready the AI's first tree again.
    /// </summary>
    public class BehaviorController
    {
        public class BehaviorInfo
        {
            public BehaviorName BtName;
            public ExternalBehavior behavior;
        }

        private AIBase m_owner;
        private BehaviorTree m_tree;

        public BehaviorInfo BtInfo { get; private set; }
        public AIState CurrentState { get; set; }
        public AIState LastAiState { get; set; }

        public BehaviorController(AIBase owner)
        {
            m_owner = owner;
            m_tree = owner.view.gameObject.AddComponent<BehaviorTree>();
            LoadBT(owner.AiInfo.behaviorID);
        }

        /// <summary>
        /// BtInfo is null when the name has no tree file (None).
        /// </summary>
        private void LoadBT(BehaviorName name)
        {
            ExternalBehavior behavior = Resources.Load<ExternalBehavior>("Behavior/" + name);
            BtInfo = behavior == null ? null : new BehaviorInfo { BtName = name, behavior = behavior };
        }

        public void StartBehavior()
        {
            m_tree.enabled = true;
            if (BtInfo == null)
            {
                return;
            }
            if (m_tree.ExternalBehavior != BtInfo.behavior)
            {
                m_tree.ExternalBehavior = BtInfo.behavior;
            }
            else
            {
                m_tree.EnableBehavior();
            }
        }

        public void PauseBehavior()
        {
            m_tree.enabled = false;
        }

        public void ContinueBehavior()
        {
            m_tree.enabled = true;
        }

        public void StopBehavior()
        {
            m_tree.DisableBehavior();
        }

        public void SwitchBT(BehaviorName name)
        {
            LoadBT(name);
            m_tree.ExternalBehavior = BtInfo?.behavior;
        }

        public void RemoveBehavior()
        {
            m_tree.ExternalBehavior = null;
            LoadBT(m_owner.AiInfo.behaviorID);
        }

        public void ResetBT()
        {
            RemoveBehavior();
            StartBehavior();
        }
    }
}
