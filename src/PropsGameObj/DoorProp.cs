/*
 * Moves a door between closed and open poses, either by tweening m_transform to closeValue or
 * openValue or by playing the DOTweenAnimation list, and plays the matching sound. A player
 * interaction toggles the door. A door with isLock set sends the player to the backpack until a
 * matching item arrives through Interactive(ViewTakeProp). Events can open, close, half-open, lock
 * or hide the door after a delay, and these coroutines run on the BattleController singleton.
 * inActivity marks a door in motion; EndActivity clears it when a tween finishes, and
 * JudgePredicate reads it together with isOpen and isLock.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.Battle;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PropsGameObj
{
    public class DoorProp : PropsView
    {
        

        /// <summary>
        /// When true, the interaction prompt is turned off after the first player toggle.
        /// </summary>
        public bool once;
        /// <summary>
        /// Set to the target state before each motion starts, so during a tween it gives the
        /// direction of travel.
        /// </summary>
        public bool isOpen;
        public PropsAudio lockAudio;
        public PropsAudio openAuido;
        public PropsAudio closeAudio;
        public PropsAudio autoOpenAudio;
        public InteractionType interactionType;
        public Transform m_transform;
        public Vector3 openValue;          //打开的值
        public Vector3 closeValue;         //关闭的值
        public AnimationCurve curve;
        /// <summary>
        /// Tween length in seconds for player toggles; event-driven moves take their length from
        /// arg2 instead.
        /// </summary>
        public float duration = 0.2f;

        //动画模式
        public List<DOTweenAnimation> m_anim;

        protected override void Start()
        {
            base.Start();

            if (interactionType == InteractionType.Animation)
            {
                for (int i = 0; i < m_anim.Count; i++)
                {
                    // Both completion and rewind end the activity, so inActivity clears whether
                    // the animations ran forward to open or backward to close. Entries whose
                    // onComplete is null get neither listener.
                    if (m_anim[i].onComplete != null)
                    {
                        m_anim[i].onComplete.AddListener(EndActivity);
                        m_anim[i].onRewind.AddListener(EndActivity);
                    }

                }
            }

            if (m_transform == null)
            {
                m_transform = transform;
            }
        }
        /// <summary>
        /// Movement and Rotation tween m_transform and Animation plays m_anim. Switch starts no
        /// motion, so it only plays sound and dispatches the model's event.
        /// </summary>
        public enum InteractionType
        {
            Movement, Rotation, Switch, Animation
        }

        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            GameDebug.Log(model.ID + "接受到" + eventID);
            // For every event here arg1 is read as a delay in seconds; for events 3, 4 and 5, arg2
            // is the tween length.
            switch (eventID)
            {
                case "3":
                    // Opening an open door or closing a closed one is ignored, so repeated events
                    // start no second motion.
                    if (!isOpen)
                    {
                        isOpen = true;
                        // auto=true makes an event-driven opening use autoOpenAudio instead of
                        // openAuido.
                        Singleton<BattleController>.Instance.StartCoroutine(DoAction(arg1.ToFloat(), arg2.ToFloat(), isOpen,true));
                    }
                    break;
                case "4":
                    if (isOpen)
                    {
                        isOpen = false;
                        Singleton<BattleController>.Instance.StartCoroutine(DoAction(arg1.ToFloat(), arg2.ToFloat(), isOpen,true));
                    }
                    break;
                case "5":
                    Singleton<BattleController>.Instance.StartCoroutine(HalfOpen(arg1.ToFloat(), arg2.ToFloat()));
                    break;
                case "6":
                    Singleton<BattleController>.Instance.StartCoroutine(Lock(arg1.ToFloat(), false));
                    break;
                case "7":
                    Singleton<BattleController>.Instance.StartCoroutine(Lock(arg1.ToFloat(), true));
                    break;
                case "8":
                    Singleton<BattleController>.Instance.StartCoroutine(EnableDoor(arg1.ToFloat(), false));
                    break;
                case "9":
                    // Runs on BattleController rather than on this door, so the coroutine does not
                    // depend on the door's GameObject being active, which showing a hidden door
                    // needs.
                    Singleton<BattleController>.Instance.StartCoroutine(EnableDoor(arg1.ToFloat(), true));
                    break;
            }
        }

        public override void Interactive()
        {
            GameDebug.Log("有东西对门进行了操作");
            // A door with locking set only plays lockAudio; this check comes before the item lock,
            // so events 6 and 7 take precedence over it.
            if (locking)
            {
                PlayAudio(lockAudio);
                return;
            }
            // Needing an item: the door becomes the backpack controller's interaction target, the
            // player's role gets the Knapsack buff, and inActivity stays set until
            // Interactive(ViewTakeProp) clears it.
            if (isLock)
            {
                inActivity = true;
                Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp = model;
                Player.player.role.AddBuff(BuffID.Knapsack, 0);
            }
            if (canInteraction && !isLock)
            {
                // Flipped before the coroutine so DoAction and JudgePredicate see the target
                // state; the motion starts with no delay and lasts duration seconds.
                isOpen = !isOpen;
                Singleton<BattleController>.Instance.StartCoroutine(DoAction(0, duration, isOpen));
                if (once)
                {
                    showInteractionUI = false;
                }
            }
        }

        public override void Interactive(ViewTakeProp prop)
        {
            if (prop.model.info.arg1 == model.info.arg1)
            {
                prop.Use();
                // Any matching item unlocks the door at once and removes the first required entry,
                // whichever item that was; Interactive() then toggles the door if canInteraction
                // is set.
                isLock = false;
                if (unlockProp.Count > 0)
                {
                    unlockProp.RemoveAt(0);
                }
                Interactive();
            }
            prop.HideProp();
            inActivity = false;
        }

        /// <summary>
        /// wait is a delay in seconds, time the tween length and open the target pose; auto picks
        /// the event sound for openings.
        /// </summary>
        IEnumerator DoAction(float wait, float time, bool open, bool auto = false)
        {
            yield return new WaitForSeconds(wait);
            if (open)
            {
                if (auto)
                {
                    PlayAudio(autoOpenAudio);
                }
                else
                {
                    PlayAudio(openAuido);
                }
            }
            else
            {
                PlayAudio(closeAudio);
            }
            GameDebug.Log(interactionType);
            switch (interactionType)
            {
                case InteractionType.Movement:
                    // A tween that is still running is killed without completing, so the new one
                    // starts from the current pose. Kill and SetId both use this object's
                    // transform id, even when m_transform is another object.
                    if (inActivity)
                    {
                        DOTween.Kill(transform.GetInstanceID(), false);
                    }

                    m_transform.DOLocalMove(open ? openValue : closeValue, time).SetEase(curve).OnComplete(EndActivity).SetId(transform.GetInstanceID());
                    break;
                case InteractionType.Rotation:
                    if (inActivity)
                    { 
                        DOTween.Kill(transform.GetInstanceID(), false);
                    }
                    GameDebug.Log("Interaction");
                    m_transform.DOLocalRotate(open ? openValue : closeValue, time).SetEase(curve).OnComplete(EndActivity).SetId(transform.GetInstanceID());
                    break;
                case InteractionType.Animation:
                    GameDebug.Log("Animation");
                    foreach (DOTweenAnimation m in m_anim)
                    {
                        if (open)
                        {
                            GameDebug.Log("Door Animation Forward");
                            m.DOPlayForward();
                        }
                        else
                        {
                            GameDebug.Log("Door Animation Backward");
                            m.DOPlayBackwards();
                        }

                    }
                    break;
                default:
                    break;
            }

            // This is set after the tween starts, so inActivity stays true until EndActivity runs
            // on completion. The Animation mode relies on the listeners added in Start. Switch
            // starts no tween, so it is not marked as moving.
            inActivity = interactionType != InteractionType.Switch;

            //s触发关联道具的东西
            if (model != null)
            {
                model.DispatchEvent();
            }

            yield return 0;
        }

        protected virtual IEnumerator HalfOpen(float wait, float time)
        {
            yield return new WaitForSeconds(wait);

            // The door now counts as open, so the next player toggle closes it.
            inActivity = true;
            isOpen = true;

            switch (interactionType)
            {
                case InteractionType.Movement:

                    // The target is 30% of the way from closeValue to openValue. For example,
                    // open (0,90,0) and close (0,0,0) give (0,27,0).
                    m_transform.DOLocalMove(closeValue + (openValue - closeValue) * 0.3f, time).SetEase(curve).OnComplete(EndActivity);
                    break;
                case InteractionType.Rotation:
                    GameDebug.Log("Door HelfOpen");
                    m_transform.DOLocalRotate(closeValue + (openValue - closeValue) * 0.3f, time).SetEase(curve).OnComplete(EndActivity);
                    break;
                default:
                    // No tween runs here, so nothing else would clear inActivity.
                    EndActivity();
                    break;
            }

            model.DispatchEvent();
            yield return 0;
        }

        IEnumerator Lock(float wait, bool state)
        {
            yield return new WaitForSeconds(wait);

            // Only locking blocks Interactive(); isLock and canInteraction are left untouched.
            locking = state;
            //只有enable==true，是锁门
            yield return 0;
        }

        IEnumerator EnableDoor(float wait, bool state)
        {
            yield return new WaitForSeconds(wait);
            gameObject.SetActive(state);
            yield return 0;
        }

        /// <summary>
        /// Callback for tween completion and rewind; HalfOpen also calls it directly when it has
        /// nothing to move.
        /// </summary>
        protected void EndActivity()
        {
            inActivity = false;
        }

        public override void JudgePredicate(string iD, System.Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {

            if (iD == "2" && inActivity)
            {
                //门正在活动
                onGetDispatchEvent(dispatchEvent);
            }
            if (iD == "3")
            {
                //门没有锁
                if (!isLock)
                {
                    onGetDispatchEvent(dispatchEvent);
                }
            }
            // Predicates 4 and 5 can tell direction because isOpen already holds the target while
            // inActivity is set: a closing door passes 4 and an opening door passes 5.
            if (iD == "4" && inActivity)
            {
                if (!isOpen)
                {
                    onGetDispatchEvent(dispatchEvent);
                }
            }
            if (iD == "5" && inActivity)
            {
                if (isOpen)
                {
                    onGetDispatchEvent(dispatchEvent);
                }
            }

        }

        public override void OnPropsCreate(PropsModel propsModel)
        {
            if (unlockProp == null)
            {
                unlockProp = new List<PropsModel>();
            }

            if (string.IsNullOrEmpty(propsModel.info.arg1))
                return;

            if (model.info.arg1 == propsModel.info.arg1)
            {
                // Only an item one arg2 step above is required: with the door at 3, an item at 4
                // is added and an item at 2 is not.
                if (Mathf.Abs(propsModel.info.arg2.ToInt() - model.info.arg2.ToInt()) == 1 && propsModel.info.arg2.ToInt() > model.info.arg2.ToInt()) 
                {
                    GameDebug.Log("门初始化:" + model.ID + ":" + propsModel.ID);
                    AddUnlockProp(propsModel);
                }
            }
        }

        public override void OnTakeProps(PropsModel props)
        {
            GameDebug.Log("Door:Take Something");
            // Here an item one step above or below in arg2 enables interaction, unlike the one-way
            // rule in OnPropsCreate.
            if (props.info.arg1 == model.info.arg1 && Mathf.Abs(props.info.arg2.ToInt() - model.info.arg2.ToInt()) == 1)
            {
                canInteraction = true;
            }
        }
    }

}
