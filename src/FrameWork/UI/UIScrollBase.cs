using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FrameWork.UI
{
    /// <summary>
    /// Drag area. Callbacks get the pointer position and the drag delta; the drag callback also
    /// gets the real seconds since the press. A set content (a stick's knob) follows the drag and
    /// goes back to the middle on release.
    /// </summary>
    public class UIScrollBase : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public RectTransform content;
        private Action<Vector2, Vector2> m_dragDown;
        private Action<Vector2, Vector2, float> m_drag;
        private Action<Vector2, Vector2> m_dragUp;
        private float m_downTime;

        public void AddDragDown(Action<Vector2, Vector2> action)
        {
            m_dragDown += action;
        }

        public void AddDrag(Action<Vector2, Vector2, float> action)
        {
            m_drag += action;
        }

        public void AddDragUp(Action<Vector2, Vector2> action)
        {
            m_dragUp += action;
        }

        public void ClearDragDown()
        {
            m_dragDown = null;
        }

        public void ClearDrag(Action<Vector2, Vector2, float> action)
        {
            m_drag -= action;
        }

        public void ClearDragUp(Action<Vector2, Vector2> action)
        {
            m_dragUp -= action;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            m_downTime = Time.unscaledTime;
            m_dragDown?.Invoke(eventData.position, eventData.delta);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (content != null)
                content.anchoredPosition += eventData.delta;
            m_drag?.Invoke(eventData.position, eventData.delta, Time.unscaledTime - m_downTime);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (content != null)
                content.anchoredPosition = Vector2.zero;
            m_dragUp?.Invoke(eventData.position, eventData.delta);
        }
    }
}
