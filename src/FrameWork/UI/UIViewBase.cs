using UnityEngine;

namespace FrameWork.UI
{
    /// <summary>
    /// Base of every window view; UIModel runs the hooks in the order open, refresh, show, close.
    /// </summary>
    public class UIViewBase : MonoBehaviour
    {
        private UIModel m_model;

        public void Init(UIModel model)
        {
            m_model = model;
            OnChildStart();
        }

        private void Start()
        {
            Refresh(m_model.actionInfo.args);
        }

        protected virtual void OnChildStart() { }

        public virtual void OnOpenStart() { }

        public virtual void OnShowStart() { }

        public virtual void Refresh(params object[] args) { }

        public virtual void OnCloseStart() { }

        public virtual void OnCloseComplete() { }

        public virtual void OnExit(params object[] args)
        {
            m_model.Close(m_model.actionInfo.tweenType);
        }
    }
}
