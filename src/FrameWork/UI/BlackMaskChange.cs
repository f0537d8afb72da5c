using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork.UI
{
    /// <summary>
    /// Full-screen black cover for deaths and revivals, with the death text and the end text.
    /// </summary>
    public class BlackMaskChange : MonoBehaviour
    {
        public Image mask;
        public GameObject text;
        public GameObject endText;
        private Tweener m_tweener;

        public void Open(float time)
        {
            Show(0);
            m_tweener = mask.DOFade(1, time);
        }

        public void Close(float time)
        {
            m_tweener.Kill();
            text.SetActive(false);
            endText.SetActive(false);
            m_tweener = mask.DOFade(0, time).OnComplete(() => gameObject.SetActive(false));
        }

        public void Black()
        {
            Show(1);
        }

        /// <summary>
        /// Waking up: from black the screen clears over time seconds.
        /// </summary>
        public void Resurrection(float time)
        {
            Show(1);
            Close(time);
        }

        public void ShowText()
        {
            text.SetActive(true);
        }

        public void ShowEndText()
        {
            endText.SetActive(true);
        }

        private void Show(float alpha)
        {
            m_tweener.Kill();
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            mask.color = new Color(0, 0, 0, alpha);
        }
    }
}
