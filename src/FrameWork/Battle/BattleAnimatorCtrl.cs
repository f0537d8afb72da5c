/*
 * Plays animation nodes as part of each event's finish actions. For an Animator node it loads a
 * prefab named by the node's key, instantiates and plays it, and on completion either finishes at
 * once or waits for Continue. Finishing turns the role camera back on, records the key in
 * finishAnimator, raises the finish event, advances the finish sequence, destroys the object and
 * asks BattleController for the next event. Any other node type advances the finish sequence at
 * once. Restart clears the recorded keys.
 */
using UnityEngine;

namespace FrameWork.Battle
{
    public class BattleAnimatorCtrl : IBattleCtrl
    {
        public AnimatorObject currentAnimator;
        /// <summary>
        /// Shared with the WaitNext coroutine. It is set back to true just before each wait starts,
        /// so a Continue call made before the animation completes is lost.
        /// </summary>
        bool Wait = true;
        public override void OnRestart(GameLevelInfo levelData, RunTimeSequence preAction, RunTimeSequence finishAction)
        {
            AnimatorObject.finishAnimator.Clear();
        }

        [SortMethod(-2)]
        public override void OnNextEvent(GameNodeEvent lastEvent, GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction, SkipType skipType)
        {
            finishAction.Add(new RunTimeAction(() =>
            {
                if (events.nodeType == NodeType.Animator)
                {
                    EventCenter.Dispatch("Event_NodeAnimator", events.animatorKey);
                    var asset = Resources.Load<AnimatorObject>(string.Format("AnimatorPrefab/{0}", events.animatorKey));
                    // The true argument keeps the prefab's world position when it is parented
                    // under the animator transform.
                    var timeline = UnityEngine.Object.Instantiate<AnimatorObject>(asset, Singleton<BattleController>.Instance.animatorTransform, true);
                    timeline.key = events.animatorKey;
                    // The completion handlers read the key and object to destroy from this field,
                    // not from the local timeline.
                    currentAnimator = timeline;

                    GameDebug.Log(events.ID + ":AnimationNodePlay");
                    GameDebug.Log(timeline.name + "-------------");
                    // The callback is registered before Play so that completion is always handled.
                    timeline.OnComplete(() =>
                    {
                        Singleton<AnalyticsManager>.Instance.AnimationComplete(AnalyticsManager.EventType.Animation, events.animatorKey);
                        if (timeline.autoKill)
                        {
                            if (Player.player.role != null)
                            {
                                Player.player.role.roleCamera.gameObject.SetActive(true);
                            }
                            AnimatorObject.finishAnimator.Add(currentAnimator.key);
                            EventCenter.Dispatch("Event_NodeAnimatorFinish", events.animatorKey);
                            // The sequence advances before the object is destroyed and before the
                            // controller moves to the next event.
                            finishAction.NextAction();
                            UnityEngine.Object.Destroy(currentAnimator.gameObject);
                            Singleton<BattleController>.Instance.NextEvent();
                        }
                        else
                        {
                            Wait = true;
                            Singleton<BattleController>.Instance.StartCoroutine(WaitNext(timeline, finishAction, events));
                        }
                    });
                    timeline.Play();
                    Singleton<AnalyticsManager>.Instance.PlayAnimation(AnalyticsManager.EventType.Animation, timeline.name);

                    // Only a description of exactly "GameOver" ends the game. It closes the game
                    // UI, returns to the main screen, shows the UI camera and hides the player
                    // role. Every other animation hides the UI camera while it plays.
                    if (events.description == "GameOver")
                    {
                        Singleton<AnalyticsManager>.Instance.GameEnd();
                        Singleton<FrameWork.UI.UIController>.Instance.Get(WinName.GameUI).Close(UI.TweenerType.None);
                        Singleton<FrameWork.UI.UIController>.Instance.Get(WinName.GameUI).GetEntityBase<GameUI>().BackToMain();
                        Singleton<FrameWork.UI.UIController>.Instance.component.UICamera.gameObject.SetActive(true);
                        Player.player.role.gameObject.SetActive(false);
                    }
                    else
                    {
                        Singleton<FrameWork.UI.UIController>.Instance.component.UICamera.gameObject.SetActive(false);
                    }
                }
                else
                {
                    finishAction.NextAction();
                }

            }));
        }

        /// <summary>
        /// Checks the flag once per frame until Continue clears it, then runs the same finishing
        /// steps as the auto-kill path.
        /// </summary>
        System.Collections.IEnumerator WaitNext(AnimatorObject timeline, RunTimeSequence finishAction, GameNodeEvent events)
        {
            while (Wait)
            {
                yield return 0;
            }
            if (Player.player.role != null)
            {
                Player.player.role.roleCamera.gameObject.SetActive(true);
            }
            AnimatorObject.finishAnimator.Add(currentAnimator.key);
            EventCenter.Dispatch("Event_NodeAnimatorFinish", events.animatorKey);
            finishAction.NextAction();
            UnityEngine.Object.Destroy(currentAnimator.gameObject);
            Singleton<BattleController>.Instance.NextEvent();
        }

        public void Continue()
        {
            Wait = false;
        }
    }
}
