/*
 * Swings the object's local rotation to rotateEngur and back to zero in a repeating DOTween
 * sequence, started from Start.
 */
using DG.Tweening;
using UnityEngine;

public class DoorAnimation : MonoBehaviour
{
    public float openTime;
    public float delayClose = 0f;
    public float delayOpen = 0f;
    public float closeTime;
    public Vector3 rotateEngur;
    public AnimationCurve openCurve;
    public AnimationCurve closeCurve;
    private void Start()
    {
        Play();
    }


    public void Play()
    {

        var sequence = DOTween.Sequence();
        sequence.Append(transform.DOLocalRotate(rotateEngur, openTime).SetDelay(delayOpen).SetEase(openCurve));
        sequence.Append(transform.DOLocalRotate(Vector3.zero, closeTime).SetDelay(delayClose).SetEase(closeCurve));
        // A loop count of -1 repeats forever: each cycle opens after delayOpen, then closes after
        // delayClose.
        sequence.SetLoops(-1);
        
        sequence.PlayForward();
    }
}
