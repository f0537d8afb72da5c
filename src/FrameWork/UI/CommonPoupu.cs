/*
 * Fills and shows a popup. Awake wires each button once to call the action at the same index in
 * m_options. Open replaces that array on every call, so a click always runs the option from the
 * latest Open. Buttons past the option count are hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork.UI
{
    /// <summary>
    /// The shared popup: title, picture (by index into sprites), content and one button per option;
    /// texts by language id.
    /// </summary>
    public class CommonPoupu : MonoBehaviour
    {
        public class ButtonOption
        {
            public int textId;
            public Action action;
            public Color color;

            public ButtonOption(int textId, Action action, Color color)
            {
                this.textId = textId;
                this.action = action;
                this.color = color;
            }
        }

        public Text title;
        public Image icon;
        public Text content;
        public Sprite[] sprites;
        public UIBtnBase[] buttons;
        public Text[] buttonTexts;
        private ButtonOption[] m_options;

        private void Awake()
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                // A per-iteration copy is needed because the for variable is shared, and every
                // lambda would otherwise see buttons.Length.
                int id = i;
                buttons[i].AddListener(() => m_options[id].action());
            }
        }

        public void Open(int title, int sprite, int content, int popupType, params ButtonOption[] buttonOption)
        {
            m_options = buttonOption;
            this.title.text = LanguageController.Instance.GetContent(title);
            this.content.text = LanguageController.Instance.GetContent(content);
            // sprite must be a valid index into sprites.
            icon.sprite = sprites[sprite];
            for (int i = 0; i < buttons.Length; i++)
            {
                // Options beyond buttons.Length get no button and are ignored.
                buttons[i].gameObject.SetActive(i < buttonOption.Length);
                if (i < buttonOption.Length)
                {
                    buttonTexts[i].text = LanguageController.Instance.GetContent(buttonOption[i].textId);
                    buttons[i].GetComponent<Image>().color = buttonOption[i].color;
                }
            }
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
