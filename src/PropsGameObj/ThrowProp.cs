/*
 * A throwable item. Start makes the body kinematic with no gravity; Interactive marks it picked,
 * registers it as a weapon and gives the role the ThrowWeapon buff. Use releases it at 10 units/s
 * along the camera's forward, and Discard drops it at 2 units/s and clears isPick. While isPick is
 * still set, a collision with anything not tagged Player or Props plays a positional hit sound,
 * adds a sound to the AI perception pool, plays the effect, reports a hit to any AI struck, and
 * unloads or destroys the prop.
 */
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Rigidbody))]
    public class ThrowProp : PropsView
    {
        [Tooltip("可空缺使用挂载物体刚体")]
        public Rigidbody m_rigidbody;

        public EffectName effectName;
        private bool isPick;
        public PropsAudio hitAudio;
        public PropsAudio dropAudio = new PropsAudio();

        protected override void Start()
        {
            base.Start();
            // Replaces any inspector-assigned Rigidbody with the one required on this object.
            m_rigidbody = GetComponent<Rigidbody>();
            m_rigidbody.useGravity = false;
            m_rigidbody.isKinematic = true;

        }

        public override void Pick()
        {
        }

        public override void Interactive()
        {
            GameDebug.Log("Get Throw Prop");
            m_rigidbody.useGravity = false;
            m_rigidbody.isKinematic = true;
            showInteractionUI = false;
            isPick = true;
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().AddArmProp(this);
            Player.player.role.AddBuff(BuffID.ThrowWeapon);
        }

        public override void Discard()
        {
            isPick = false;
            Player.player.role.RemoveBuff(BuffID.ThrowWeapon);
            transform.SetParent(null);
            m_rigidbody.useGravity = true;
            m_rigidbody.isKinematic = false;
            showInteractionUI = true;
            // With isPick false, the dropped prop's collisions do nothing, and it leaves at 2
            // units/s against the 10 units/s of a throw.
            m_rigidbody.velocity = Player.player.role.roleCamera.transform.forward * 2;
            GameDebug.Log("Discard Throw Porp");
        }

        public override void Use()
        {
            // isPick stays true through Use, which arms the collision handling for the throw.
            inActivity = true;
            Player.player.role.RemoveBuff(BuffID.ThrowWeapon);
            transform.SetParent(null);
            m_rigidbody.useGravity = true;
            m_rigidbody.isKinematic = false;
            m_rigidbody.velocity = Player.player.role.roleCamera.transform.forward * 10;
            GameDebug.Log("Thow Porp Drop");
        }

        public void OnCollisionEnter(Collision collision)
        {
            // Tags are compared as strings; contacts tagged Player or Props are ignored.
            if(isPick && collision.collider.tag != "Player" && collision.collider.tag != "Props")
            {
                if (collision.transform.GetComponentInParent<AITransform>())
                {
                    GameDebug.Log("投掷物击中:AI");
                    collision.transform.GetComponentInParent<AITransform>().parent.OnHit(this);
                }
                inActivity = false;
                if (isPick)
                {
                    FrameWork.AudioSource audioSource = Singleton<AudioController>.Instance.PlayOneShot(hitAudio.name, collision.transform.position);
                    // A full 3D blend with a 10-unit max distance makes the hit sound positional.
                    audioSource.audioSource.spatialBlend = 1;
                    audioSource.audioSource.maxDistance = 10;                
                    // The AI perception pool hears the impact at the prop's position, with
                    // hitAudio's soundRadius and soundLenth.
                    Singleton<AI.Perception.AIPerception>.Instance.AddSoundInPool(new AI.Perception.SceneSoundInfo(transform.position, hitAudio.soundRadius, hitAudio.soundLenth));
                    Singleton<BattleController>.Instance.GetCtrl<BattleEffectCtrl>().Play(effectName, transform.position, transform.eulerAngles);
                    // With a model, the view is unloaded through the model with playerTake set; a
                    // bare scene object is destroyed instead.
                    if (model != null)
                    {
                        model.playerTake = true;
                        model.UnloadView();
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }else
                {
                    PlayAudio(dropAudio);
                }
            }            
        }
    }
}
