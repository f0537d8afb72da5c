/*
 * Drives one window. Open stores actionInfo and then either shows the existing view or asks
 * UIController to load the prefab, instantiating it in the callback. Show and Close both go
 * through Play. Show moves the model to the end of UIController.winList before SortUI, while Close
 * removes it from the list. Play kills any previous tween first, so an open and a close in quick
 * succession do not fight over the same view.
 */
using DG.Tweening;
using UnityEngine;

namespace FrameWork.UI
{
    /// <summary>
    /// One window: loads its view once under the UI canvas, keeps the window stack and plays the
    /// open and close tweens.
    /// </summary>
    public class UIModel
    {
        private const float TWEEN_TIME = 0.3f;
        private WinName m_winName;
        private UIViewBase m_viewBase;
        private Tweener m_tweener;

        public WinActionInfo actionInfo;
        public bool isFirstTag;
        public bool isActive { get; private set; }
        public WinName winName { get { return m_winName; } }
        public UIViewBase viewBase { get { return m_viewBase; } }
        public GameObject gameObject { get { return m_viewBase == null ? null : m_viewBase.gameObject; } }

        public UIModel(WinName name)
        {
            m_winName = name;
        }

        public T GetEntityBase<T>() where T : UIViewBase
        {
            return m_viewBase as T;
        }

        public void Open(TweenerType type = TweenerType.None, params object[] args)
        {
            // actionInfo is stored before the view exists because Show reads its tween type and
            // args when the view is ready.
            actionInfo = new WinActionInfo(m_winName, type, false, args);
            if (m_viewBase != null)
            {
                Show();
                return;
            }
            UIController.Instance.LoadUI(m_winName, OnLoadView);
        }

        private void OnLoadView(UIViewBase prefab)
        {
            m_viewBase = Object.Instantiate(prefab, UIController.Instance.component.UICanvas.transform, false);
            m_viewBase.Init(this);
            Show(false);
        }

        /// <summary>
        /// A view just made gets its first Refresh from its Start.
        /// </summary>
        private void Show(bool refresh = true)
        {
            // Removing and then re-adding leaves exactly one entry, placed last in the window
            // stack.
            UIController.Instance.winList.Remove(this);
            UIController.Instance.winList.Add(this);
            isActive = true;
            m_viewBase.gameObject.SetActive(true);
            m_viewBase.OnOpenStart();
            if (refresh)
                m_viewBase.Refresh(actionInfo.args);
            // Sorting runs after winList is updated so the new order includes this window.
            UIController.Instance.SortUI();
            Play(actionInfo.tweenType, true, m_viewBase.OnShowStart);
            UIController.Instance.OnOpenUI(m_winName);
        }

        public void Close(TweenerType type)
        {
            // The window leaves the stack even when already inactive; only the tween and callbacks
            // are skipped.
            UIController.Instance.winList.Remove(this);
            if (!isActive)
                return;
            isActive = false;
            m_viewBase.OnCloseStart();
            Play(type, false, () =>
            {
                m_viewBase.gameObject.SetActive(false);
                m_viewBase.OnCloseComplete();
            });
        }

        /// <summary>
        /// Opening starts from the hidden side (faded out, scaled to zero or a screen away) and
        /// comes to rest; closing goes the other way. The tweens run on unscaled time.
        /// </summary>
        private void Play(TweenerType type, bool open, TweenCallback complete)
        {
            m_tweener.Kill();
            Transform trans = m_viewBase.transform;
            CanvasGroup group = m_viewBase.GetComponent<CanvasGroup>();
            if (open)
            {
                // Resetting here lets a window closed one way reopen another way. After a Scale
                // close the scale is zero, and a Fade open without this reset would stay
                // invisible.
                trans.localScale = Vector3.one;
                trans.localPosition = Vector3.zero;
                if (group != null)
                    group.alpha = 1;
            }
            Vector3 side = Vector3.zero;
            switch (type)
            {
                case TweenerType.Fade:
                    if (group == null)
                        group = m_viewBase.gameObject.AddComponent<CanvasGroup>();
                    // The start value is set explicitly so the fade always covers the full 0 to 1
                    // range.
                    group.alpha = open ? 0 : 1;
                    m_tweener = group.DOFade(open ? 1 : 0, TWEEN_TIME);
                    break;
                case TweenerType.Scale:
                    trans.localScale = open ? Vector3.zero : Vector3.one;
                    m_tweener = trans.DOScale(open ? Vector3.one : Vector3.zero, TWEEN_TIME);
                    break;
                case TweenerType.Left:
                    // The offset is one full screen in local units: Left on a 1920-wide screen
                    // starts the open at x = -1920.
                    side = Vector3.left * Screen.width;
                    break;
                case TweenerType.Right:
                    side = Vector3.right * Screen.width;
                    break;
                case TweenerType.Up:
                    side = Vector3.up * Screen.height;
                    break;
                case TweenerType.Down:
                    side = Vector3.down * Screen.height;
                    break;
                // None and any other type skip the tween and call complete at once, so a close
                // with None hides the view immediately.
                default:
                    complete();
                    return;
            }
            if (side != Vector3.zero)
            {
                trans.localPosition = open ? side : Vector3.zero;
                m_tweener = trans.DOLocalMove(open ? Vector3.zero : side, TWEEN_TIME);
            }
            // Because the tween ignores timeScale, windows still animate while the game is paused.
            m_tweener.SetUpdate(true).OnComplete(complete);
        }
    }
}
