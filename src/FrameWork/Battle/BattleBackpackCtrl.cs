/*
 * Holds the inventory for the current battle as a list of slots. Each slot has a copy count and
 * the uses left on its current copy. It also holds references to the held item, the hide point and
 * the item being touched. Stackable items merge into an existing slot by m_name, and other items
 * always get a new slot. UseProp spends uses by model ID, while RemoveProp drops whole copies.
 * Restart clears only the slot list, and exit also clears the held, hide and interaction
 * references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.Battle
{
    /// <summary>
    /// 当前战斗的背包
    /// </summary>
    public class BattleBackpackCtrl : IBattleCtrl
    {
        /// <summary>
        /// 当前的隐藏道具
        /// </summary>
        public PropsView showProp;
        /// <summary>
        /// 当前玩家手上的道具
        /// </summary>
        public PropsView armProp;

        /// <summary>
        /// 当前进入的隐藏点
        /// </summary>
        public PropsGameObj.HideProp hideProp;

        public PropsView lightProp;

        /// <summary>
        /// 当前碰到的道具
        /// </summary>
        public PropsModel interactionProp;
        /// <summary>
        /// 当前道具链表
        /// </summary>
        public List<PackProp> propsViews = new List<PackProp>();

        /// <summary>
        /// One inventory slot. count is the number of copies, and useCount is the uses left on the
        /// copy in use.
        /// </summary>
        public class PackProp
        {
            public PropsGameObj.ViewTakeProp propsView;

            public int useCount;
            public int count;
        }
        #region OverBattleCtrl


        public override void OnAddBuff(Buff buff)
        {
            switch (buff.buffID)
            {
                case BuffID.Walk:
                    break;
                case BuffID.Crouch:
                    break;
                case BuffID.OnLadder:
                    break;
                case BuffID.ThrowWeapon:
                    break;
                case BuffID.ShotWeapon:
                    break;
                case BuffID.Hiding:
                    break;
                case BuffID.Hide:
                    break;
                case BuffID.Film:
                    break;
                default:
                    break;
            }
        }

        public override void OnExit(OutGameStation station)
        {
            propsViews.Clear();
            showProp = null;
            armProp = null;
            hideProp = null;
            interactionProp = null;
        }


        public override void OnNextEvent(GameNodeEvent lastEvent, GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction, SkipType skipType)
        {

        }

        /// <summary>
        /// Held, hidden and interaction references survive a restart; only the slot list is
        /// emptied.
        /// </summary>
        public override void OnRestart(GameLevelInfo levelData, RunTimeSequence preAction, RunTimeSequence finishAction)
        {
            propsViews.Clear();
        }

        public override void StartBattle(GameLevelInfo levelData)
        {

        }
        #endregion

        #region 背包执行
        /// <summary>
        /// A multiply item raises the count of the first slot with the same m_name. For example,
        /// picking up a second copy turns count 1 into 2. A non-multiply item always gets its own
        /// slot, even when a slot of that name exists.
        /// </summary>
        public void AddProp(PropsGameObj.ViewTakeProp prop)
        {
            bool find = false;
            if (prop.isMultiply)
            {
                for (int i = 0; i < propsViews.Count; i++)
                {
                    if (propsViews[i].propsView.m_name == prop.m_name)
                    {
                        propsViews[i].count += 1;
                        find = true;
                        break;
                    }
                }
                if (!find)//不存在相同道具
                {
                    AddNew(prop);
                }
            }
            else
            {
                AddNew(prop);
            }
        }
        /// <summary>
        /// Only raises the count of an existing slot, without checking isMultiply. When no slot
        /// matches, nothing is added.
        /// </summary>
        public void AddProp(int propID)
        {
            for (int i = 0; i < propsViews.Count; i++)
            {
                if (propsViews[i].propsView.m_name == propID)
                {
                    propsViews[i].count += 1;
                    return;
                }
            }
        }
        /// <summary>
        /// The slot copies the item's useCount, so spending uses later changes the slot and leaves
        /// the item's own value alone.
        /// </summary>
        public void AddNew(PropsGameObj.ViewTakeProp prop)
        {
            BattleBackpackCtrl.PackProp item = new BattleBackpackCtrl.PackProp();
            item.propsView = prop;
            item.useCount = prop.useCount;
            item.count = 1;
            propsViews.Add(item);
        }
        /// <summary>
        /// Returns the first slot's item whose m_name matches, or null when none does.
        /// </summary>
        public PropsGameObj.ViewTakeProp GetProp(PropsView p)
        {
            PropsGameObj.ViewTakeProp prop = null;
            for (int i = 0; i < propsViews.Count; i++)
            {
                if (propsViews[i].propsView.m_name == p.m_name)
                {
                    prop = propsViews[i].propsView;
                    break;
                }
            }
            return prop;
        }
        public PropsGameObj.ViewTakeProp GetProp(int pID)
        {
            PropsGameObj.ViewTakeProp prop = null;
            for (int i = 0; i < propsViews.Count; i++)
            {
                if (propsViews[i].propsView.m_name == pID)
                {
                    prop = propsViews[i].propsView;
                    break;
                }
            }
            return prop;
        }

        /// <summary>
        /// Matches by model.ID. Spends one use. Once uses run out, a copy is removed instead and
        /// the next copy gets the item's useCount, and the last copy removes the slot. Example:
        /// useCount 3 and count 2 give uses 3 -&gt; 2 -&gt; 1, then count 2 -&gt; 1 with uses 3,
        /// then 3 -&gt; 2 -&gt; 1, then the slot goes.
        /// </summary>
        public void UseProp(PropsGameObj.ViewTakeProp prop)
        {
            for (int i = 0; i < propsViews.Count; i++)
            {
                // Unlike the m_name lookups, this matches on model ID. Only the first matching
                // slot changes, and an item with no match leaves the list untouched.
                if (propsViews[i].propsView.model.ID == prop.model.ID)
                {
                    // A slot with one use left counts as spent, so a useCount of 1 consumes a copy
                    // on the first use.
                    if (propsViews[i].useCount - 1 <= 0)
                    {
                        if (propsViews[i].count - 1 <= 0)
                        {
                            propsViews.RemoveAt(i);
                        }
                        else
                        {
                            propsViews[i].count -= 1;
                            propsViews[i].useCount = propsViews[i].propsView.useCount;
                        }
                    }
                    else
                    {
                        propsViews[i].useCount -= 1;
                    }
                    break;
                }

            }
        }

        /// <summary>
        /// Matches the stored item with ==, not by name or ID. It removes one copy whatever uses
        /// remain on it, and removes the slot when the count reaches zero.
        /// </summary>
        public void RemoveProp(PropsGameObj.ViewTakeProp prop)
        {
            for (int i = 0; i < propsViews.Count; i++)
            {
                if (propsViews[i].propsView == prop)
                {
                    propsViews[i].count -= 1;
                    if (propsViews[i].count <= 0)
                    {
                        propsViews.Remove(propsViews[i]);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Any previously held item is discarded first. The new one is attached to the player
        /// role's weapon point with zero local offset and rotation, so Player.player.role must be
        /// set.
        /// </summary>
        public void AddArmProp(PropsView prop)
        {
            if (armProp != null)
            {
                armProp.Discard();
            }
            prop.transform.SetParent(Player.player.role.weaponPoint);
            prop.transform.localPosition = Vector3.zero;
            prop.transform.localEulerAngles = Vector3.zero;
            armProp = prop;
        }

        public void DiscardArmProp()
        {
            if (armProp != null)
            {
                armProp.Discard();
                armProp = null;
            }
        }

        /// <summary>
        /// A throw item is no longer held once used, so its reference is dropped; other items stay
        /// in hand.
        /// </summary>
        public void UseArmProp()
        {
            if (armProp != null)
            {
                armProp.Use();
                if (armProp is PropsGameObj.ThrowProp)
                {
                    armProp = null;
                }
            }
        }

        /// <summary>
        /// Calls Interactive on the current hide point and then forgets it; does nothing when there
        /// is none.
        /// </summary>
        public void OutHidePoint()
        {
            if (hideProp != null)
            {
                hideProp.Interactive();
                hideProp = null;
            }
        }
        #endregion
    }
}
