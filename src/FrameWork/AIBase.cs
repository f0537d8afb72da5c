/*
 * Drives one AI character in the scene. Init stores the data and parent transform, then asks the
 * resource manager for the AI/<ID> prefab. The load callback instantiates the view, builds an
 * AiController, and either hides the AI or starts its behaviour. Later, string-keyed DoAction
 * calls start coroutines on the GamePlay singleton that show, hide, fade, animate or reload the AI
 * after a delay. Most methods reach through AiCtrl to its behaviour, move, animation and fighting
 * controllers, so they assume the load callback has already run and ClearCtrls has not.
 * ActiveSelf, UnActiveSelf and Clear reset the object for pooled reuse.
 */
using FrameWork.Battle;
using FrameWork.HotUpdate;
using PropsGameObj;
using System.Collections;
using UnityEngine;

namespace FrameWork{
    public abstract class AIBase : IBattleCtrl, IBiology, IObjectModel<AITransform>
    {
        /// <summary>
        /// Backing field for view; UnloadView and WaitDelayReborn use the field directly.
        /// </summary>
        public AITransform aiView;
        public int ID { get; set; }
        /// <summary>
        /// Kept from Init so WaitDelayReborn can reload the view under the same parent.
        /// </summary>
        private Transform thisParentTransform;
        public AIInfo AiInfo { get; protected set; }
        public AiController AiCtrl { get; set; }
        public AIState  state { get; protected set; }
        public AITransform view{ get { return aiView; } set { aiView = value; } }
        public float hp { get; set; }
        public bool isDead { get; set; }
        /// <summary>
        /// UnActiveSelf and Clear set this to false, and WaitDelayEvent13 checks it before
        /// switching behaviour trees.
        /// </summary>
        public bool isActive { get; set; } = true;
        private AudioSource audioSource;

        public void LoadView(Transform parent)
        {
            // Loading works through a callback, so view and AiCtrl stay null until
            // OnLoadGameObject runs. The parent is passed through and comes back as element 0 of
            // the callback's argument array.
            Singleton<ResMgr>.Instance.PreloadPrefab<AITransform>(string.Format("AI/{0}", AiInfo.ID), OnLoadGameObject,parent);
        }

        public void UnloadView()
        {  
            // The controllers are cleared and dropped before the view is disposed and AiInfo is
            // cleared. Afterwards AiCtrl is null, so no AiCtrl-based method may run until a new
            // load completes.
            GameDebug.Log("-------------------卸载AI:"+this.aiView.name);
            AiCtrl.ClearCtrls();
            AiCtrl = null;
            aiView.Dispose();
            AiInfo.Clear();
        }

        public virtual void Init(AIInfo info, Transform parent)
        {
          
            this.AiInfo = info;
            this.thisParentTransform = parent;
            LoadView(parent);
        }

        /// <summary>
        /// ShowView makes the view visible before resuming behaviour, movement and animation.
        /// HideView pauses all three before hiding, so nothing updates while the view is hidden.
        /// </summary>
        public void ShowView()
        {
            GameDebug.Log("AI ShowView--->>>ContinueBehavior");
            this.view.Show();
            AiCtrl.BehavCtrl.ContinueBehavior();
            AiCtrl.MoveCtrl.ResumeMove();
            AiCtrl.AnimCtrl.EnableAnimCtrl();
        }

        public void HideView()
        {
            GameDebug.Log("AI HideView--->>>PauseBehavior");
            AiCtrl.BehavCtrl.PauseBehavior();
            AiCtrl.MoveCtrl.PauseMove();
            AiCtrl.AnimCtrl.DisableAnimCtrl();
            this.view.Hide();
        }

        /// <summary>
        /// Both this AI's state and the behaviour controller's CurrentState are set before
        /// "AiChangeStation" is dispatched, so listeners read the new state.
        /// </summary>
        public virtual void ChangeStation(AIState state)
        {
            this.state = state;
            AiCtrl.BehavCtrl.CurrentState = state;
            EventCenter.Dispatch<AIBase,AIState>("AiChangeStation",this,state);
        }

