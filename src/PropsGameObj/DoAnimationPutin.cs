/*
 * Runs a socket that stays locked until every matching item has been placed in it, then toggles a
 * set of DOTween animations. Items pair with it by sharing arg1 and sitting one arg2 step away.
 * OnPropsCreate registers required items through AddUnlockProp, and OnTakeProps records picked-up
 * ones and enables interaction. Interactive(ViewTakeProp) seats each item and drops it from both
 * lists. When no required item is left, the socket unlocks and calls Interactive(), which plays
 * the animations and dispatches the model's event; events 3 and 4 drive the same animations
 * directly.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.Battle;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//这个类是用于插入道具并播放动画的

namespace PropsGameObj
{ 
    /// <summary>
    /// Socket that takes matching items into its slots and plays its DOTween animations once every
    /// required item is in. It takes m_anim and isOpen from DoAnimaitonProp.
    /// </summary>
    public class DoAnimationPutin : DoAnimaitonProp
    {
        /// <summary>
        /// When true, the interaction prompt is turned off once the animation has been started.
        /// </summary>
        public bool once = true;
        //对应插槽
        public List<Transform> putinTrans;

        /// <summary>
        /// Holds matching items the player has picked up but not yet placed; if it empties while
        /// items are still required, interaction is switched off.
        /// </summary>
        private List<PropsModel> getUnlockProp = new List<PropsModel>();

        public override void Interactive()
        {
            // While locked, interacting hands over to the backpack: this socket becomes the
            // backpack controller's interaction target, the player's role gets the Knapsack buff,
            // and inActivity stays set until Interactive(ViewTakeProp) clears it.
            if (isLock)
            {
                inActivity = true;
                Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp = model;
                Player.player.role.AddBuff(BuffID.Knapsack, 0);
            }

            if (canInteraction && !isLock)
            {
                if (once)
                {
                    showInteractionUI = false;
                } 


                StartCoroutine(Animation(0));

                if (model != null)
                {
                    model.DispatchEvent();
                }
            }
        }



        //动画
        private IEnumerator Animation(float wait)
        {
            // isOpen flips before the delay, so it already names the target state; OnEventGet
            // relies on this by presetting the opposite value.
            isOpen = !isOpen;
            yield return new WaitForSeconds(wait);

            foreach (DOTweenAnimation m in m_anim)
            {
                if (isOpen)
                {
                    GameDebug.Log("Do Putin Animation Forward");
                    m.DOPlayForward();
                }
                else
                {
                    GameDebug.Log("Do Putin Animation Backward");
                    m.DOPlayBackwards();
                }

            }


        }



        //接受道具
        public override void Interactive(ViewTakeProp prop)
        {
            // An item of another arg1 changes nothing except that inActivity is cleared at the
            // end.
            if (prop.model.info.arg1 == model.info.arg1)
            {
                prop.Use();
                if (putinTrans.Count > 0)
                {
                    // The item goes into the first slot with no children; if every slot already
                    // holds one, the item is used but not seated.
                    for (int i = 0; i < putinTrans.Count; i++)
                    {
                        if (putinTrans[i].childCount == 0)
                        {

                            prop.transform.SetParentZero(putinTrans[i]);

                            prop.gameObject.SetActive(true);
                            prop.showInteractionUI = false;

                            break;
                        }
                    }
                }
                else
                {
                    prop.HideProp();
                }


                if (getUnlockProp.Contains(prop.model))
                    getUnlockProp.Remove(prop.model);

                if (unlockProp.Contains(prop.model))
                    unlockProp.Remove(prop.model);

                // isLock is cleared before calling Interactive() so that call takes the animation
                // branch instead of returning to the backpack.
                if (unlockProp.Count <= 0)
                {
                    isLock = false;
                    Interactive();

                    if (once)
                    {
 
                        showInteractionUI = false;
                    }

                }
                else if (getUnlockProp.Count <= 0)
                {
                    canInteraction = false;
                }

              
            }

            inActivity = false;
        }



        public override void JudgePredicate(string iD, System.Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "2")
            {
                onGetDispatchEvent(dispatchEvent);
            }
            if (iD == "3")
            {
                if (!isLock)
                {
                    onGetDispatchEvent(dispatchEvent);
                }
            }
        }


        //道具创建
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
                GameDebug.Log("拾取物品初始化:" + model.ID + ":" + propsModel.ID);
                // Only items exactly one arg2 step away pair up, and the higher number unlocks the
                // lower: with this socket at 1, an item at 2 is added here, while an item at 0
                // gets this socket added to its own view.
                if (Mathf.Abs(propsModel.info.arg2.ToInt() - model.info.arg2.ToInt()) == 1)
                {
                    if (propsModel.info.arg2.ToInt() > model.info.arg2.ToInt())
                    {
                        AddUnlockProp(propsModel);
                    }
                    else
                    {
                        propsModel.view.AddUnlockProp(model);
                    }
                }

            }
        }

        //道具拾取

        public override void OnTakeProps(PropsModel props)
        {
            if (string.IsNullOrEmpty(props.info.arg1) || string.IsNullOrEmpty(model.info.arg1))
                return;

            if (model.info.arg1 == props.info.arg1)
            {
                // Unlike OnPropsCreate, either direction counts here, so an item one step above or
                // below enables interaction.
                if (Mathf.Abs(props.info.arg2.ToInt() - model.info.arg2.ToInt()) == 1)
                {
                    getUnlockProp.Add(props);
                    canInteraction = true;
                }
            }
        }

        //门的动画开关
        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            if (eventID == "3")
            {
                // Event 3 presets false, and Animation flips it to true and plays forward; event 4
                // presets true and ends up playing backward, whatever the current state.
                isOpen = false;
                StartCoroutine(Animation(0));

            }
            if (eventID == "4")
            {
                isOpen = true;
                StartCoroutine(Animation(0));
            }
        }
    }
}
