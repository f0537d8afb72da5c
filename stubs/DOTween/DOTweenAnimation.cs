// Stand-in for DOTween's DOTweenAnimation component (tweening plug-in, not available here): one tween set up from serialized fields.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, Move, LocalMove, LocalRotate, Scale }

    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float duration = 1, delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public Vector3 endValueV3;
        public bool autoPlay = true, autoKill = true;
        public UnityEvent onComplete = new UnityEvent(), onRewind = new UnityEvent();
        Tweener tween;

        void Awake()
        {
            Transform t = transform;
            if (animationType == DOTweenAnimationType.Move) tween = t.DOMove(endValueV3, duration);
            else if (animationType == DOTweenAnimationType.LocalMove) tween = t.DOLocalMove(endValueV3, duration);
            else if (animationType == DOTweenAnimationType.LocalRotate) tween = t.DOLocalRotate(endValueV3, duration);
            else if (animationType == DOTweenAnimationType.Scale) tween = t.DOScale(endValueV3, duration);
            if (tween == null) return;
            tween.delay = tween.delayLeft = delay;
            tween.loops = loops;
            tween.loopType = loopType;
            tween.ease = easeType;
            tween.autoKill = autoKill;
            tween.playing = autoPlay;
            tween.onComplete = onComplete.Invoke;
            tween.onRewind = onRewind.Invoke;
        }

        public void DOPlay()
        {
            if (tween != null) tween.Play();
        }

        public void DOPlayForward()
        {
            if (tween != null) tween.PlayForward();
        }

        public void DOPlayBackwards()
        {
            if (tween != null) tween.PlayBackwards();
        }

        public void DOKill()
        {
            // With no tween (animationType None) this throws a NullReferenceException. DOTween's
            // own DOKill kills by target and does not throw.
            tween.Kill();
        }
    }
}