        private void OnLoadGameObject(AITransform transform ,object[] arg2)
        {
            if (transform != null)
            {
                // A new instance is made on every load. WaitDelayReborn calls LoadView again, so
                // each revival makes a fresh view and a fresh AiController.
                view = MonoBehaviour.Instantiate(transform,arg2[0] as Transform);
                view.Init(this);


                AiCtrl = new AiController(this);
                audioSource = view.GetComponent<AudioSource>();
                // A null behaviour controller or tree info skips the fixed opening poses. Each
                // pose uses a 0.1 blend and does not loop.
                if(AiCtrl.BehavCtrl !=null && AiCtrl.BehavCtrl.BtInfo != null)
                {
                    switch (AiCtrl.BehavCtrl.BtInfo.BtName)
                    {
                        case BehaviorName.Default_LadyGhostGuide:
                            AiCtrl.AnimCtrl.OnIdle(AIIdleAnimName.M_wife_idle_teach.ToString(), false, 0.1f);
                            break;
                        case BehaviorName.Default_LittleGirl4:
                            AiCtrl.AnimCtrl.OnSpecified(AISpecifiedAnimName.draw_ing.ToString(), false, 0.1f);
                            break;
                    }
                }
                // isHide takes precedence: a hidden AI has its behaviour paused here even when
                // isActiveBTWhenCreate is set. It continues only through ShowView.
                if (AiInfo.isHide)
                {
                    HideView();
                }
                else if(AiInfo.behaviorID!= BehaviorName.Default && AiInfo.isActiveBTWhenCreate)
                {
                    //如果行为状态不为默认状态  那么则开始执行行为
                    AiCtrl.BehavCtrl.StartBehavior();
                }
            }
        }

        /// <summary>
        /// Commands are string keys. For 10, args[0] is a delay and args[1] an animation name or
        /// null. For 11, 12 and 14, args[0] is a delay. For 13, args[0] is an animation and args[1]
        /// a behaviour name. Key 22 starts the behaviour at once. Any other key does nothing.
        /// </summary>
        public virtual void  DoAction(string iD, params object[] args)
        {
            switch (iD)
            {
                case "10"://AI继续活动
                    Debug.Log("触发了事件：Event10：");
                    MonoSingleton<GamePlay>.Instance.StartCoroutine(WaitDelayShowView(args));
                    break;
                case "11"://AI行走一段时间后消失
                    Debug.Log("受到事件：Event11");
                    MonoSingleton<GamePlay>.Instance.StartCoroutine(WaitDelayBlinkFaraway(Util.ToFloat(args[0])));
                    break;
                case "12": //AI在视野中死亡第二种方式射灯隐藏
                    MonoSingleton<GamePlay>.Instance.StartCoroutine(WaitDelayDisappear(Util.ToFloat(args[0])));
                    break;
                case "13":

                    MonoSingleton<GamePlay>.Instance.StartCoroutine(WaitDelayEvent13(args));
                    break;
                case "14":            
                    MonoSingleton<GamePlay>.Instance.StartCoroutine(WaitDelayReborn(Util.ToFloat(args[0])));
                    break;
                case "22":
                    AiCtrl.BehavCtrl.StartBehavior();
                    break;
            }
        }

        /// <summary>
        /// Runs only while the behaviour state is Normal. It waits for the time OnSpecified
        /// returns, which is the length of the wait before the tree switch. If the AI was
        /// deactivated during that wait, the switch is skipped.
        /// </summary>
        IEnumerator WaitDelayEvent13(params object[] args)
        {
            if (AiCtrl.BehavCtrl.CurrentState== AIState.Normal)
            {
                yield return CoroutineUtil.WaitTime(AiCtrl.AnimCtrl.OnSpecified(Util.ToEnum< AISpecifiedAnimName>(args[0]).ToString(), false, 0.1f));
                if (isActive)
                {
                    AiCtrl.BehavCtrl.SwitchBT(Util.ToEnum<BehaviorName>(args[1]));
                }
            }
        }

