namespace FrameWork.Battle
{
    /// <summary>
    /// Base of the level controllers. BattleProcedure.RunMethod calls these hooks by name on every
    /// appended controller; a controller overrides only the ones it needs.
    /// </summary>
    public abstract class IBattleCtrl
    {
        public virtual void BattlePrepare() { }

        public virtual void StartBattle(GameLevelInfo levelData) { }

        public virtual void OnRestart(GameLevelInfo levelData, RunTimeSequence preAction, RunTimeSequence finishAction) { }

        public virtual void OnNextEvent(GameNodeEvent lastEvent, GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction, SkipType skipType) { }

        public virtual void OnRestartCurrentEvent(GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction) { }

        public virtual void OnTaskResult(bool result, GameNodeEvent node, GameTaskInfo taskInfo) { }

        public virtual void OnExit(OutGameStation station) { }

        public virtual void OnPause() { }

        public virtual void OnContinue() { }

        public virtual void OnAddBuff(Buff buff) { }

        public virtual void OnRemoveBuff(Buff buff) { }
    }
}
