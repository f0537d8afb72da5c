/*
 * A prop that can be inspected, taken into the backpack, and used on or unlock another prop. Props
 * pair up when they share arg1 and their arg2 values differ by exactly one. On creation, the one
 * with the lower arg2 stores the other as an unlock prop. While locked, Interactive records this
 * model as the backpack's interactionProp and adds the Knapsack buff. Interactive(prop) then
 * unlocks on an arg1 match, consumes the offered prop and re-runs Interactive after 0.5 seconds,
 * which picks this prop up if it can be interacted with. Events "8" and "9" hide or show the prop
 * after a delay.
 */
using System;
using System.Collections;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;

namespace PropsGameObj
{
    public class ViewTakeProp : PropsView
    {
        public Sprite icon;

        public int useCount = 1;

        public float viewDistance = 1f;

        public GameObject lowPolygon;

        public GameObject highPolgon;

        public bool isMultiply;

        protected override void Start()
        {
            base.Start();
            if (lowPolygon != null)
            {
                lowPolygon.SetActive(true);
                if (highPolgon != null)
                {
                    highPolgon.SetActive(false);
                }
            }
        }

        public override void Pick()
        {
            if (highPolgon != null)
            {
                highPolgon.SetActive(true);
                if (lowPolygon != null)
                {
                    lowPolygon.SetActive(false);
                }
            }
            Util.SetParentZero(base.transform, Singleton<UIController>.Instance.component.Battle3D);
            Transform[] componentsInChildren = base.transform.GetComponentsInChildren<Transform>();
            foreach (Transform child in componentsInChildren)
            {
                child.gameObject.layer = LayerMask.NameToLayer("ViewProp");
            }
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().showProp = this;
            Singleton<UIController>.Instance.component.Battle3D.localPosition = new Vector3(0f, 0f, viewDistance);
            Player.player.role.AddBuff(BuffID.LookUp, 0f);
            if (model != null)
            {
                model.DispatchEvent();
            }
        }

        public override void Take()
        {
            // The sound coroutine runs on GamePlay because this object is deactivated a few lines
            // below, which would stop a coroutine running here.
            MonoSingleton<GamePlay>.Instance.StartCoroutine(TakeAudio());
            GameDebug.Log("ViewTakeProp Take:" + PropName);
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().AddProp(this);
            base.gameObject.SetActive(false);
            // The transform is captured after reparenting, so later HideProp and PutDown calls
            // return the prop to the props holder rather than its scene spot.
            Util.SetParentZero(base.transform, Singleton<BattleController>.Instance.propsTransform);
            parent = base.transform.parent;
            localPos = base.transform.localPosition;
            localAngle = base.transform.localEulerAngles;
            Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().Take(model);
            Singleton<AnalyticsManager>.Instance.PickProp(m_name.ToString());
            Singleton<AnalyticsManager>.Instance.PickProp(AnalyticsManager.EventType.TakeProp, m_name.ToString());
        }

        private IEnumerator TakeAudio()
        {
            yield return new WaitForSeconds(0.2f);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.TakeProp);
        }

        /// <summary>
        /// A locked prop only records itself for the backpack; it is picked up only once it is
        /// unlocked and canInteraction is set.
        /// </summary>
        public override void Interactive()
        {
            if (isLock)
            {
                inActivity = true;
                Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp = model;
                Player.player.role.AddBuff(BuffID.Knapsack, 0f);
            }
            if (canInteraction && !isLock)
            {
                Pick();
            }
        }

        public override void Interactive(ViewTakeProp prop)
        {
            // Props match on arg1; only a matching prop is used.
            if (prop.model.info.arg1 == model.info.arg1)
            {
                // The offered prop is used, and the first pending unlock entry is dropped,
                // whichever prop it was.
                prop.Use();
                isLock = false;
                if (unlockProp.Count > 0)
                {
                    unlockProp.RemoveAt(0);
                }
                // After the delay, Interactive runs again with isLock false, so it goes to Pick if
                // canInteraction is true.
                StartCoroutine(WaitInteractive());
            }
            // The offered prop is hidden and inActivity cleared even when arg1 does not match.
            prop.HideProp();
            inActivity = false;
        }

