/*
 * Connects the player's role to the battle. StartBattle loads the role and subscribes to prop
 * events, OnExit strips its buffs and unsubscribes, and the node hooks queue an entry animation
 * onto the finish sequence. The node's playerInfo, stored in info on each node change, supplies
 * the rotation limits and the rules for reacting to prop events. Input methods forward swipe data
 * to the role, with MoveRole and RotateRole gated by canBeControl.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace FrameWork.Battle
{
    //玩家相关数据的控制
    public class BattlePlayerCtrl : IBattleCtrl
    {

        /// <summary>
        /// 玩家是否能控制旋转
        /// </summary>
        public bool canBeControl
        {
            get; set;
        }

        private Vector3 m_roleRotate;

        public GameTaskPlayerInfo info
        {
            get;set;
        }
        private TweenerCore<Vector3, Vector3, VectorOptions> m_horTween;

        [SortMethod(-2)]
        public override void StartBattle(GameLevelInfo levelData)
        {
            Player.player.LoadRole(BattleController.Instance.roleTransform);
            canBeControl = true;
            GameEvent<string, PropsModel> gameEvent = EventCenter.GetEvent<GameEvent<string, PropsModel>>("Event_PropsEvent");
            // Paired with the Unregister in OnExit; OnEventGet reads info, which is set by each
            // OnNextEvent.
            gameEvent.Register(OnEventGet);
            
        }

        private RunTimeSequence m_enterSequence;
        public override void OnRestart(GameLevelInfo levelData, RunTimeSequence preAction, RunTimeSequence finishAction)
        {//此方法中能执行的指令是有限的必须是在修改节点对象之前
            // The entry is queued, not run: it starts when finishAction reaches it, and it
            // receives finishAction so it can continue the sequence. When the level's
            // enterAnimator names no known entry, the error is logged and NextAction is called so
            // the remaining finish actions still run.
            finishAction.Add(new RunTimeAction(() => {
                EnterBattle.IEnterBattle enterBattle = EnterBattle.IEnterBattle.CreateEnterBattle(levelData.enterAnimator);

                if (enterBattle == null)
                {
                    GameDebug.LogError("No Such EnterBattle type = " + enterBattle);
                    finishAction.NextAction();
                    return;
                }
                enterBattle.BeginEnter(finishAction, levelData.pos, levelData.dir);
            }));
        }


        [SortMethod(-1)]
        public override void OnNextEvent(GameNodeEvent lastEvent,GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction,SkipType skipType)
        {
            // info has to hold this node's playerInfo before RotateRole or OnEventGet run for the
            // node.
            info = events.playerInfo;
            finishAction.Add(new RunTimeAction(() => {
                EnterBattle.IEnterBattle enterBattle = EnterBattle.IEnterBattle.CreateEnterBattle(events.playerInfo.enterAnim);

                if (enterBattle == null)
                {
                    GameDebug.LogError("No Such EnterBattle type = " + enterBattle);
                    finishAction.NextAction();
                    return;
                }
                enterBattle.BeginEnter(finishAction, events.playerInfo.pos, events.playerInfo.dir);
            }));
        }

        public override void OnRestartCurrentEvent(GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction)
        {
            info = events.playerInfo;
            finishAction.Add(new RunTimeAction(() => {
                // Replaying the current node always uses ResurrectionAgain as the entry, whatever
                // the node's enterAnim says.
                new EnterBattle.ResurrectionAgain().BeginEnter(finishAction, events.playerInfo.pos, events.playerInfo.dir);
            }));
        }

        public override void OnExit(OutGameStation station)
        {
            // RemoveBuff changes the buff list (leaving Hide also ends Hiding), so a copy is walked.
            Buff[] buffs = Player.player.role.buff.ToArray();
            for(int i = 0; i < buffs.Length; i++)
            {
                Player.player.role.RemoveBuff(buffs[i].buffID);
            }
            // The role is cleared only after every buff has been removed from it.
            Player.player.role = null;
            GameEvent<string, PropsModel> gameEvent = EventCenter.GetEvent<GameEvent<string, PropsModel>>("Event_PropsEvent");
            gameEvent.Unregister(OnEventGet);
        }
        //开始移动角色，为玩家滑动角色提供数据支持
        public void StartMoveRole(Vector3 vt)
        {
            // StartMoveRole and StopMoveRole are not gated by canBeControl, unlike MoveRole and
            // RotateRole.
            Player.player.role.StartMove(vt);
        }

        //移动角色，为玩家滑动角色提供数据支持
        public void MoveRole(Vector3 vt)
        {
            if (!canBeControl)
                return;
            Player.player.role.Movement(vt);
        }

        public void StopMoveRole(Vector3 vt)
        {
            Player.player.role.StopWalk();
        }

        public void RotateRole(Vector3 vt)
        {
            if (!canBeControl)
                return;
            // Starts a 0.1 second tween of m_roleRotate toward vt, then uses the field's current
            // value scaled by Time.timeScale. The y axis becomes a negated pitch and x the yaw: a
            // field value of (2, 1, 0) gives euler (-1, 2, 0), and a time scale of 0 zeroes the
            // field. info's Ulimit and Dlimit bound the rotation.
            DOTween.To(()=>m_roleRotate, (Vector3 value) => { m_roleRotate = value; }, vt, 0.1f);
            m_roleRotate *= Time.timeScale;
            Vector3 euler = new Vector3(-m_roleRotate.y, m_roleRotate.x, m_roleRotate.z);
            Player.player.role.Rotate(euler,info.Ulimit,info.Dlimit);
        }

        private void OnEventGet(string eventID, PropsModel model)
        {
            // For each registered entry whose ID matches the event, every argument rolls its rate
            // through Tools.RandomValue. On success it passes its ID, the prop model and both
            // extra arguments to the role; several matching entries all fire.
            for (int i = 0; i < info.registerEvent.Count; i++) {
                if (info.registerEvent[i].ID == eventID) {
                    for(int j = 0; j < info.registerEvent[i].eventArgs.Count; j++) {
                        if (Tools.RandomValue(info.registerEvent[i].eventArgs[j].rate)) {
                            Player.player.role.OnEventGet(info.registerEvent[i].eventArgs[j].ID,model, info.registerEvent[i].eventArgs[j].arg1, info.registerEvent[i].eventArgs[j].arg2);
                        }
                    }
                }
            }
        }
    }
}
