// Stand-in for DOTween (tweening plug-in, not available here): the DO* shortcuts on Unity components.
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    /// <summary>
    /// None of these shortcuts records its target, so in this stub DOTween.Kill(target) does not
    /// find them. In DOTween each shortcut sets its target, so killing by target stops it.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<float, float, FloatOptions> DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.To(() => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make<Quaternion, QuaternionOptions>(() => target.localRotation, q => target.localRotation = q, Quaternion.Euler(endValue), duration, Quaternion.SlerpUnclamped);
        }

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            return DOTween.Make<Quaternion, QuaternionOptions>(() => target.rotation, q => target.rotation = q, Quaternion.LookRotation(towards - target.position), duration, Quaternion.SlerpUnclamped);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(() => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration);
        }

        public static Tweener DOAnchorPos3DX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(() => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Make<Color, ColorOptions>(() => target.color, v => target.color = v, endValue, duration, Color.LerpUnclamped);
        }
    }
}