        /// <summary>
        /// After the delay the AI is shown and resumed. The optional animation is played and waited
        /// on. The behaviour is then started only under the same two conditions the load callback
        /// uses.
        /// </summary>
        IEnumerator WaitDelayShowView(params object[] args)
        {
            GameDebug.Log(Util.ToFloat(args[0]));
            yield return CoroutineUtil.WaitTime(Util.ToFloat(args[0]));
            ShowView();
            AiCtrl.MoveCtrl.ResumeMove();
            // The cast means args[1] must be a string or null; any other type throws before the
            // check.
            if((string)args[1] != null)
            {
               var animName= Util.ToEnum<AISpecifiedAnimName>(args[1].ToString()).ToString();
                yield return CoroutineUtil.WaitTime(AiCtrl.AnimCtrl.OnSpecified(animName, true, 0.1f));
            }
            
            if (AiCtrl.BehavCtrl != null && AiInfo.isActiveBTWhenCreate && AiInfo.behaviorID != BehaviorName.Default)
            {
                AiCtrl.BehavCtrl.StartBehavior();
            }
        }

        IEnumerator WaitDelayBlinkFaraway(float  delay)
        {
            yield return CoroutineUtil.WaitTime(delay);
            // When the view is gone, only a log line is written.
            if (view != null)
            {
                view.BlinkFaraway();
            }
            else
            {
                Debug.Log("view == null :");
            }
        }
        
        IEnumerator WaitDelayDisappear(float delay)
        {
            yield return CoroutineUtil.WaitTime(delay);
            // Nothing happens if the view, its GameObject, or its active flag is missing or false
            // by the time the delay ends.
            if (view != null&& view.gameObject!=null && view.gameObject.activeSelf)
            {
                HideView();
            }
        }

        IEnumerator WaitDelayReborn(float delay)
        {
            yield return CoroutineUtil.WaitTime(delay);
            AiCtrl.ClearCtrls();
            aiView.Dispose();
            LoadView(thisParentTransform);
            AiCtrl.BehavCtrl.StartBehavior();
        }
    
        #region OperationAi
        /// <summary>
        /// Looks up the door nearest to the view. A locked door is only logged and never opened.
        /// </summary>
        public  void OpenDoorProp()
        {
            if (view == null)
            {
                return;
            }
            PropsGameObj.DoorProp door = MonoSingleton<SceneDoors>.Instance.GetNearestDoor( view.transform);
            if (door != null)
            {
                if (!door.IsLocking)
                {
                    door.Interactive();
                    Debug.Log("AI 开门");
                }
                else
                {
                    Debug.Log("门被锁了  无法打开");
                }
            }
        }
        public virtual void  OnBecameVisible()
        {
            
        }
        public void  ChangeHp(float value)
        {
        }

        /// <summary>
        /// AI接收到的道具
        /// </summary>
        /// <param name="props"></param>
        public virtual void OnHit(PropsView props)
        {
            // Only a taser hit kills, and only once. isDead is set at once so other code sees the
            // death before the fade-out ends.
            if (props is TaserProp && !isDead)
            {
                isDead = true;
                MonoSingleton<GamePlay>.Instance.StartCoroutine(Reborn());
            }
        }

        public  void AIDeathTest()
        {
            MonoSingleton<GamePlay>.Instance.StartCoroutine(Reborn());
        }

        /// <summary>
        /// Pauses behaviour, stops movement, plays the shout at the view, then waits for the length
        /// the death animation returns. Next it fades: ten steps of 0.1 s each add 0.1 to _Alpha,
        /// giving 0.1, 0.2 … 1.0 over about 1 s. After a further 0.5 s it calls UnloadView, so the
        /// AI is removed rather than respawned.
        /// </summary>
        public IEnumerator Reborn()
        {
            AiCtrl.BehavCtrl.PauseBehavior();
            AiCtrl.MoveCtrl.StopMove();

            Singleton<AudioController>.Instance.PlayOneShot(AudioName.GhostShout, view.transform);
            yield return CoroutineUtil.WaitTime(AiCtrl.AnimCtrl.OnDie(AIDeathAnimName.M_wife_death.ToString(), false, 0.1f));
            if (view != null && view.Render != null)
            {
                // Reading .material gives this renderer its own material instance, so the fade
                // affects only this AI.
                Material mat = view.Render.GetComponent<SkinnedMeshRenderer>().material;
                float alpha = 0;
                for (int i = 0; i < 10; i++)
                {
                    yield return CoroutineUtil.WaitTime(0.1f);
                    alpha += 0.1f;
                    mat.SetFloat("_Alpha", alpha);
                }
            }
            yield return CoroutineUtil.WaitTime(0.5f);
            UnloadView();
        }

