/*
 * Button that accepts a plain Action as a click listener.
 */
using System;
using UnityEngine.UI;

namespace FrameWork.UI
{
    public class UIBtnBase : Button
    {
        public void AddListener(Action action)
        {
            onClick.AddListener(action.Invoke);
        }
    }
}
