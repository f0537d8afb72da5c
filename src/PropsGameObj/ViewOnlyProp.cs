/*
 * A prop the player can pick up and inspect but not keep. Interactive leads to Pick, which swaps
 * to the high-poly model and parents the prop under the Battle3D UI node at viewDistance. Pick
 * also moves every child to the ViewProp layer, registers the prop as the backpack's showProp,
 * adds the LookUp buff, dispatches the model event and logs analytics. PutDown reverses the model
 * swap and the layers, then restores the stored parent, local position and angle. Events "8" and
 * "9" hide or show the prop after a delay.
 */
using System;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;

namespace PropsGameObj
{
    public class ViewOnlyProp : PropsView
    {
        public float viewDistance = 1f;

        public GameObject lowPolygon;

        public GameObject highPolgon;

        /// <summary>
        /// Target active state for the next SwitchActive. A later event overwrites it before
        /// earlier delayed calls run.
        /// </summary>
        private bool nextState = true;

        /// <summary>
        /// The high-poly model is hidden only when a low-poly one exists, so a prop with only
        /// highPolgon keeps showing it.
        /// </summary>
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
            // Reparenting comes before the layer change, so every transform under the prop,
            // including itself, is moved to ViewProp.
            Util.SetParentZero(base.transform, Singleton<UIController>.Instance.component.Battle3D);
            Transform[] componentsInChildren = base.transform.GetComponentsInChildren<Transform>();
            foreach (Transform child in componentsInChildren)
            {
                child.gameObject.layer = LayerMask.NameToLayer("ViewProp");
            }
            // The backpack control is given this prop as the one being shown.
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().showProp = this;
            Singleton<UIController>.Instance.component.Battle3D.localPosition = new Vector3(0f, 0f, viewDistance);
            Player.player.role.AddBuff(BuffID.LookUp, 0f);
            if (model != null)
            {
                model.DispatchEvent();
            }
            Singleton<AnalyticsManager>.Instance.CheckProp(AnalyticsManager.EventType.CheckProp, m_name.ToString());
        }

        /// <summary>
        /// Puts the prop back using the parent, localPos and localAngle fields kept by the base
        /// view.
        /// </summary>
        public override void PutDown()
        {
            if (lowPolygon != null)
            {
                lowPolygon.SetActive(true);
                if (highPolgon != null)
                {
                    highPolgon.SetActive(false);
                }
            }
            Transform[] componentsInChildren = base.transform.GetComponentsInChildren<Transform>();
            foreach (Transform child in componentsInChildren)
            {
                child.gameObject.layer = 0;
            }
            // Children are set to layer 0, not to the layers they had before Pick.
            base.transform.parent = parent;
            base.transform.localPosition = localPos;
            base.transform.localEulerAngles = localAngle;
        }

        public override void Interactive()
        {
            base.Interactive();
            Pick();
        }

        /// <summary>
        /// Only condition ID "2" is passed on; other IDs are ignored.
        /// </summary>
        public override void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "2")
            {
                onGetDispatchEvent(dispatchEvent);
            }
        }

        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            switch (eventID)
            {
                // "8" hides after arg1 seconds and "9" shows. Both share nextState, so an "8" then
                // a "9" before the first delay ends make both pending calls show the prop.
                case "8":
                    {
                        float time = 0f;
                        // If arg1 does not parse, time stays 0 and the switch is not delayed.
                        float.TryParse(arg1, out time);
                        nextState = false;
                        Invoke("SwitchActive", time);
                        break;
                    }
                case "9":
                    {
                        float time = 0f;
                        float.TryParse(arg1, out time);
                        nextState = true;
                        Invoke("SwitchActive", time);
                        break;
                    }
            }
        }

        /// <summary>
        /// Invoked by name from OnEventGet; the name string must match this method.
        /// </summary>
        private void SwitchActive()
        {
            base.gameObject.SetActive(nextState);
        }
    }
}