        /// <summary>
        /// Returns false only when the first collider hit within 1000 units is tagged Player. Any
        /// other collider, or no hit at all, returns true.
        /// </summary>
        public  bool HasBarrier(Transform self, Transform target)
        {
                //射线射AI自身没有做碰撞忽略 
            LayerMask mask = -1 - (1 << 12);
            // This is a global physics setting and stays on for every later raycast in the game.
            Physics.queriesHitBackfaces = true;
            Vector3 from = self.position;
            Vector3 dirNonNorm = target.position - from;
            Ray ray = new Ray(from, dirNonNorm);
            RaycastHit hit;
            bool isHit = Physics.Raycast(ray, out hit, 1000, mask);
            GameDebug.DrawLine(ray.origin, hit.point,Color.blue);
            if (isHit && hit.collider.CompareTag("Player"))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
        /// <summary>
        /// Threaten and Walk play the view's clips on the AI's own audio source. Jingxia plays
        /// GhostRush through the global AudioController with no position. Other values play
        /// nothing.
        /// </summary>
        public void PlayAudio(AIAudioClip  clip) {
            switch (clip)
            {
                case AIAudioClip.Threaten:
                    audioSource.audioSource.PlayOneShot(view.ThreatenAC);
                    break;
                case AIAudioClip.Walk:
                    audioSource.audioSource.PlayOneShot(view.WalkAC);
                    break;
                case AIAudioClip.Jingxia:
                    Singleton<AudioController>.Instance.PlayOneShot(AudioName.GhostRush);

                    break;
            }
        }

        #region 自写对象池相关函数

        /// <summary>
        /// AI物体激活时的重置函数
        /// </summary>
        public virtual void ActiveSelf()
        {
            // Reactivates a pooled AI. The null-conditionals let this run even when controllers
            // are missing. The view is put back at its reset position.
            this.view.gameObject.SetActive(true);
            this.AiCtrl?.BehavCtrl?.StartBehavior();
            this.AiCtrl?.MoveCtrl?.ResumeMove();
            this.AiCtrl?.AnimCtrl?.EnableAnimCtrl();
            this.isActive = true;
            this.view.ResetPosition();
        }

        /// <summary>
        /// AI物体回收时的重置函数
        /// </summary>
        public virtual void UnActiveSelf()
        {
            // Behaviour is stopped here rather than paused. The GameObject is left active; Clear
            // is what deactivates it.
            this.AiCtrl?.BehavCtrl?.StopBehavior();
            this.AiCtrl?.MoveCtrl?.PauseMove();
            this.isActive = false;
            this.view.ResetPosition();
        }

        public virtual void  DropProp()
        {
            
        }

        /// <summary>
        /// Returns Vector3.zero when there is no view, which callers cannot tell apart from an AI
        /// standing at the origin.
        /// </summary>
        public Vector3 GetPosition()
        {
            if(view!=null)
                return view.transform.position;
            return Vector3.zero;
        }

        /// <summary>
        /// Does nothing without a controller or move controller, or without a view. Otherwise it
        /// stops movement, removes the behaviour, resets fighting, plays the view's blink-away,
        /// runs UnActiveSelf, and deactivates the GameObject.
        /// </summary>
        public  virtual void Clear()
        {
            if (AiCtrl == null)
            {
                return;
            }
            if (AiCtrl.MoveCtrl == null) {
                return;
            }
            if (view != null)
            {              
                AiCtrl.MoveCtrl.StopMove();
                AiCtrl.BehavCtrl.RemoveBehavior();
                AiCtrl.FightingCtrl.Reset();
                view.BlinkFaraway();
                UnActiveSelf();
                view.gameObject.SetActive(false);
                this.isActive = false;
            }
        }

        #endregion
    }
}
