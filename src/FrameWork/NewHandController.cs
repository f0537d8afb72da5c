using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Tutorials; a played one is passed, kept in PlayerPrefs.
    /// </summary>
    public class NewHandController : Singleton<NewHandController>
    {
        public bool IsPass(string teachID)
        {
            return PlayerPrefs.GetInt("NewHand_" + teachID, 0) == 1;
        }

        public void Play(string teachID)
        {
            PlayerPrefs.SetInt("NewHand_" + teachID, 1);
        }
    }
}
