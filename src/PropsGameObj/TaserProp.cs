/*
 * A stun gun that can fire only when a bullet item is in the backpack. OnPropsCreate records items
 * that share this prop's arg1 and have an arg2 other than "0" in unlockProp. Reloading asks the
 * backpack for the item matching unlockProp[0]'s view; if it finds one, it shows the bullet model
 * and sets takeBullet. Interactive picks the gun up and reloads; Use fires only while takeBullet
 * is set, and Fire consumes the bullet item, plays effects, raycasts for a hit and schedules
 * Reloading after reloadTime. OnTakeProps reloads when a matching item is taken while the gun is
 * held and empty.
 */
using System.Collections.Generic;
using FrameWork;
using FrameWork.Battle;
using UnityEngine;
namespace PropsGameObj
{
    public class TaserProp : PropsView
    {
        public GameObject bullet;//存储弹弹
        public float reloadTime=0.5f;
        public Rigidbody m_rigidbody;
        public Transform shotTrans;
        private bool pick;
        bool takeBullet;

       
        private bool canFire;
        private bool cdTime;
        public PropsAudio fireAudio;
        /// <summary>
        /// Set in Start to every layer except Player and Props, so the shot ray ignores those two
        /// layers.
        /// </summary>
        LayerMask hitMask;
       

        /// <summary>
        /// The backpack item loaded for the next shot; null after firing until Reloading finds
        /// another.
        /// </summary>
        ViewTakeProp bulletProp;

        protected override void Start()
        {
            base.Start();
  
            m_rigidbody = GetComponent<Rigidbody>();
            // The taser starts kinematic and without gravity, so it stays in place until it is
            // picked up or discarded.
            m_rigidbody.useGravity = false;
            m_rigidbody.isKinematic = true;
            // Bitwise NOT of the two layer bits; e.g. Player on layer 8 and Props on layer 9 give
            // ~(256 | 512), which sets every other layer.
            hitMask = ~((1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Props")));
        }

        public override void Interactive()
        {
            m_rigidbody.useGravity = false;
            m_rigidbody.isKinematic = true;
            pick = true;
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().AddArmProp(this);
            Player.player.role.AddBuff(BuffID.ShotWeapon);
            // Reloading on pickup loads a bullet already in the backpack and clears cdTime.
            Reloading();
            //玩家发送取得道具事件(物品名称)
            Singleton<AnalyticsManager>.Instance.PickProp(AnalyticsManager.EventType.TakeProp,this.m_name.ToString());
        }

        public override void Use()
        {
            // takeBullet stays true after a shot until Reloading finds nothing; a second Use
            // during cooldown is stopped by cdTime in Fire.
            if (takeBullet)
            {
                Fire();
            }
            else
            {
                GameDebug.Log("没有电击枪子弹");
            }
        }

        public override void Discard()
        {
            Player.player.role.RemoveBuff(BuffID.ShotWeapon);
            transform.SetParent(null);
            m_rigidbody.useGravity = true;
            m_rigidbody.isKinematic = false;
        }

        public void Fire()
        {
            if (cdTime)
            {
                GameDebug.Log("电击枪冷却中");
                return;
            }
            PlayAudio(fireAudio);
            var state = Player.player.role.animCtrl.Play(RoleAnimType.Shoot);
            state.OnComplete(() =>
            {
            });
            // Ammo is consumed at firing; bulletProp is cleared so Reloading must fetch the next
            // one.
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().UseProp(bulletProp);
            bulletProp = null;

            Singleton<BattleController>.Instance.GetCtrl<BattleEffectCtrl>().Play(EffectName.TaserShot, shotTrans.position, shotTrans.eulerAngles);
            IsHit();
            GameDebug.Log("电击枪射击");
            cdTime = true;
            // If no bullet is left when Reloading runs, takeBullet turns false and the bullet
            // model hides.
            Invoke("Reloading",reloadTime);
        }

        void IsHit()
        {
            // The ray reaches 100 units and uses hitMask.
            if(Physics.Raycast(Player.player.role.roleCamera.transform.position, Player.player.role.roleCamera.transform.forward, out RaycastHit hit, 100,hitMask))
            {
        
                GameDebug.Log("电击枪击中:"+ hit.collider.name);
                // The hit effect is placed 0.1 units off the surface along its normal, so it does
                // not sit inside the hit surface.
                var effect = Singleton<BattleController>.Instance.GetCtrl<BattleEffectCtrl>().Play(EffectName.TaserHit, hit.point + hit.normal * 0.1f, hit.normal).effect;
                // hit.point - hit.normal lies one unit behind the surface, so LookAt points the
                // effect's forward into it.
                effect.transform.LookAt(hit.point - hit.normal );
                // A hit anywhere under an AITransform is reported to that AI's parent through
                // OnHit with this taser.
                if (hit.transform.GetComponentInParent<AITransform>())
                {
                    GameDebug.Log("电击枪击中:" + "AI");

                    hit.transform.GetComponentInParent<AITransform>().parent.OnHit(this);
                }
            }
        }

        void Reloading()
        {
            
            // Expects unlockProp to hold at least one entry from OnPropsCreate; an empty list
            // throws here.
            bulletProp = Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().GetProp(unlockProp[0].view);
            if(bulletProp!=null){
                bullet.SetActive(true);
                takeBullet=true;
            }
            else{
                bullet.SetActive(false);
                takeBullet=false;
            }
            
            cdTime = false;
        }

        /// <summary>
        /// Reloads only when empty, so taking more bullets while loaded neither swaps bulletProp
        /// nor resets cdTime.
        /// </summary>
        void GetBullet()
        {
            if (!takeBullet)
            {
                Reloading();
            }
        }

        #region 模型消息
        public override void OnPropsCreate(PropsModel propsModel)
        {
            if (unlockProp == null)
            {
                unlockProp = new List<PropsModel>();
            }
            if (string.IsNullOrEmpty(propsModel.info.arg1))
            {
                return;
            }
            if (propsModel.info.arg2 != "0" && model.info.arg1 == propsModel.info.arg1)
            {
                AddUnlockProp(propsModel);
            }
        }

        public override void OnTakeProps(PropsModel props)
        {
            // Bullets taken before pickup are ignored here; the Reloading in Interactive loads
            // them instead.
            if (pick)
            {
                if (props.info.arg1 == model.info.arg1)
                {
                    GameDebug.Log("Taser Get Bullet");
                    GetBullet();
                }
            } 
        }

        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            // Events 8 and 9 hide and show the taser's game object.
            if (eventID == "8")
            {
                gameObject.SetActive(false);
            }
            if (eventID == "9")
            {
                gameObject.SetActive(true);
            }
        }
        #endregion
    }

}
