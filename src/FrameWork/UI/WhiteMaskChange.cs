using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork.UI
{
    /// <summary>
    /// Full-screen white flash.
    /// </summary>
    public class WhiteMaskChange : MonoBehaviour
    {
        public Image mask;
        private Tweener m_tweener;

        /// <summary>
        /// Role event 24: the screen flashes white and clears over time seconds.
        /// </summary>
        public void Event24(float time)
        {
            m_tweener.Kill();
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            mask.color = Color.white;
            m_tweener = mask.DOFade(0, time).OnComplete(() => gameObject.SetActive(false));
        }
    }
}
