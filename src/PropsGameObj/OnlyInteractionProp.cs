/*
 * A fixed prop that is either locked, waiting for a matching item, or used directly. While isLock
 * holds, Interactive marks it active, makes it the backpack's interactionProp and gives the
 * Knapsack buff; once it is unlocked and canInteraction is set, it dispatches its model event.
 * Interactive with an item compares arg1 keys, uses the item, unlocks the prop and can seat the
 * item in the first empty putinTrans slot. OnPropsCreate records items that share arg1 and have an
 * arg2 other than "0", and OnTakeProps enables interaction when a taken item's arg2 differs from
 * this one's by one.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    /// <summary>
    /// 仅仅可交互的物体
    /// </summary>
    public class OnlyInteractionProp : PropsView
    {
        public bool putin;
        public List<Transform> putinTrans;
        protected override void Start()
        {
            base.Start();        
        }

        public override void Interactive()
        {
            if (isLock)
            {
                inActivity = true;
                Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp = model;
                Player.player.role.AddBuff(BuffID.Knapsack);
            }

            // After an unlock, isLock is already false, so this branch runs in that same call,
            // provided OnTakeProps has set canInteraction.
            if (canInteraction && !isLock)
            {
                showInteractionUI = false;
                model.DispatchEvent();
            }
        }

        public override void Interactive(ViewTakeProp prop)
        {            
            // Keys are the arg1 strings; a mismatch goes straight to hiding the item.
            if(prop.model.info.arg1 == model.info.arg1)
            {
                prop.Use();
                isLock = false;
                if (unlockProp.Count > 0)
                {
                    // Drops the first pending entry, whichever item it was.
                    unlockProp.RemoveAt(0);
                }
                Interactive();
                showInteractionUI = false;
                if (putin)
                {
                    for (int i = 0; i < putinTrans.Count; i++)
                    {
                        // Places the item under the first empty slot, where it stays.
                        if (putinTrans[i].childCount == 0)
                        {
                            Util.SetParentZero(prop.transform,putinTrans[i]);
                            prop.showInteractionUI = false;
                            return;
                        }
                    }
                }
            }
            // Reached on a key mismatch, when putin is off, or when every slot is filled; the item
            // is then hidden.
            prop.HideProp();
        }

        public override void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "2")
            {
                onGetDispatchEvent(dispatchEvent);
            }
        }

        public override void OnPropsCreate(PropsModel propsModel)
        {
            if(unlockProp == null)
            {
                unlockProp = new List<PropsModel>();
            }
            if (string.IsNullOrEmpty(propsModel.info.arg1))
            {
                return;
            }
            // Only props that share arg1 and have an arg2 other than "0" are recorded.
            if (propsModel.info.arg2 != "0" && model.info.arg1 == propsModel.info.arg1)
            {
                AddUnlockProp(propsModel);
            }
        }
         
        public override void OnTakeProps(PropsModel props)
        {
            // arg2 values parsed as ints must differ by exactly 1; e.g. a prop at 2 accepts items
            // at 1 or 3.
            if(props.info.arg1 == model.info.arg1
                && Mathf.Abs(Util.ToInt(props.info.arg2)- Util.ToInt(model.info.arg2))==1)
            {
                canInteraction = true;
            }
        }
    }
}
