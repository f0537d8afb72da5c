/*
 * Keeps a stack of UI windows whose last entry is the current window, a table of one model per
 * WinName filled by Init, and a set of freeze keys that keeps a shared mask shown while any key
 * remains. Init must run before Get or anything that uses component, because it fills the window
 * table and replaces the shared component. The freeze calls purge dead keys first, show the mask
 * when a new key is added, and hide it once the set is empty. ResoutUi rebuilds the stack from a
 * UIOption and opens only its top window, and LoadUI loads prefabs through ResMgr with the
 * caller's callback carried as an extra argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using FrameWork;

namespace FrameWork.UI
{
    /// <summary>
    /// Records one window's opening request: which window, which tween, whether it is hidden, and
    /// the arguments handed to it.
    /// </summary>
    public struct WinActionInfo
    {
        public WinName  name;
        public TweenerType tweenType;
        public bool isHide;
        public object[] args;

        public WinActionInfo(WinName name, TweenerType tweenType, bool isHide, object[] args)
        {
            this.name = name;
            this.tweenType = tweenType;
            this.isHide = isHide;
            this.args = args;
        }
    }

    public class UIOption
    {
        public Dictionary<WinName, object[]> optionDic = new Dictionary<WinName, object[]>();
        public TweenerType tweenType;
        /// <summary>
        /// Keeps the arguments from the first Add for a name; later calls with the same name are
        /// ignored and do not overwrite them.
        /// </summary>
        public void Add(WinName name, params object[] args)
        {
            if (!optionDic.ContainsKey(name))
            {
                optionDic.Add(name, args);
            }
        }
    }

    public sealed class UIController : Singleton<UIController>
    {

        /// <summary>
        /// Window stack; its last element is what currentUI returns and what SortUI raises to the
        /// top.
        /// </summary>
        private List<UIModel> m_winPool = new List <UIModel>();           // 窗体池
     
      
        /// <summary>
        /// Keys currently locking the UI; the mask stays visible while this list is non-empty.
        /// </summary>
        private List<object> m_freezeList = new List<object>();
        private List<WinActionInfo> m_recordWin = new List<WinActionInfo>();
        public List<UIModel> winList { get { return m_winPool; } }
        public event Action<WinName> onOpenUI;
        UICommpont m_component = new UICommpont();
        /// <summary>
        // 公共组件
        /// </summary>
        public UICommpont component { get { return m_component; } }

        /// <summary>
        ///界面是否处于锁定状态
        /// </summary>
        public bool isFreezed { get { if (m_freezeList.Count != 0) return true; return false; } }

        /// <summary>
        /// 当前窗口
        /// </summary>
        public UIModel currentUI { get { if (m_winPool.Count > 0) return m_winPool[m_winPool.Count - 1]; return null; } }

        /// <summary>
        /// 窗口数量
        /// </summary>
        public int WinCount { get { return m_winPool.Count; } }
        public bool isLoading { get; set; }

        public event Action OnUIMgrInitComplete;
        /// <summary>
        /// Builds one UIModel per index from 0 to the count of WinName names, so every enum member
        /// gets a model only if the values run from 0 with no gaps; a second call throws because
        /// Dictionary.Add rejects keys that already exist.
        /// </summary>
        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            //初始化UIWin数据
            for (int i = 0; i < Enum.GetNames(typeof(WinName)).Length; i++)
            {
                UIModel model = new UIModel((WinName)(i));
                m_windows.Add((WinName)(i), model);
            }
            m_component = new UICommpont();
            m_component.parent3D.OnGameStart(process);
            // Handlers run once m_component is replaced, so they see the instance that stays.
            OnUIMgrInitComplete?.Invoke();
            process.SetComplete();
            return process;
        }

        /// <summary>
        /// 锁定UI
        /// </summary>
        /// <param name="key">锁定内容</param>
        public void FreezeUI(object key)
        {
            // Dead keys are purged first so that a destroyed owner left in the list does not keep
            // the mask on.
            ClearFreezeList();
            if (!m_freezeList.Contains(key))
            {
                m_freezeList.Add(key);

                Util.OnActive(m_component.Mask.gameObject, true);
            }
        }

        /// <summary>
        /// 锁定UI
        /// </summary>
        /// <param name="key">锁定内容</param>
        public Tweener FreezeUI(object key,Color startColor, Color endColor, float duration)
        {
            ClearFreezeList();
            // If the key is already held, nothing changes and null is returned, so callers must
            // check before chaining on the tween.
            if (!m_freezeList.Contains(key))
            {
                m_freezeList.Add(key);
                Util.OnActive(m_component.Mask.gameObject, true);
                m_component.Mask.color = startColor;
                // The mask takes startColor at once, and the returned DOTween tweener fades it to
                // endColor over duration seconds.
                return m_component.Mask.DOColor(endColor, duration);
            }
            return null;
        }

        /// <summary>
        /// 解锁UI
        /// </summary>
        /// <param name="key"></param>
        public void UnFreezeUI(object key)
        {
            ClearFreezeList();
            if (m_freezeList.Contains(key))
            {
                m_freezeList.Remove(key);
            }

            // The mask is hidden and made fully transparent only when no key remains, even if this
            // key was never present; while other holders remain, it stays shown.
            if (m_freezeList.Count == 0)
            {
                Util.OnActive(m_component.Mask.gameObject, false);
                m_component.Mask.color = new Color(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Drops keys that have become null or been destroyed so they do not keep the mask shown.
        /// </summary>
        private void ClearFreezeList()
        {
            for (int i = 0; i < m_freezeList.Count; i++)
            {
                // Equals(null) catches UnityEngine.Object instances that were destroyed but are
                // still non-null references, because Unity overrides equality for them.
                if (m_freezeList[i] == null || m_freezeList[i].Equals(null))
                {
                    // i-- makes the loop revisit the slot that the next element shifts into: for
                    // [a, null, b], removing at 1 sets i to 0, and the increment then checks b at
                    // 1.
                    m_freezeList.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        public void Back()
        {
            if (currentUI != null)
            {
                // Only asks the active top view to exit; the stack itself is not changed here.
                if (currentUI.isActive)
                {
                    currentUI.viewBase.OnExit();
                }
            }
        }

        public void SortUI()
        {
            // Requires a non-empty stack. The mask is moved after the window so that, as the last
            // sibling, it draws above it.
            currentUI.gameObject.transform.SetAsLastSibling();
            m_component.Mask.transform.SetAsLastSibling();
        }

        public void LoadUI(WinName name, Action<UIViewBase> callBack)
        {
            string path = GetUIPrefabPath(name);
            // The callback is passed as the extra argument, and OnLoadView casts arg2[0] back to
            // this callback type.
            ResMgr.Instance. PreloadPrefab<UIViewBase>(path, OnLoadView, callBack);
        }

        private void OnLoadView(UIViewBase prefab, object[] arg2)
        {
            ((Action<UIViewBase>)arg2[0])?.Invoke(prefab);
        }

        //根据ID和需求动态卸载UI
        public void UnLoadUI(WinName name)
        {
            // Destroys the model's game object but leaves the model in the window table and the
            // stack.
            GameObject.Destroy(Get(name).gameObject);
        }

        //卸载所有UI
        public void UnLoadAllUI()
        {            
            // Empties only the stack; game objects and the per-name models stay.
            winList.Clear();
        }

        //设置窗体路径；
        private string  GetUIPrefabPath(WinName name)
        {
            // Joins "UI" with the enum member's name, so a member named X maps to "UI/X".
            return string.Join("/", "UI", name);
        }

        Dictionary<WinName, UIModel> m_windows = new Dictionary<WinName, UIModel>();

        //动态查找UI
        public UIModel Get(WinName win)
        {
            // Throws KeyNotFoundException for any name Init did not register, including every call
            // made before Init.
            return m_windows[win];
        }

        /// <summary>
        /// 设置first Tag
        /// </summary>
        public void SetFirstWin ()
        {
            currentUI.isFirstTag = true;
        }

        public void OnOpenUI(WinName win)
        {
            onOpenUI?.Invoke(win);
        }


        //打开通用窗口
        public void OpenCommonPopup(int title, int sprite, int content, int popupType, params CommonPoupu.ButtonOption [] buttonOption)
        {
            component.commonPopup.Open(title, sprite, content, popupType, buttonOption);
        }

        //3D转UI
        public Vector2 Convert3DToUI(Camera camera, Vector3 pos)
        {
            if (camera == null)
                return Vector2.zero;
            Vector2 localPoint;
            // The world point becomes a screen point through the given camera, then a point local
            // to the canvas rect through the canvas's own camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(component.UICanvas.transform as RectTransform, camera.WorldToScreenPoint(pos), component.UICanvas.worldCamera, out localPoint);
            return localPoint;
        }

        public void ResoutUi(UIOption option)
        {
            // The stack is rebuilt in the dictionary's enumeration order with every window marked
            // not hidden; only the last one is opened, and an empty option throws at the index
            // below.
            winList.Clear();
            foreach (var kv in option.optionDic)
            {
                var win = this.Get(kv.Key);
                win.actionInfo = new WinActionInfo() { args = kv.Value, isHide = false, name = kv.Key, tweenType = option.tweenType };
                winList.Add(win);
            }

            var lastWin = winList[winList.Count - 1];
            lastWin.Open(option.tweenType, lastWin.winName);
        }

        public void OpenLoading(bool showLoading = false)
        {
            component.UiLoading.Open(showLoading);
        }

        public void CloseLoading(float defaultTime = 0.5f, Action callback = null)
        {
            component.UiLoading.Close(defaultTime, callback);
        }


    }
}
