using System;
using System.Collections;
using UnityEngine;

namespace FrameWork.UI
{
    /// <summary>
    /// Loading screen; the loading mark shows only when asked for.
    /// </summary>
    public class UILoading : MonoBehaviour
    {
        public GameObject loading;

        public void Open(bool showLoading)
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            loading.SetActive(showLoading);
        }

        /// <summary>
        /// Stays up for time real seconds, then hides and calls back.
        /// </summary>
        public void Close(float time, Action callback)
        {
            GamePlay.Instance.StartCoroutine(CloseLater(time, callback));
        }

        private IEnumerator CloseLater(float time, Action callback)
        {
            yield return new WaitForSecondsRealtime(time);
            gameObject.SetActive(false);
            callback?.Invoke();
        }
    }
}
