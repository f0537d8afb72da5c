using UnityEngine;

namespace FrameWork.UI
{
    /// <summary>
    /// Root of the UI's 3D part: the UI camera and Battle3D, where a prop is held up for viewing.
    /// </summary>
    public class UIParent3D : MonoBehaviour
    {
        public void OnGameStart(AsyncLoadProcess process)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
