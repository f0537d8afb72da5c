// Stand-in for UnityEngine.UI Graphic, Image, RawImage, Text, Selectable, Button and UnityEngine Canvas, CanvasGroup, RectTransformUtility, Sprite, Font (Unity engine, not available here): values are kept, nothing is drawn
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Sprite : Object { }
    public sealed class Font : Object { }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        // The canvas is taken as laid over the screen: the screen point goes into the rect's space by its transform.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The canvas root stands at the world origin for the screen's centre.
            localPoint = rect.InverseTransformPoint(screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f));
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        // A CanvasGroup with interactable off on this object or a parent blocks interaction.
        public virtual bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        // A serialized field, so that Instantiate gives each clone its own event.
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }
}
