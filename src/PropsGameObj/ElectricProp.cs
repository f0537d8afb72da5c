/*
 * Runs a powered socket that stays locked until every required item with its arg1 has been placed
 * in one of its slots. Interacting while locked only hands over to the backpack. Each matching
 * item then goes into the first empty slot, leaves the required and picked-up lists, and
 * dispatches the model's event. When the last required item is in, the socket unlocks and hides
 * its prompt. If hideProp is set, it also deactivates all slots together with their items.
 */
using FrameWork;
using FrameWork.Battle;
using System.Collections.Generic;
using UnityEngine;
//通电道具
namespace PropsGameObj
{
    public class ElectricProp : PropsView
    {
        public Transform[] trans;   //对应插槽
        /// <summary>
        /// When true, all slot objects are deactivated once the socket unlocks, which also hides
        /// the items seated in them.
        /// </summary>
        public bool hideProp;
        //锁的道具
        private List<PropsModel> getUnlockProp = new List<PropsModel>();
        protected override void Start()
        {
            base.Start();
        }



        //道具操作
        public override void Interactive()
        {
            if (isLock)
            {
                inActivity = true;
                Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp = model;
                Player.player.role.AddBuff(BuffID.Knapsack, 0);
            }
        }



        //接受道具
        public override void Interactive(ViewTakeProp prop)
        {
            if (prop.model.info.arg1 == model.info.arg1)
            {
                // If every slot already has a child, the item is not moved.
                for (int i = 0; i < trans.Length; i++)
                {
                    if (trans[i].childCount == 0)
                    {
                        GameDebug.Log("Add To Child");
                        prop.transform.SetParentZero(trans[i]);

                        prop.gameObject.SetActive(true);
                        prop.showInteractionUI = false;

                        break;
                    }
                }

                if (getUnlockProp.Contains(prop.model))
                    getUnlockProp.Remove(prop.model);

                if (unlockProp.Contains(prop.model))
                    unlockProp.Remove(prop.model);

                if (unlockProp.Count <= 0)
                {
                    isLock = false;
                    showInteractionUI = false;

                    if (hideProp)
                    {
                        for (int i=0;i<trans.Length;i++)
                        {
                            trans[i].gameObject.SetActive(false);
                        }
                    }
                }
                else if (getUnlockProp.Count <= 0)
                {
                    canInteraction = false;
                }

                // Dispatched for each matching item, not only for the last one.
                model.DispatchEvent();
            }

            inActivity = false;
        }



        public override void JudgePredicate(string iD, System.Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            // Predicate 3 passes once the socket is unlocked; predicate 2 always passes.
            if (iD == "3")
            {
                if (!isLock)
                {
                    onGetDispatchEvent(dispatchEvent);
                }
            }
            if (iD == "2")
            {
                onGetDispatchEvent(dispatchEvent);
            }

        }





        public override void OnTakeProps(PropsModel props)
        {
            GameDebug.Log("ElectricProp01:Take Something");
            // Picking up needs a one-step arg2 difference, unlike creation, so a required item
            // further away does not enable interaction when taken.
            if (props.info.arg1 == model.info.arg1 && Mathf.Abs(props.info.arg2.ToInt() - model.info.arg2.ToInt()) == 1)
            {
                getUnlockProp.Add(props);
                canInteraction = true;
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

            // Every same-arg1 item whose arg2 is not "0" is required, whatever the step: with
            // items at 0, 1, 2 and 5, the last three are added.
            if (propsModel.info.arg2 != "0")
                if (model.info.arg1 == propsModel.info.arg1)
                {
                    AddUnlockProp(propsModel);
                }
        }
    }
}
