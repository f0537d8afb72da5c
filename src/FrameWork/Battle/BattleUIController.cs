/*
 * Connects battle hooks to the UI: a successful result clears the interaction UI, buff changes are
 * forwarded to GameUI, and three buff IDs also open their own window. It also holds a single
 * scroll-drag handler.
 */
using UnityEngine;
using FrameWork.UI;
using FrameWork.Data;
using System;

namespace FrameWork.Battle
{
    public class BattleUIController : IBattleCtrl
    {

        /// <summary>
        /// Holds one handler only; RegisterScroll replaces it rather than adding to it.
        /// </summary>
        public Action<Vector3> scrollDragEvent;

        public override void OnTaskResult(bool result, GameNodeEvent node, GameTaskInfo taskInfo)
        {
            if (result)
            {
                InteractionUICtrl.Instance.RemoveAll();
            }
        }

        public override void OnAddBuff(Buff buff)
        {
            UIController.Instance.Get(WinName.GameUI).GetEntityBase<GameUI>().OnAddBuff(buff);
            // Only Knapsack, LookUp and Setting open a window; other buffs are only passed on to
            // GameUI.
            switch (buff.buffID)
            {
                case BuffID.Knapsack:
                    UIController.Instance.Get(WinName.KnapsackUI).Open();
                    break;
                case BuffID.LookUp:
                    UIController.Instance.Get(WinName.LookUpUI).Open();
                    break;
                case BuffID.Setting:
                    UIController.Instance.Get(WinName.BattleSetUI).Open();
                    break;
            }
        }

        public override void OnRemoveBuff(Buff buff)
        {
            UIController.Instance.Get(WinName.GameUI).GetEntityBase<GameUI>().OnRemoveBuff(buff);
        }

        public void RegisterScroll(Action<Vector3> action)
        {
            scrollDragEvent = action;
        }

    }
}
