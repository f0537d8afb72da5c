/*
 * Groups the four per-AI controllers that AIBase reaches through AiCtrl. It builds them all in the
 * constructor and offers bulk reset, pause and teardown. AiDeathData bundles details of a kill and
 * labels it by distance from the player.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    public class AiController
    {
        protected AIBase _owner;

        public BehaviorController BehavCtrl { get; protected set; }
        public AnimController AnimCtrl { get; protected set; }
        public MoveController MoveCtrl { get; protected set; }
        public FightingController FightingCtrl { get; protected set;}
        public bool IsAvoid { get; set; }

        public AiController(AIBase owner)
        {
            this._owner = owner;
            Init();
        }

        /// <summary>
        /// Every controller receives the same owner. The behaviour controller is created last,
        /// after the animation, move and fighting controllers exist.
        /// </summary>
        public void Init()
        {
            this.AnimCtrl = new AnimController(_owner);
            this.MoveCtrl = new MoveController(_owner);
            this.FightingCtrl = new FightingController(_owner);
            BehavCtrl = new BehaviorController(_owner);
        }

        public void Reset()
        {
            this.MoveCtrl.EnableNavMesh();
            this.BehavCtrl.ResetBT();
            this.FightingCtrl.Reset();
        }

        public void Pause()
        {
            this.MoveCtrl.PauseMove();
            this.BehavCtrl.PauseBehavior();
            this.FightingCtrl.Pause(false);
        }

        /// <summary>
        /// After this call, all four properties are null. Only the behaviour and fighting
        /// controllers get explicit cleanup; the animation and move controllers are just dropped.
        /// </summary>
        public void ClearCtrls()
        {
            this.BehavCtrl.RemoveBehavior();
            this.BehavCtrl = null;
            this.AnimCtrl = null;
            this.MoveCtrl = null;
            this.FightingCtrl.Clear();
            this.FightingCtrl = null;
            GameDebug.Log("清除AiControllerl");
        }
    }

    /// <summary>
    /// AI死亡信息类
    /// </summary>
    public class AiDeathData
    {
        public IHitObject hitPartcal { get; set; } //道具对象
        public bool killedByPlayer { get; set; }  //是否玩家杀丝
        public float killDistance { get; set; }  //杀人距离

        public AIBase AI { get; set; }

        /// <summary>
        /// Adds Remotekill only when the player is more than 35 units from the AI. For example, 40
        /// gives [Remotekill], while exactly 35 gives an empty list.
        /// </summary>
        public List<KillWay> GetKillName()
        {
            List<KillWay> killWays = new List<KillWay>();
            if (Vector3.Distance(Player.player.role.transform.position, this.AI.view.transform.position) > 35f)
            {
                killWays.Add(KillWay.Remotekill);
            }
            return killWays;
        }
    }
}
