/*
 * A pickable pistol. Interactive freezes its physics, registers it as a weapon in the backpack and
 * gives the role the ShotWeapon buff; Discard reverses this and lets it fall. Use fires while
 * bulletCount is above zero. Fire plays the shoot animation and the muzzle effect, raycasts from
 * the role camera, starts a cooldown and schedules Reloading after reloadTime, which spends the
 * bullet and ends the cooldown.
 */
using FrameWork;
using FrameWork.Battle;
using UnityEngine;
namespace PropsGameObj
{
    public class M1911 : PropsView
    {
        public int bulletCount;
        public Transform m_trans;
        public Vector3 emptyPos;
        public float reloadTime=0.5f;
        public Rigidbody m_rigidbody;
        public Transform shotTrans;

        private bool canFire;
        /// <summary>
        /// True from a shot until Reloading runs reloadTime seconds later; Fire returns early in
        /// the meantime.
        /// </summary>
        private bool cdTime;

        protected override void Start()
        {
            base.Start();
      
            m_rigidbody = GetComponent<Rigidbody>();
            m_rigidbody.useGravity = true;
        }

        public override void Interactive()
        {
            m_rigidbody.useGravity = false;
            m_rigidbody.isKinematic = true;
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().AddArmProp(this);
            Player.player.role.AddBuff(BuffID.ShotWeapon);
        }

        void Reloading()
        {
            // The bullet is only subtracted here, after the delay, so Use still sees the old count
            // during cooldown and Fire's cooldown check blocks the extra shot.
            bulletCount--;
            if (bulletCount <= 0)
            {
                m_trans.localPosition = emptyPos;
            }
            cdTime = false;
        }

        public override void Use()
        {
            if (bulletCount > 0)
            {
                Fire();
            }
            else
            {
                GameDebug.Log("M1911没有子弹");
            }
        }

        public override void Discard()
        {
            Player.player.role.RemoveBuff(BuffID.ShotWeapon);
            transform.SetParent(null);
            m_rigidbody.useGravity = true;
            m_rigidbody.isKinematic = false;
        }

        
        void Fire()
        {
            if (cdTime)
            {
                GameDebug.Log("M1911冷却中");
                return;
            }
            else
            {
                GameDebug.Log("M1911射击");
            }
            var state = Player.player.role.animCtrl.Play(RoleAnimType.Shoot);
            state.OnComplete(() =>
            {
                
            });
            Singleton<BattleController>.Instance.GetCtrl<BattleEffectCtrl>().Play(EffectName.GunShot, shotTrans.position, shotTrans.eulerAngles);
            IsHit();
            cdTime = true;
            // Compares bulletCount - 1 because the decrement comes later in Reloading; with 1
            // bullet left, m_trans moves to emptyPos right at the shot.
            if (bulletCount-1 <= 0)
            {
                m_trans.localPosition = emptyPos;
            }
            Invoke("Reloading",reloadTime);
        }

        void IsHit()
        {
            // The ray has no range limit and no layer mask, so the first collider along the
            // camera's forward counts.
            if (Physics.Raycast(Player.player.role.roleCamera.transform.position, Player.player.role.roleCamera.transform.forward, out RaycastHit hit))
            {
                Debug.Log("M1911击中");
                Singleton<BattleController>.Instance.GetCtrl<BattleEffectCtrl>().Play(EffectName.GunHit, hit.point, hit.normal);
                // A hit anywhere under an AITransform is reported to that AI's parent through
                // OnHit with this weapon.
                if (hit.transform.GetComponentInParent<AITransform>())
                {
                    GameDebug.Log("M1911:AI");
                    hit.transform.GetComponentInParent<AITransform>().parent.OnHit(this);
                }

            }
        }
    }
}
