using System;
using UnityEngine;
using UnityEngine.UI;

namespace FrameWork.UI
{
    [RequireComponent(typeof(Image), typeof(CanvasGroup))]
    public class UIBtnBase : Button
    {
        public void AddListener(Action action)
        {
            onClick.AddListener(action.Invoke);
        }
    }
}
