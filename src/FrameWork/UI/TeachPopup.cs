using UnityEngine;

namespace FrameWork.UI
{
    /// <summary>
    /// Tutorial popup: pages holds one page per TeachType, in the enum's order.
    /// </summary>
    public class TeachPopup : MonoBehaviour
    {
        public enum TeachType
        {
            hp,
            hide,
            throwProp
        }

        public GameObject[] pages;
        public UIBtnBase closeBtn;

        private void Awake()
        {
            closeBtn.AddListener(() => gameObject.SetActive(false));
        }

        public void Open(TeachType type)
        {
            for (int i = 0; i < pages.Length; i++)
                pages[i].SetActive(i == (int)type);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }
    }
}
