namespace FrameWork.Battle
{
    /// <summary>
    /// Plays each node's background music; a node without music keeps the one playing.
    /// </summary>
    public class BattleAudioCtrl : IBattleCtrl
    {
        public override void OnNextEvent(GameNodeEvent lastEvent, GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction, SkipType skipType)
        {
            if (events.musicName != AudioName.None)
            {
                AudioController.Instance.Play(events.musicName);
            }
        }
    }
}
