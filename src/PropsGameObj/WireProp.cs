/*
 * A wire that is cut by using props on it while it is locked. OnPropsCreate gathers every prop
 * sharing this wire's arg1 with an arg2 other than "0" as a required unlock prop.
 * Interactive(prop) removes each used prop, and when none are left it unlocks and hides the wire.
 * A non-green wire also plays an alarm, posts a short sound to AIPerception and stops the alarm
 * after 10 seconds. The conditions "2", "12" and "13" pass only after the wire is unlocked.
 */
using System;
using AI.Perception;
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    public class WireProp : PropsView
    {
        public enum WireColor
        {
            Red,
            Yellow,
            Green,
            Other
        }

        public WireColor wireColor = WireColor.Other;

        public PropsAudio alarmAudio;

        public FrameWork.AudioSource au;

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Does anything only while locked; once cut, interacting has no effect.
        /// </summary>
        public override void Interactive()
        {
            if (isLock)
            {
                inActivity = true;
                Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp = model;
                Player.player.role.AddBuff(BuffID.Knapsack, 0f);
            }
        }

        public override void Interactive(ViewTakeProp prop)
        {
            // The wire only unlocks once every prop in unlockProp has been used on it. A matching
            // prop that is not in the list still fires DispatchEvent.
            if (prop.model.info.arg1 == model.info.arg1)
            {
                // A matching prop not in the list leaves the count unchanged.
                if (unlockProp.Contains(prop.model))
                {
                    unlockProp.Remove(prop.model);
                }
                // With an empty list from the start, the first matching prop unlocks the wire at
                // once.
                if (unlockProp.Count <= 0)
                {
                    isLock = false;
                    showInteractionUI = false;
                    // The alarm is skipped for green wires and while the alarm source is already
                    // playing.
                    if (wireColor != WireColor.Green && !au.audioSource.isPlaying)
                    {
                        Singleton<AudioController>.Instance.Play(alarmAudio.name, au, true);
                        // Posted at the wire's position with radius -1 and a lifetime of 0.1
                        // seconds, so it leaves the pool after 0.1 seconds.
                        Singleton<AIPerception>.Instance.AddSoundInPool(new SceneSoundInfo(base.transform.position, -1f, 0.1f));
                        // The coroutine runs on BattleController because this object is
                        // deactivated next, which would stop a coroutine running here.
                        Singleton<BattleController>.Instance.StartCoroutine(WaitCloseAudio());
                    }
                    base.gameObject.SetActive(false);
                    prop.HideProp();
                }
                model.DispatchEvent();
            }
            inActivity = false;
        }

        /// <summary>
        /// "2" passes for any cut wire, "12" only for non-green ones and "13" only for green ones.
        /// </summary>
        public override void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "2" && !isLock)
            {
                GameDebug.Log("条件2:剪断了线");
                onGetDispatchEvent(dispatchEvent);
            }
            if (iD == "12" && !isLock && wireColor != WireColor.Green)
            {
                GameDebug.Log("条件12:剪断了红色或黄色的线");
                onGetDispatchEvent(dispatchEvent);
            }
            if (iD == "13" && !isLock && wireColor == WireColor.Green)
            {
                GameDebug.Log("条件12:剪断了绿色的线");
                onGetDispatchEvent(dispatchEvent);
            }
        }

        /// <summary>
        /// Only arg1 is compared here, unlike ViewTakeProp, which also needs arg2 to be one away.
        /// </summary>
        public override void OnTakeProps(PropsModel props)
        {
            GameDebug.Log("WireProp:Take Something");
            if (props.info.arg1 == model.info.arg1)
            {
                canInteraction = true;
            }
        }

        public override void OnPropsCreate(PropsModel propsModel)
        {
            // Creates the list when it is null so the first matching prop can be added.
            if (unlockProp == null)
            {
                unlockProp = new System.Collections.Generic.List<PropsModel>();
            }
            // For a wire with arg1 "A", created props "A"/"1" and "A"/"2" are both required, while
            // "A"/"0" and props with an empty arg1 are skipped.
            if (!string.IsNullOrEmpty(propsModel.info.arg1) && propsModel.info.arg2 != "0" && model.info.arg1 == propsModel.info.arg1)
            {
                AddUnlockProp(propsModel);
            }
        }

        /// <summary>
        /// Stops the alarm on au after a fixed 10 seconds, even though it was started from the wire
        /// that is now inactive.
        /// </summary>
        private System.Collections.IEnumerator WaitCloseAudio()
        {
            yield return new WaitForSeconds(10);
            Singleton<AudioController>.Instance.Stop(au);
        }
    }
}