        private IEnumerator WaitInteractive()
        {
            yield return new WaitForSeconds(0.5f);
            Interactive();
        }

        /// <summary>
        /// Props with an empty arg1 never pair.
        /// </summary>
        public override void OnPropsCreate(PropsModel propsModel)
        {
            if (string.IsNullOrEmpty(propsModel.info.arg1))
            {
                return;
            }
            // With this prop at arg1 "k", arg2 "1": a new "k"/"2" is added to this prop's unlock
            // list, and a new "k"/"0" receives this prop in its own list. Any other arg2 pairs
            // with neither.
            if (model.info.arg1 == propsModel.info.arg1 && Mathf.Abs(Util.ToInt(propsModel.info.arg2) - Util.ToInt(model.info.arg2)) == 1)
            {
                if (Util.ToInt(propsModel.info.arg2) > Util.ToInt(model.info.arg2))
                {
                    AddUnlockProp(propsModel);
                    return;
                }
                propsModel.view.AddUnlockProp(model);
            }
        }

        public override void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "2")
            {
                onGetDispatchEvent(dispatchEvent);
            }
        }

        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            if (eventID == "8")
            {
                // The delays run on BattleController, so WaitShow can still activate this object
                // after it has been deactivated.
                Singleton<BattleController>.Instance.StartCoroutine(WaitHide(Util.ToFloat(arg1)));
            }
            if (eventID == "9")
            {
                Singleton<BattleController>.Instance.StartCoroutine(WaitShow(Util.ToFloat(arg1)));
            }
        }

        private IEnumerator WaitShow(float time)
        {
            yield return new WaitForSeconds(time);
            base.gameObject.SetActive(true);
        }

        private IEnumerator WaitHide(float time)
        {
            yield return new WaitForSeconds(time);
            base.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows a taken, inactive prop in the inspect view without swapping models or setting
        /// showProp.
        /// </summary>
        public void ShowProp()
        {
            Util.SetParentZero(base.transform, Singleton<UIController>.Instance.component.Battle3D);
            Transform[] componentsInChildren = base.transform.GetComponentsInChildren<Transform>();
            foreach (Transform child in componentsInChildren)
            {
                child.gameObject.layer = LayerMask.NameToLayer("ViewProp");
            }
            Singleton<UIController>.Instance.component.Battle3D.localPosition = new Vector3(0f, 0f, viewDistance);
            base.gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns the prop under the parent stored by Take, resets layers to 0 and hides it.
        /// </summary>
        public void HideProp()
        {
            Util.SetParentZero(base.transform, parent);
            Transform[] componentsInChildren = base.transform.GetComponentsInChildren<Transform>();
            foreach (Transform child in componentsInChildren)
            {
                child.gameObject.layer = 0;
            }
            base.gameObject.SetActive(false);
        }

        public override void OnTakeProps(PropsModel props)
        {
            GameDebug.Log(PropName + ":Take Something;ID:" + model.ID);
            // Interaction is enabled only when the taken prop is this prop's pair, with the same
            // arg1 and arg2 one away.
            if (model.info.arg1 == props.info.arg1 && Mathf.Abs(Util.ToInt(props.info.arg2) - Util.ToInt(model.info.arg2)) == 1)
            {
                canInteraction = true;
            }
        }

        /// <summary>
        /// True when the prop picked for interaction has the same arg1 and an arg2 one away from
        /// this prop's, the same pairing rule used in OnPropsCreate.
        /// </summary>
        public virtual bool canUse()
        {
            bool canUse = false;
            // With no interactionProp set, the result is false.
            if (Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp != null && Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp.info.arg1 == model.info.arg1 && Mathf.Abs(Util.ToInt(model.info.arg2) - Util.ToInt(Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp.info.arg2)) == 1)
            {
                canUse = true;
            }
            return canUse;
        }
    }
}
