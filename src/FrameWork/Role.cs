/*
 * Drives the first-person player. Init caches components and subscribes to AI state changes; after
 * that, Movement (scaled by Time.deltaTime, so per frame), Rotate, StartMove and StopWalk walk the
 * role, climb ladders flagged by trigger contact, and emit footstep sounds that AI perception can
 * hear. AddBuff and RemoveBuff notify listeners and BattleController, and toggle the light and
 * weapon for the Hide state. Die picks a death coroutine that plays an attack timeline; WaitAlive
 * then may show an ad, costs one hp and advances the battle. Reset restores the body and ghosts
 * parked during death, and OnDestroy undoes Init's subscription and strips the buffs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using AI.Perception;
using FrameWork.Data;
using FrameWork.UI;
using FrameWork.Battle;
using PropsGameObj;
using SDK;
using UnityEngine;
using UnityEngine.AI;

namespace FrameWork
{
    /// <summary>
    /// Most public members assume Init has run, since characterController, audioSource and animCtrl
    /// are only assigned there.
    /// </summary>
    public class Role : MonoBehaviour, IBiology
    {
        /// <summary>
        /// Objects that both Reset overloads switch on together or off together to show or hide the
        /// player model.
        /// </summary>
        public GameObject[] body;
        public RoleAnimCtrl animCtrl;
        public Camera roleCamera;
        public Transform cameraRoot;
        /// <summary>
        /// Current movement speed read by Movement; Init copies moveSpeed into it, and event "17"
        /// can replace it after a delay.
        /// </summary>
        [SerializeField]
        private float speed;
        public AudioClip[] walkAudio;
        public AudioClip[] climbAudio;
        /// <summary>
        /// Next clip index, shared by walk and climb sounds and wrapped to the length of whichever
        /// array is playing.
        /// </summary>
        private int audioIndex;

        public CharacterController characterController;
        [HideInInspector]
        public NavMeshAgent navMeshAgent;

        public Transform weaponPoint;
        public Transform lightPoint;
        public bool lightEventClose;
        /// <summary>
        /// Set when any AI enters Chase and cleared when any AI enters Patrol; while set, footsteps
        /// carry ten times as far.
        /// </summary>
        private bool aiChase;
        private AIBase aitarget;

        public float hp
        {
            get;
            set;
        }

        public RoleInfo roleInfo { get; protected set; }
        public List<Buff> buff { get; protected set; } = new List<Buff>();
        public event Action<Buff> OnAddBuff;
        public event Action<Buff> OnRemoveBuff;

        public float cameraFov = 65f;
        public float gravity = 20f;

        [SerializeField]
        private float moveSpeed = 4f;
        public float walkAudioTime = 1f;
        [Tooltip("玩家脚步传播半径")]
        public float walkAudioRadius = 5f;
        [SerializeField]
        private float crouchSpeed = 2f;
        [SerializeField]
        private float rotateSpeed = 0.01f;
        public float visionDistance = 2.5f;
        public float visionFov = 60f;
        public float interactionDistance = 1.5f;

        private bool grounded = true;
        private Vector3 g = Vector3.zero;
        private Vector3 moveDirection = Vector3.zero;
        private Vector3 lateralMove = Vector3.zero;
        private Vector3 ladderMovement = Vector3.zero;
        private Vector3 climbDirection = Vector3.up;

        /// <summary>
        /// A camera forward.y at or below this counts as looking down, which reverses vertical
        /// ladder input.
        /// </summary>
        private float climbDownThreshold = -0.4f;
        private float climbSpeed = 1.5f;
        /// <summary>
        /// Gates whether standing in a ladder trigger puts the role on the ladder; OnTriggerExit
        /// sets it back to true.
        /// </summary>
        private bool useLadder = true;
        /// <summary>
        /// Guards Die against re-entry and is cleared only at the end of WaitAlive; separate from
        /// isDead, which the death coroutines set and Reset(true) clears.
        /// </summary>
        private bool playerDie;
        public bool isDead { get; set; }
        /// <summary>
        /// AIs parked by MoveAllLadyGhost during a death, re-activated and then emptied by
        /// Reset(bool).
        /// </summary>
        private List<AIBase> aiList = new List<AIBase>();
        /// <summary>
        /// Polled every frame by WaitAlive; it stays true while the death ad plays, until RewardAd
        /// clears it.
        /// </summary>
        private bool waitAD = true;

        public PropsGameObj.HideProp HidePropView { get; set; }
        public RoomProp room { get; set; }
        /// <summary>
        /// Starts at 3 hp and caches the components; this must run before movement, audio or buff
        /// methods are used. The flashlight is taken from lightPoint's first child only when
        /// lightPoint has two or more children.
        /// </summary>
        public virtual void Init(RoleInfo info)
        {
            hp = 3;
            characterController = GetComponent<CharacterController>();

            speed = this.moveSpeed;
            roleInfo = info;
            animCtrl = new RoleAnimCtrl(this);

            audioSource = GetComponent<AudioSource>();
            // OnDestroy unregisters this same handler.
            EventCenter.GetEvent<GameEvent<AIBase, AIState>>("AiChangeStation").Register(AiChangeStation);

            if (lightPoint.childCount > 1)
            {
                flashlight = lightPoint.transform.GetChild(0).GetComponent<Flashligh>();
            }
        }

        /// <summary>
        /// Only Chase and Patrol change aiChase; other states leave it as it was, and which AI
        /// changed is not checked.
        /// </summary>
        private void AiChangeStation(AIBase arg1, AIState arg2)
        {
            if (arg2 == AIState.Chase)
            {
                aiChase = true;
            }

            if (arg2 == AIState.Patrol)
            {
                aiChase = false;
            }
        }

        Flashligh flashlight;
        AudioSource audioSource;
        /// <summary>
        /// Handles scripted events whose string arguments are parsed by Util.ToFloat; unknown IDs
        /// do nothing. Where both are used, arg1 is the value and arg2 the time: "16" tweens the
        /// camera FOV to arg1 over arg2 seconds, "17" sets speed to arg1 after arg2 seconds, and
        /// "21" passes both strings to the teleport coroutine.
        /// </summary>
        internal void OnEventGet(string eventID, PropsModel model, string arg1, string arg2)
        {
            switch (eventID)
            {
                case "16":
                    roleCamera.DOFieldOfView(Util.ToFloat(arg2), Util.ToFloat(arg1));
                    break;
                case "17":
                    StartCoroutine(ChangeSpeed(Util.ToFloat(arg2), Util.ToFloat(arg1)));
                    break;
                case "18":
                    // lightEventClose records this switch-off so that leaving Hide does not turn
                    // the light back on; case "23" clears it.
                    lightPoint.gameObject.SetActive(false);
                    lightEventClose = true;
                    break;
                case "21":
                    StartCoroutine(ChangeTrans(arg1, arg2));
                    break;
                case "23":

                    lightPoint.gameObject.SetActive(true);
                    lightEventClose = false;
                    break;
                case "24":
                    UIController.Instance.component.WhiteMaskChange.Event24(Util.ToFloat(arg1));
                    break;
                case "25":
                    AudioController.Instance.Play(AudioName.BGGrilDie);
                    break;
            }

        }

        /// <summary>
        /// The parameter speed shadows the field, so the assignment uses this.speed.
        /// </summary>
        IEnumerator ChangeSpeed(float time, float speed)
        {
            yield return new WaitForSeconds(time);
            this.speed = speed;
        }

        /// <summary>
        /// arg2 is an optional delay in seconds and arg1 is "position#rotation", each part parsed
        /// by Util.ToVector with '_' between components. Split returns at least one entry, so a
        /// non-empty arg1 always moves the role, and rotation is set only when a second part
        /// follows the '#'.
        /// </summary>
        IEnumerator ChangeTrans(string arg1, string arg2)
        {
            if (!string.IsNullOrEmpty(arg2))
                yield return new WaitForSeconds(Util.ToFloat(arg2));
            yield return 0;
            if (!string.IsNullOrEmpty(arg1))
            {
                string[] pos = arg1.Split('#');
                if (pos.Length > 0)
                {
                    Vector3 position = Util.ToVector(pos[0], '_');
                    // An enabled CharacterController overrides direct transform moves, so it is
                    // switched off around the position write.
                    characterController.enabled = false;
                    transform.position = position;
                    characterController.enabled = true;
                }
                if (pos.Length > 1)
                {
                    Vector3 dir = Util.ToVector(pos[1], '_');
                    transform.eulerAngles = dir;
                }
            }
            yield return 0;
        }

        public void ChangeTrans(Vector3 pos, Vector3 dir)
        {
            characterController.enabled = false;
            transform.position = pos;
            transform.eulerAngles = dir;
            characterController.enabled = true;
        }

        /// <summary>
        /// The value is added, so damage is passed as a negative number (WaitAlive passes -1); the
        /// new total goes straight to the GameUI hp display with no clamping.
        /// </summary>
        public void ChangeHp(float value)
        {
            hp += value;
            UIController.Instance.Get(WinName.GameUI).GetEntityBase<GameUI>().RefreshPlayerHp(hp);
        }


        /// <summary>
        /// Adds a single-stack Ignore-type buff. Listeners and BattleController are notified only
        /// when Buff.Add returns a buff. Hide also hides the light and weapon, and Hide or
        /// ThrowWeapon opens its tutorial popup the first time, guarded by
        /// NewHandController.IsPass.
        /// </summary>
        public Buff AddBuff(BuffID id, float time = 0)
        {
            Buff buff = Buff.Add(this, id, time, BuffType.Ignore, 1);
            if (buff != null)
            {
                GameDebug.Log("Add:" + buff.buffID);
                OnAddBuff?.Invoke(buff);
                if (buff.buffID == BuffID.Hide)
                {
                    lightPoint.gameObject.SetActive(false);
                    weaponPoint.gameObject.SetActive(false);
                    if (!NewHandController.Instance.IsPass("HideTeach"))
                    {
                        NewHandController.Instance.Play("HideTeach");
                        UIController.Instance.component.teachPopup.Open(TeachPopup.TeachType.hide);
                    }
                }
                if (buff.buffID == BuffID.ThrowWeapon)
                {
                    if (!NewHandController.Instance.IsPass("ThrowPropTeach"))
                    {
                        NewHandController.Instance.Play("ThrowPropTeach");
                        UIController.Instance.component.teachPopup.Open(TeachPopup.TeachType.throwProp);
                    }
                }
                BattleController.Instance.OnAddBuff(buff);
            }
            return buff;
        }

        /// <summary>
        /// Same notification path for callers that choose the type and stack limit, but without the
        /// log, the Hide and ThrowWeapon handling or the tutorials.
        /// </summary>
        public Buff AddBuff(BuffID id, BuffType type, int maxLayCount, float time = 0)
        {
            Buff buff = Buff.Add(this, id, time, type, maxLayCount);
            if (buff != null)
            {
                OnAddBuff?.Invoke(buff);
                BattleController.Instance.OnAddBuff(buff);
            }
            return buff;
        }

        /// <summary>
        /// Returns false when Buff.Remove finds nothing. Removing Hide also removes Hiding through
        /// a recursive call and restores the weapon, and the light too unless an event switched it
        /// off.
        /// </summary>
        public bool RemoveBuff(BuffID id)
        {
            Buff buff = Buff.Remove(this, id);
            if (buff != null)
            {
                GameDebug.Log("Remove:" + buff.buffID);
                OnRemoveBuff?.Invoke(buff);
                if (buff.buffID == BuffID.Hide)
                {
                    RemoveBuff(BuffID.Hiding);
                    if (!lightEventClose)
                    {
                        lightPoint.gameObject.SetActive(true);
                    }
                    weaponPoint.gameObject.SetActive(true);
                }
                BattleController.Instance.OnRemoveBuff(buff);
                return true;
            }
            return false;
        }

        public Buff GetBuff(BuffID buff)
        {
            return Buff.Get(this, buff);
        }

        public bool ContainBuff(BuffID buff)
        {
            return Buff.Contain(this, buff);
        }

        /// <summary>
        /// On a ladder, input goes to LadderUpdate. Otherwise each stick axis at 0.2 or more snaps
        /// to full speed, and smaller values are scaled by 5 so the ramp reaches full speed at 0.2:
        /// a v.y of 0.1 gives half speed forward, 0.5 gives full speed.
        /// </summary>
        public void Movement(Vector3 v)
        {
            if (onLadder)
            {
                LadderUpdate(v);
            }
            else
            {

                Vector3 moveForward, moveRight;
                if (Mathf.Abs(v.y) >= 0.2)
                {
                    var y = v.y > 0 ? 1 : -1;
                    moveForward = y * transform.TransformDirection(Vector3.forward) * speed;
                }
                else
                {
                    moveForward = v.y * 5 * transform.TransformDirection(Vector3.forward) * speed;
                }

                if (Mathf.Abs(v.x) >= 0.2)
                {
                    var x = v.x > 0 ? 1 : -1;
                    moveRight = x * transform.TransformDirection(Vector3.right) * speed;
                }
                else
                {
                    moveRight = v.x * 5 * transform.TransformDirection(Vector3.right) * speed;
                }


                moveDirection = moveForward + moveRight;
                characterController.Move(moveDirection * Time.deltaTime);
                // SimpleMove ignores the y of its argument and applies its own gravity, so as long
                // as Physics.gravity is vertical this pulls the role down without adding
                // horizontal motion.
                characterController.SimpleMove(Physics.gravity);
            }
            // t accumulates frame time; with walkAudioTime at 1, a step or climb sound plays about
            // once per second of movement.
            t += Time.deltaTime;
            if (t > walkAudioTime)
            {
                if (onLadder)
                    PlayClimbAudio();
                else
                    PlayWalkAudio();

                t = 0;
            }
        }
        float t = 0;
        /// <summary>
        /// Plays one step at once and restarts the timer, so the next step comes a full interval
        /// later; the animation is played through Player.player.role rather than this.
        /// </summary>
        public void StartMove(Vector3 v)
        {
            PlayWalkAudio();
            t = 0;
            Player.player.role.animCtrl.Play(RoleAnimType.Walk, "Default", true).OnComplete(() => { });
        }
        public void StopWalk()
        {
            t = 0;
            Player.player.role.animCtrl.Play(RoleAnimType.Idle, "Default", true).OnComplete(() => { });
        }

        /// <summary>
        /// delta.x changes camera pitch and delta.y changes body yaw. Euler x comes back in 0 to
        /// 360, so values over 180 are shifted down before clamping: 350 becomes -10. The two
        /// limits may be passed in either order.
        /// </summary>
        public void Rotate(Vector3 delta, float ulimit, float dlimit)
        {
            float angleX = cameraRoot.localEulerAngles.x + this.rotateSpeed * delta.x;
            float angleY = transform.localEulerAngles.y + this.rotateSpeed * delta.y;
            if (angleX > 180)
                angleX -= 360;
            cameraRoot.localEulerAngles = new Vector3(Mathf.Clamp(angleX, Mathf.Min(ulimit, dlimit), Math.Max(ulimit, dlimit)), 0);
            transform.localEulerAngles = new Vector3(0, angleY);
        }

        public void StandUp()
        {

        }

        public void Crouch()
        {

        }

        /// <summary>
        /// Stay, rather than Enter, sets onLadder again on every physics step inside the trigger,
        /// as long as useLadder allows it.
        /// </summary>
        void OnTriggerStay(Collider collider)
        {
            if (collider.tag == "Ladder")
            {
                if (useLadder)
                {
                    onLadder = true;
                }
            }
        }

        void OnTriggerExit(Collider collider)
        {
            if (collider.tag == "Ladder")
            {
                GameDebug.Log("Exit Ladder");
                onLadder = false;
                useLadder = true;
            }
        }

        bool onLadder;
        /// <summary>
        /// Vertical motion is climbDirection scaled by v.y, inverted when the camera looks down
        /// past climbDownThreshold: v.y 1 with camera forward.y -0.6 moves the role down. Forward
        /// input also pushes along the body's facing, and no gravity is applied here.
        /// </summary>
        public void LadderUpdate(Vector3 v)
        {
            float inputY = roleCamera.transform.forward.y;
            Vector3 twoD = climbDirection;
            twoD.Normalize();
            twoD *= v.y;
            twoD *= inputY > climbDownThreshold ? 1 : -1;
            lateralMove = new Vector3(v.x, 0, v.y);
            lateralMove = transform.TransformDirection(lateralMove);
            ladderMovement = twoD + lateralMove;
            characterController.Move(ladderMovement * climbSpeed * Time.deltaTime);
        }

        public void Hide(PropsGameObj.HideProp prop)
        {
            // For beds the reposition runs after the squat animation completes, by which time the
            // controller is enabled again, so it is turned off around that move as well.
            characterController.enabled = false;
            if (prop is PropsGameObj.BedProp)
            {
                Player.player.role.animCtrl.Play(RoleAnimType.Squat, "Default", false).OnComplete(() =>
                {
                    cameraRoot.DOLocalRotate(Vector3.zero, 0.2f);
                    characterController.enabled = false;
                    transform.position = prop.hideTrans.position;
                    transform.eulerAngles = prop.hideTrans.eulerAngles;
                    characterController.enabled = true;
                });
            }
            else
            {
                transform.position = prop.hideTrans.position;
                transform.eulerAngles = prop.hideTrans.eulerAngles;
            }
            // The buff, along with its light and weapon hiding, takes effect at once, even for
            // beds whose reposition waits for the squat animation.
            AddBuff(BuffID.Hide);
            characterController.enabled = true;
        }

        /// <summary>
        /// Moves the role to the prop's exit transform with the controller off; removing Hide then
        /// restores the light and weapon.
        /// </summary>
        public void OutHidePoint(PropsGameObj.HideProp prop)
        {
            characterController.enabled = false;
            transform.position = prop.outTrans.position;
            transform.eulerAngles = prop.outTrans.eulerAngles;
            HidePropView = null;
            Player.player.role.animCtrl.Play(RoleAnimType.Idle, "Default", false).OnComplete(() =>
            {

            });
            RemoveBuff(BuffID.Hide);
            characterController.enabled = true;
        }

        /// <summary>
        /// Once a death has started, later calls are logged and ignored until WaitAlive finishes.
        /// Disables control and the game UI, turns the camera and body toward the killer's chest,
        /// narrows the FOV to 45, then starts the death coroutine that matches where the player is.
        /// </summary>
        public void Die(AIBase target)
        {
            if (playerDie)
            {
                GameDebug.LogError("玩家已经死亡了.再次被杀死了!!");
                return;
            }
            //SDK+ 打点记录单局玩家死亡
            AnalyticsManager.Instance.PlayerDie();

            aitarget = target;
            playerDie = true;
            aiChase = false;
            Player.player.role.characterController.enabled = false;

            UIController.Instance.Get(WinName.GameUI).Close(TweenerType.None);

            cameraRoot.DOLocalRotate(Vector3.zero, 0.2f);

            Player.player.role.transform.DOLookAt(target.view.ChestPoint.transform.position, 0.2f);
            roleCamera.DOFieldOfView(45, 1f);

            lightPoint.gameObject.SetActive(false);
            weaponPoint.gameObject.SetActive(false);
            // A hidden player gets the bed or cabinet death animation; the hide state is cleared
            // right away, before those coroutines finish; the light and weapon that leaving it turns
            // back on are hidden again.
            if (ContainBuff(BuffID.Hide))
            {
                // hideProp is captured here and handed to the coroutine because the controller's
                // field is set to null a few lines below.
                PropsGameObj.HideProp hideProp = BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp;
                if (hideProp is PropsGameObj.BedProp)
                {
                    StartCoroutine(BedDieCoroutine(target, hideProp));
                }
                else if (hideProp is PropsGameObj.CabinetProp)
                {
                    StartCoroutine(CabinetDieCoroutine(target, hideProp));
                }
                RemoveBuff(BuffID.Hide);
                lightPoint.gameObject.SetActive(false);
                weaponPoint.gameObject.SetActive(false);
                // The prop's interaction prompt is re-enabled before the controller drops its
                // reference.
                BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp.showInteractionUI = true;
                BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp = null;
                return;
            }
            StartCoroutine(NormalDieCoroutine(target));
        }


        /// <summary>
        /// Collects every LadyGhost, stores it so Reset can re-activate it, and calls Clear on it.
        /// </summary>
        void MoveAllLadyGhost()
        {
            AIBase[] ladys = BattleController.Instance.GetCtrl<BattleAICtrl>().GetAI(rst => rst is LadyGhost);
            for (int i = 0; i < ladys.Length; i++)
            {
                aiList.Add(ladys[i]);
                ladys[i].Clear();
            }
        }

        /// <summary>
        /// Chooses the bed attack or the standing attack from the hide state, then runs the same
        /// fade, timeline and WaitAlive chain as the other death coroutines.
        /// </summary>
        IEnumerator DieCoroutine(AIBase target)
        {
            AnimatorObject timeline;
            MoveAllLadyGhost();
            isDead = true;
            UIController.Instance.component.BlackMaskChange.Open(0.25f);
            yield return new WaitForSeconds(0.25f);

            string animName = "MWifeAttack";
            if (ContainBuff(BuffID.Hide) && BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp is PropsGameObj.BedProp)
            {
                animName = "MWifeAttackDown";
                AnimatorObject att = Resources.Load<AnimatorObject>(string.Format("AnimatorPrefab/{0}", "MWifeAttackDown"));
                timeline = GameObject.Instantiate(att, BattleController.Instance.animatorTransform, true);
                timeline.transform.position = BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp.openPoint;
                timeline.transform.eulerAngles = BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp.attackTrans.eulerAngles;
            }
            else
            {
                animName = "MWifeAttack";
                AnimatorObject att = Resources.Load<AnimatorObject>(string.Format("AnimatorPrefab/{0}", "MWifeAttack"));
                timeline = GameObject.Instantiate(att, BattleController.Instance.animatorTransform, true);
                timeline.transform.position = target.view.transform.position;
                timeline.transform.eulerAngles = target.view.transform.eulerAngles;
            }
            timeline.OnComplete(() =>
            {
                EventCenter.Dispatch<string>("Event_NodeAnimatorFinish", animName);
                LocalFileMgr.Record(animName);
                StartCoroutine(WaitAlive(target, timeline));
            });
            roleCamera.gameObject.SetActive(false);
            timeline.Play();

            yield return new WaitForSeconds(0.1f);
            UIController.Instance.component.BlackMaskChange.Close(0.25f);
        }

        /// <summary>
        /// Fades to black over 0.25 s, spawns an AnimatorObject prefab from Resources under the
        /// battle's animator transform, hides the role camera while it plays, and fades back 0.1 s
        /// later. On completion it dispatches Event_NodeAnimatorFinish, records the animation name
        /// and starts WaitAlive.
        /// </summary>
        IEnumerator NormalDieCoroutine(AIBase target)
        {
            // Read before the fade wait, so the attacker's position at the moment of death is
            // used.
            Vector3 pos = target.view.transform.position;

            MoveAllLadyGhost();
            isDead = true;
            UIController.Instance.component.BlackMaskChange.Open(0.25f);
            yield return new WaitForSeconds(0.25f);

            string animName = "MWifeAttack";
            AnimatorObject att = Resources.Load<AnimatorObject>(string.Format("AnimatorPrefab/{0}", animName));
            AnimatorObject timeline = GameObject.Instantiate(att, BattleController.Instance.animatorTransform, true);
            timeline.transform.position = pos;
            // Looks at a point at the attacker's own height, so the timeline turns toward the
            // player only around the vertical axis.
            timeline.transform.LookAt(new Vector3(transform.position.x, pos.y, transform.position.z));

            timeline.OnComplete(() =>
            {
                EventCenter.Dispatch<string>("Event_NodeAnimatorFinish", animName);
                LocalFileMgr.Record(animName);
                StartCoroutine(WaitAlive(target, timeline));
            });
            roleCamera.gameObject.SetActive(false);
            timeline.Play();

            yield return new WaitForSeconds(0.1f);
            UIController.Instance.component.BlackMaskChange.Close(0.25f);
        }

        IEnumerator BedDieCoroutine(AIBase target, PropsGameObj.HideProp hideProp)
        {
            MoveAllLadyGhost();
            isDead = true;
            UIController.Instance.component.BlackMaskChange.Open(0.25f);
            yield return new WaitForSeconds(0.25f);

            string animName = "MWifeAttackDown";
            AnimatorObject att = Resources.Load<AnimatorObject>(string.Format("AnimatorPrefab/{0}", animName));
            AnimatorObject timeline = GameObject.Instantiate(att, BattleController.Instance.animatorTransform, true);
            timeline.transform.position = hideProp.openPoint;
            timeline.transform.eulerAngles = hideProp.attackTrans.eulerAngles;


            timeline.OnComplete(() =>
            {

                EventCenter.Dispatch<string>("Event_NodeAnimatorFinish", animName);
                LocalFileMgr.Record(animName);
                StartCoroutine(WaitAlive(target, timeline));
            });
            roleCamera.gameObject.SetActive(false);
            timeline.Play();

            yield return new WaitForSeconds(0.1f);
            UIController.Instance.component.BlackMaskChange.Close(0.25f);
        }


        /// <summary>
        /// Opens the cabinet door and waits 1 s before the fade; the door is closed again once the
        /// attack timeline starts.
        /// </summary>
        IEnumerator CabinetDieCoroutine(AIBase target, PropsGameObj.HideProp hideProp)
        {
            MoveAllLadyGhost();
            isDead = true;
            BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp.GetComponent<PropsGameObj.CabinetProp>().OpenDoor();
            yield return new WaitForSeconds(1f);
            UIController.Instance.component.BlackMaskChange.Open(0.25f);
            yield return new WaitForSeconds(0.25f);

            string animName = "MWifeAttack";
            AnimatorObject att = Resources.Load<AnimatorObject>(string.Format("AnimatorPrefab/{0}", animName));
            AnimatorObject timeline = GameObject.Instantiate(att, BattleController.Instance.animatorTransform, true);
            timeline.transform.position = hideProp.openPoint;
            timeline.transform.eulerAngles = hideProp.attackTrans.eulerAngles;
            timeline.OnComplete(() =>
            {
                EventCenter.Dispatch<string>("Event_NodeAnimatorFinish", animName);
                LocalFileMgr.Record(animName);
                StartCoroutine(WaitAlive(target, timeline));
            });
            roleCamera.gameObject.SetActive(false);
            timeline.Play();
            hideProp.GetComponent<PropsGameObj.CabinetProp>().CloseDoor();
            yield return new WaitForSeconds(0.1f);
            UIController.Instance.component.BlackMaskChange.Close(0.25f);
        }
        /// <summary>
        /// The screen stays black while an interstitial ad plays, if one is cached for the Dead
        /// scene, and RewardAd ends the wait. Then the role camera returns, the timeline object is
        /// destroyed, text shows for 4 s, control comes back, the battle advances and 1 hp is lost.
        /// </summary>
        IEnumerator WaitAlive(AIBase target, AnimatorObject timeline)
        {
            UIController.Instance.component.BlackMaskChange.Black();
            waitAD = true;
            if (SDKMessage.GetInstance().MyAdSDKBase.IsAdCache(E_AdScene.Dead))
            {
                // RewardAd unregisters itself, so each cached-ad death adds one listener and
                // removes it when the ad reports back.
                UACommunication.Instance.AddReward(RewardAd);
                waitAD = true;
                SDKMessage.GetInstance().MyAdSDKBase.PlayInterstitialAd(E_AdScene.Dead);
            }
            else
            {
                waitAD = false;
            }               
            while (waitAD)
                yield return 0;

            // A short pause after the ad wait, before the camera comes back.
            yield return new WaitForSeconds(0.3f);

            roleCamera.gameObject.SetActive(true);
            Destroy(timeline.gameObject);
            UIController.Instance.component.BlackMaskChange.ShowText();
            yield return new WaitForSeconds(4f);

            playerDie = false;
            characterController.enabled = true;
            BattleController.Instance.NextEvent();
            ChangeHp(-1);
            // Any Hide buff still present is cleared, and the prop's interaction UI is restored.
            if (ContainBuff(BuffID.Hide))
            {
                RemoveBuff(BuffID.Hide);
                BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp.showInteractionUI = true;
                BattleController.Instance.GetCtrl<BattleBackpackCtrl>().hideProp = null;
            }
        }

        /// <summary>
        /// When Util.ToBool(type) is true the Dead ad plays; otherwise the ad wait in WaitAlive
        /// ends.
        /// </summary>
        void IsAdCache(string type)
        {
            if (Util.ToBool(type))
            {
                SDKMessage.GetInstance().MyAdSDKBase.PlayInterstitialAd(E_AdScene.Dead);
            }
            else
            {
                waitAD = false;
            }
                
        }

        void RewardAd(string type)
        {
            UACommunication.Instance.RemoveReward(RewardAd);
            waitAD = false;
            Util.ToBool(type);
        }

        /// <summary>
        /// A zero vector means keep the current value, so the world origin or a zero rotation
        /// cannot be requested. start true revives the role and shows the body; false only hides
        /// the body.
        /// </summary>
        public void Reset(bool start, Vector3 pos, Vector3 dir)
        {
            if (start)
            {
                if (pos != Vector3.zero)
                    transform.position = pos;
                if (dir != Vector3.zero)
                    transform.eulerAngles = dir;
                isDead = false;
                for (int i = 0; i < this.body.Length; i++)
                {
                    this.body[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < this.body.Length; i++)
                {
                    this.body[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Logs a resurrection to analytics on every call, does the same body toggle as the other
        /// overload, re-activates the parked ghosts that still have a view, and then empties the
        /// list.
        /// </summary>
        public void Reset(bool start)
        {
            //SDK+ 打点记录复活
            AnalyticsManager.Instance.LorroFenPlayerResurrection();

            if (start)
            {
                isDead = false;
                for (int i = 0; i < this.body.Length; i++)
                {
                    this.body[i].SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < this.body.Length; i++)
                {
                    this.body[i].SetActive(false);
                }
            }

            for (int i = 0; i < aiList.Count; i++)
            {
                if (aiList[i] != null && aiList[i].view != null)
                    aiList[i].ActiveSelf();
                if (aiList[i].view == null)
                    GameDebug.Log("Role:Reset AITransform is null!!");
            }

            aiList.Clear();


        }

        public void OnDestroy()
        {
            GameDebug.Log("玩家被销毁");
            // Matches the Register call in Init.
            EventCenter.GetEvent<GameEvent<AIBase, AIState>>("AiChangeStation").Unregister(AiChangeStation);
            // RemoveBuff shrinks the list (leaving Hide also drops Hiding), so the first entry is
            // taken until none is left.
            while (buff.Count > 0)
            {
                RemoveBuff(buff[0].buffID);
            }
            UIController.Instance.Get(WinName.GameUI).GetEntityBase<GameUI>().BackToMain();
        }

        public void PlayWalkAudio()
        {
            if (ContainBuff(BuffID.Hide))
            {
                return;
            }
            // audioIndex is shared with climb sounds, so it is wrapped to walkAudio's length here.
            audioSource.audioSource.PlayOneShot(walkAudio[audioIndex % walkAudio.Length]);
            audioIndex++;
            if (audioIndex >= walkAudio.Length)
                audioIndex = 0;

            // The sound radius is walkAudioRadius, or ten times that while an AI chases: with
            // defaults, 5 becomes 50.
            SceneSoundInfo info = new SceneSoundInfo(transform.position, aiChase ? walkAudioRadius * 10 : walkAudioRadius, 0.1f);
            AIPerception.Instance.AddSoundInPool(info);
        }

        /// <summary>
        /// Climb clips play even while the role is hidden, and they send no sound to AI perception.
        /// </summary>
        public void PlayClimbAudio()
        {
            audioSource.audioSource.PlayOneShot(climbAudio[audioIndex % climbAudio.Length]);
            audioIndex++;
            if (audioIndex >= climbAudio.Length)
                audioIndex = 0;
        }
    }
}
