using System.Collections.Generic;
using FrameWork.Battle;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// One prop of the level: the settings of the current node and the view loaded from
    /// PropsItem/&lt;name&gt;. A loaded view hears the props' events through its model.
    /// </summary>
    public class PropsModel : IObjectModel<PropsView>
    {
        public int ID { get; private set; }
        public PropsInfoItem info { get; private set; }
        public PropsView view { get; set; }
        public bool isActive { get { return view != null; } }
        /// <summary>
        /// Set once the player has used the prop up; a node restart reloads such props.
        /// </summary>
        public bool playerTake { get; set; }
        /// <summary>
        /// How often each dispatch event and event argument has been sent.
        /// </summary>
        private Dictionary<object, int> m_sendCount = new Dictionary<object, int>();

        public PropsModel(int id)
        {
            ID = id;
            EventCenter.GetEvent<GameEvent<string, PropsModel>>(ConstKey.Event_PropsEvent).Register(OnPropsEvent);
            EventCenter.GetEvent<GameEvent<PropsModel>>(ConstKey.Event_PropsTake).Register(OnTakeProps);
            EventCenter.GetEvent<GameEvent<PropsModel>>(ConstKey.Event_PropsCreat).Register(OnPropsCreate);
        }

        /// <summary>
        /// New reloads the view, Delete unloads it, Stay and Modify keep a loaded view (Modify
        /// moves it). A prop without a view gets one unless it is deleted or stays as it is.
        /// </summary>
        public void ChangeInfo(PropsInfoItem info, Transform parent)
        {
            this.info = info;
            if (isActive && (info.inheritState == InHeritState.New || info.inheritState == InHeritState.Delete))
            {
                UnloadView();
            }
            if (info.inheritState == InHeritState.Delete)
            {
                return;
            }
            if (!isActive && info.inheritState != InHeritState.Stay)
            {
                LoadView(parent);
            }
            else if (info.inheritState == InHeritState.Modify)
            {
                Place(parent);
            }
        }

        public void LoadView(Transform parent)
        {
            view = Object.Instantiate(Resources.Load<PropsView>(string.Format(ResourcePath.PROPS_OBJ, info.name)), parent);
            view.model = this;
            view.isActive = !info.isHide;
            Place(parent);
            BattleController.Instance.GetCtrl<BattlePropsCtrl>().OnPropsCreate(ID, this);
        }

        /// <summary>
        /// CreatWorld takes pos and dir as world values; the other states as local ones, under the
        /// view of prop creatParentID for CurrentExit.
        /// </summary>
        private void Place(Transform parent)
        {
            if (info.creatState == PropsCreatState.CurrentExit)
            {
                parent = BattleController.Instance.GetCtrl<BattlePropsCtrl>().GetProps(info.creatParentID).view.transform;
            }
            view.transform.SetParent(parent);
            if (info.creatState == PropsCreatState.CreatWorld)
            {
                view.transform.position = info.pos;
                view.transform.eulerAngles = info.dir;
            }
            else
            {
                view.transform.localPosition = info.pos;
                view.transform.localEulerAngles = info.dir;
            }
        }

        public void UnloadView()
        {
            Object.Destroy(view.gameObject);
            view = null;
        }

        /// <summary>
        /// Each dispatch event whose condition the view confirms sends its event arguments, each
        /// with its rate; a count above 0 caps how often an event or argument is sent.
        /// </summary>
        public void DispatchEvent()
        {
            foreach (PropsEvent e in info.dispatchEvent)
            {
                view.JudgePredicate(e.ID, OnPredicate, e, e.arg1, e.arg2);
            }
        }

        private void OnPredicate(PropsEvent e)
        {
            if (!CountSend(e, e.count))
            {
                return;
            }
            foreach (PropsEventArgs arg in e.eventArgs)
            {
                if (Tools.RandomValue(arg.rate) && CountSend(arg, arg.count))
                {
                    BattleController.Instance.GetCtrl<BattlePropsCtrl>().PropsSendEvent(e.ID, this, e, arg);
                }
            }
        }

        private bool CountSend(object key, int max)
        {
            int count;
            m_sendCount.TryGetValue(key, out count);
            if (max > 0 && count >= max)
            {
                return false;
            }
            m_sendCount[key] = count + 1;
            return true;
        }

        private void OnPropsEvent(string eventID, PropsModel source)
        {
            if (!isActive)
            {
                return;
            }
            foreach (PropsEvent e in info.registerEvent)
            {
                if (e.ID != eventID)
                {
                    continue;
                }
                foreach (PropsEventArgs arg in e.eventArgs)
                {
                    if (Tools.RandomValue(arg.rate))
                    {
                        view.OnEventGet(arg.ID, source, arg.arg1, arg.arg2);
                    }
                }
            }
        }

        private void OnTakeProps(PropsModel props)
        {
            if (isActive)
            {
                view.OnTakeProps(props);
            }
        }

        private void OnPropsCreate(PropsModel props)
        {
            if (isActive)
            {
                view.OnPropsCreate(props);
            }
        }
    }
}
