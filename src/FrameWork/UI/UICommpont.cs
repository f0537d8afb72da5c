/*
 * Locates or creates the shared UI parts in its constructor, and the order matters. UICanvas comes
 * first because the popups and masks are looked up under it. parent3D must exist before UICamera,
 * and UICamera before Battle3D.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork.UI
{
    /// <summary>
    /// The shared UI parts. Each is found by name and, when absent, made from the plain prefab
    /// UI/&lt;name&gt; (else a bare object carrying the part). Roots live through scene loads.
    /// </summary>
    public class UICommpont
    {
        public Canvas UICanvas;
        public UIParent3D parent3D;
        public Camera UICamera;
        public Transform Battle3D;
        public Image PlayerHPMask1;
        public CanvasGroup PlayerHPMask2;
        public BlackMaskChange BlackMaskChange;
        public WhiteMaskChange WhiteMaskChange;
        public UILoading UiLoading;
        public CommonPoupu commonPopup;
        public TeachPopup teachPopup;
        public Image Mask;

        public UICommpont()
        {
            UICanvas = Get<Canvas>("UICanvas", null, true);
            parent3D = Get<UIParent3D>("UI3D", null, true);
            UICamera = Get<Camera>("UICamera", parent3D.transform, true);
            Battle3D = Get<Transform>("Battle3D", UICamera.transform, true);
            Transform root = UICanvas.transform;
            PlayerHPMask1 = Get<Image>("PlayerHPMask1", root, false);
            PlayerHPMask2 = Get<CanvasGroup>("PlayerHPMask2", root, false);
            BlackMaskChange = Get<BlackMaskChange>("BlackMaskChange", root, false);
            WhiteMaskChange = Get<WhiteMaskChange>("WhiteMaskChange", root, false);
            UiLoading = Get<UILoading>("UiLoading", root, false);
            commonPopup = Get<CommonPoupu>("CommonPoupu", root, false);
            teachPopup = Get<TeachPopup>("TeachPopup", root, false);
            Mask = Get<Image>("Mask", root, false);
        }

        private static T Get<T>(string name, Transform parent, bool active) where T : Component
        {
            // With a parent, Transform.Find looks only at direct children by that name. Without
            // one, GameObject.Find searches the loaded scenes and returns only active objects, so
            // an inactive root counts as absent and a new one is made.
            Transform trans = parent != null ? parent.Find(name) : GameObject.Find(name)?.transform;
            if (trans == null)
            {
                T prefab = Resources.Load<T>("UI/" + name);
                GameObject go = prefab != null ? Object.Instantiate(prefab).gameObject : new GameObject();
                go.name = name;
                // The component is added when the prefab lacked it or no prefab was found.
                if (go.GetComponent<T>() == null)
                    go.AddComponent<T>();
                // Only parentless objects are marked to survive scene loads. Children go with
                // their root.
                if (parent == null)
                    Object.DontDestroyOnLoad(go);
                else
                    go.transform.SetParent(parent, false);
                // Only newly made parts get this state: the roots start active and the rest start
                // hidden. A part that was found keeps its own active state.
                go.SetActive(active);
                trans = go.transform;
            }
            return trans.GetComponent<T>();
        }
    }
}
