using FrameWork;
using FrameWork.Data;

// Node conditions, made by name from the level config's taskID (see GameTaskTaskPredicate).
namespace GameTask
{
    /// <summary>
    /// The player has died.
    /// </summary>
    public class PlayerDead : GameTaskInfo
    {
        public PlayerDead(GameTaskData_2 cell) : base(cell) { }

        public override bool IsReachPredicate()
        {
            return Player.player.role.isDead;
        }

        public override bool isPreReach()
        {
            return false;
        }
    }

    /// <summary>
    /// A prop has sent the event whose ID is arg1 since the current node started.
    /// </summary>
    public class TriggerProps : GameTaskInfo
    {
        private bool m_isReach;

        public TriggerProps(GameTaskData_2 cell) : base(cell)
        {
            EventCenter.GetEvent<GameEvent<string, PropsModel>>("Event_PropsEvent").Register(OnPropsEvent);
            EventCenter.GetEvent<GameEvent<GameNodeEvent, GameNodeEvent>>("Event_OnNextNode").Register((last, node) => m_isReach = false);
        }

        private void OnPropsEvent(string eventID, PropsModel model)
        {
            if (eventID == arg1)
            {
                m_isReach = true;
            }
        }

        public override bool IsReachPredicate()
        {
            return m_isReach;
        }

        public override bool isPreReach()
        {
            return false;
        }
    }

    /// <summary>
    /// The cut-scene whose key is arg1 has finished in this run of the level.
    /// </summary>
    public class AnimatorFinish : GameTaskInfo
    {
        public AnimatorFinish(GameTaskData_2 cell) : base(cell) { }

        public override bool IsReachPredicate()
        {
            return AnimatorObject.finishAnimator.Contains(arg1);
        }

        public override bool isPreReach()
        {
            return false;
        }
    }
}
