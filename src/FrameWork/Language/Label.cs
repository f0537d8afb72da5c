/*
 * Shows localized text on a Text component on the same GameObject, looked up by Key in
 * LanguageController's table, and redraws whenever the controller raises onLanguageChanged. It
 * subscribes in Awake, applies the current language in Start and unsubscribes in OnDestroy.
 * ExecuteInEditMode makes this also run in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork.Language
{
    [ExecuteInEditMode]
    public class Label : MonoBehaviour
    {
        public int Key;
        public Text text;

        void Awake()
        {
            text = GetComponent<Text>();
            Singleton<LanguageController>.Instance.onLanguageChanged += OnLanguageChanged;
        }

        void Start()
        {
            OnLanguageChanged(Singleton<LanguageController>.Instance.currentLanguage);
        }

        public void OnLanguageChanged(string lang)
        {
            // A key missing from the table shows placeholder text instead of throwing.
            if (!Singleton<LanguageController>.Instance.language.ContainsKey(Key))
            {
                text.text = "文本丢失了";
                return;
            }
            switch (lang)
            {
                case "Chinese":
                    text.text = Singleton<LanguageController>.Instance.language[Key].chinese;
                    break;
                case "English":
                    text.text = Singleton<LanguageController>.Instance.language[Key].english;
                    break;
                // Any language other than English falls back to the Chinese string.
                default:
                    text.text = Singleton<LanguageController>.Instance.language[Key].chinese;
                    break;
            }
        }

        private void OnDestroy()
        {
            Singleton<LanguageController>.Instance.onLanguageChanged -= OnLanguageChanged;
        }
    }
}
