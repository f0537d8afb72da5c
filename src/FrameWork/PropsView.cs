/*
 * Runs the shared scene behaviour of every prop. Each frame Update decides whether the prop's
 * interaction marker belongs in InteractionUICtrl's list. It does this by combining the
 * showInteractionUI flag, the active state, the on-screen test and the role's vision cone.
 * ShowMarker only adds or removes the prop when that answer differs from the list's current entry,
 * so calling it every frame never duplicates a target. Start records the home placement. PlayAudio
 * plays a one-shot clip and also puts a matching sound into the AI perception pool. Subclasses
 * override the empty interaction, event and predicate hooks.
 */
using System;
using System.Collections.Generic;
using AI.Perception;
using UnityEngine;

namespace FrameWork
{
    [Serializable]
    public class PropsAudio
    {
        public AudioName name;
        /// <summary>
        /// soundRadius and soundLenth go unchanged into the SceneSoundInfo that PlayAudio adds to
        /// the AI perception pool.
        /// </summary>
        public float soundRadius;
        public float soundLenth;
    }

    /// <summary>
    /// Scene object of a prop. Its interaction marker shows while showInteractionUI is set and the
    /// prop is in the player's vision. Texts are language ids.
    /// </summary>
    public abstract class PropsView : ObjectView
    {
        public enum PropType
        {
            Interactive,
            Message,
            ViewOnly,
            ViewTack,
            HidePoint,
        }

        public PropType type;
        public int m_name;
        public int describe;
        public int unlockDescribe;
        public Transform lookPoint;
        public bool isLock;
        public bool locking;
        public bool canInteraction = true;
        private bool m_showInteractionUI = true;
        public List<PropsModel> unlockProp = new List<PropsModel>();
        public PropsModel model;
        protected bool inActivity;
        protected bool inVision;

        public bool isActive { get; set; } = true;
        /// <summary>
        /// Home transform, saved in Start.
        /// </summary>
        public Transform parent { get; set; }
        public Vector3 localPos { get; set; }
        public Vector3 localAngle { get; set; }

        public bool IsLocking { get { return isLock || locking; } }
        public bool InActivity { get { return inActivity; } set { inActivity = value; } }
        public string PropName { get { return LanguageController.Instance.GetContent(m_name); } }
        public string PropDescribe { get { return LanguageController.Instance.GetContent(describe); } }
        public string PropUnlockDescribe { get { return LanguageController.Instance.GetContent(unlockDescribe); } }

        public bool showInteractionUI
        {
            get { return m_showInteractionUI; }
            set
            {
                // Refreshing here makes the marker follow the flag at once instead of on the next
                // Update.
                m_showInteractionUI = value;
                RefreshMarker();
            }
        }

        protected bool inCamera
        {
            get
            {
                // z is the depth in front of the camera. Requiring z > 0 rejects points behind the
                // camera, which can still project inside the screen rectangle. On a 1920x1080
                // screen, (2000, 500, 5) fails the x test.
                Vector3 pos = Player.player.role.roleCamera.WorldToScreenPoint(transform.position);
                return pos.z > 0 && pos.x >= 0 && pos.x <= Screen.width && pos.y >= 0 && pos.y <= Screen.height;
            }
        }

        public bool InVision()
        {
            Role role = Player.player.role;
            Vector3 dir = transform.position - role.roleCamera.transform.position;
            // The distance is measured from the camera, not the role. The angle is unsigned, so a
            // visionFov of 90 accepts directions up to 45 degrees from forward on any side.
            return dir.magnitude <= role.visionDistance && Vector3.Angle(role.roleCamera.transform.forward, dir) <= role.visionFov / 2;
        }

        protected virtual void Start()
        {
            // These values describe the prop's placement when Start runs, so any later reparenting
            // does not change them.
            parent = transform.parent;
            localPos = transform.localPosition;
            localAngle = transform.localEulerAngles;
        }

        public virtual void Update()
        {
            RefreshMarker();
        }

        private void RefreshMarker()
        {
            // The && chain short-circuits, so inCamera and InVision, which both read
            // Player.player.role, only run once the role is known to be non-null.
            ShowMarker(m_showInteractionUI && gameObject.activeInHierarchy && Player.player.role != null && inCamera && InVision());
        }

        private void OnDisable()
        {
            // A disabled object gets no Update, so its marker is removed here rather than left in
            // the UI list.
            ShowMarker(false);
        }

        private void ShowMarker(bool show)
        {
            InteractionUICtrl ui = InteractionUICtrl.Instance;
            // Nothing happens when there is no UI, or when the list already matches the wanted
            // state. This makes repeated calls with the same value harmless.
            if (ui == null || show == ui.refreshList.Exists(item => item.prop == this))
            {
                return;
            }
            if (show)
            {
                ui.AddTarget(this);
            }
            else
            {
                ui.RemoveTarget(this);
            }
        }

        public void AddUnlockProp(PropsModel prop)
        {
            // The prop becomes locked even when the given prop is already in the list.
            isLock = true;
            if (!unlockProp.Contains(prop))
            {
                unlockProp.Add(prop);
            }
        }

        public void PlayAudio(PropsAudio audio)
        {
            Singleton<AudioController>.Instance.PlayOneShot(audio.name, transform.position);
            Singleton<AIPerception>.Instance.AddSoundInPool(new SceneSoundInfo(transform.position, audio.soundRadius, audio.soundLenth));
        }

        public virtual void Interactive()
        {
        }

        public virtual void Interactive(PropsGameObj.ViewTakeProp prop)
        {
        }

        public virtual void Pick()
        {
        }

        public virtual void Take()
        {
        }

        public virtual void PutDown()
        {
        }

        public virtual void Use()
        {
        }

        public virtual void Discard()
        {
        }

        /// <summary>
        /// Calls onGetDispatchEvent(dispatchEvent) when the condition iD holds for this prop.
        /// </summary>
        public virtual void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
        }

        public virtual void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
        }

        public virtual void OnPropsCreate(PropsModel propsModel)
        {
        }

        public virtual void OnTakeProps(PropsModel props)
        {
        }
    }
}
