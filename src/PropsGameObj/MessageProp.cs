/*
 * A readable note that keeps m_message in the current language. Start subscribes to the language
 * controller's change event and applies the current language at once; OnDestroy unsubscribes. A
 * messageID missing from the table falls back to a placeholder, and any language other than
 * English gets the Chinese text. Picking the note opens the LookUpUI window.
 */
using FrameWork;
using FrameWork.UI;
using UnityEngine;
using UnityEngine.UI;

namespace PropsGameObj
{

    public class MessageProp : PropsView
    {
        string m_message = "信息提示-----";

        public string PropMessage
        {
            get
            {
                return m_message;
            }
        }

        public int messageID;   //根据表格来读取对应两个语言的信息

        protected override void Start()
        {
            base.Start();
            // Without an assigned lookPoint, the object's own transform is used as the view
            // target.
            if(lookPoint==null )
            lookPoint = gameObject.transform;//校正看向视角位置
            isLock = true;
            Singleton<LanguageController>.Instance.onLanguageChanged += OnLanguageChanged;
            OnLanguageChanged( Singleton<LanguageController>.Instance.currentLanguage);
        }
        /// <summary>
        /// 语言改变事件，需要对应的UI和LanguageID
        /// </summary>
        /// <param name="language"></param>
        void OnLanguageChanged(string language)
        {
            MessageLanguageChange(language);
        }

        void MessageLanguageChange(string language)
        {
            // An ID missing from the table leaves the fixed placeholder instead of throwing on the
            // dictionary lookup.
            if (!Singleton<LanguageController>.Instance.language.ContainsKey(messageID))
            {
                m_message = "信息提示";
                return;
            }
            switch (language)
            {
                case "Chinese":
                    m_message = Singleton<LanguageController>.Instance.language[messageID].chinese;
                    break;
                case "English":
                    m_message = Singleton<LanguageController>.Instance.language[messageID].english;
                    break;
                // Any language name but English, including unknown ones, gets the Chinese text.
                default:
                    m_message = Singleton<LanguageController>.Instance.language[messageID].chinese;
                    break;
            }
        }

        private void OnDestroy()
        {
            // Removing the handler stops the singleton from calling into this destroyed object on
            // later language changes.
            Singleton<LanguageController>.Instance.onLanguageChanged -= OnLanguageChanged;
        }

        public override void Pick()
        {
            Singleton<UIController>.Instance.Get(WinName.LookUpUI).Open(TweenerType.None);
            GameDebug.Log("MessageProp:"+ this.describe);
        }
    }
}
