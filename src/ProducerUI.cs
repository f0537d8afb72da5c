/*
 * Plays a timed cinematic in which each entry of cameraOriginArray sets the camera's start pose,
 * then dollies it forward by that entry's distance over its time, while the background slides and
 * the matching text child is shown. Refresh hides the skip button and starts two coroutines: one
 * shows the button after five real-time seconds, and the other steps through the entries. Between
 * entries the second coroutine fades a black mask, and after the last one it opens the victory
 * window, which the skip button also does at once. Tweeners live in fields so each step can kill
 * the previous one and closing can kill them all.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProducerUI : UIViewBase
{
    public float scrollStartY;

    public UIBtnBase skip;
    public Image[] pics;
    public Animator cameraAnimator;
    public Transform producerCameraContainer;
    public Transform producerCamera;
    public CameraMoveParam[] cameraOriginArray;
    public Image blackMaskImage;
    Tweener scrollTweener;

    public RectTransform bg;
    public RectTransform bgContainer;
    public RectTransform textContainer;

    private Tweener bgMoveTweener;

    private Tweener cameraMove;
    private int currentOriginIndex;

    private void Start()
    {
        producerCameraContainer.transform.position = Vector3.zero;
        // Divides by the current world x scale. When the local scale starts at 1, the container
        // ends at world scale 1; for example, a parent scale of 0.5 gives a local scale of 2.
        producerCameraContainer.transform.localScale = Vector3.one * (1 / producerCameraContainer.transform.lossyScale.x);
        Refresh();
    }

    public override void OnCloseComplete()
    {
        ClearTweener();
    }

    protected override void OnChildStart()
    {
        skip.AddListener(SkipAnimation);
    }

    public override void Refresh(params object[] args)
    {
        base.Refresh(args);
        skip.gameObject.SetActive(false);
        StartCoroutine(ShowSkipBtn());
        StartCoroutine(PlayPanelAnimation());
    }

    IEnumerator ShowSkipBtn()
    {
        yield return new WaitForSecondsRealtime(5f);
        skip.gameObject.SetActive(true);
    }

    /// <summary>
    /// Kill(false) stops each tween where it is without jumping to its end values.
    /// </summary>
    void ClearTweener()
    {
        if (scrollTweener != null)
        {
            scrollTweener.Kill(false);
            scrollTweener = null;
        }
        cameraMove?.Kill(false);
        bgMoveTweener?.Kill(false);
    }

    public void SkipAnimation()
    {
        Singleton<UIController>.Instance.Get(WinName.VictoryUI).Open(TweenerType.Fade);
    }

    IEnumerator PlayPanelAnimation()
    {
        int cameraMoveTimes = cameraOriginArray.Length;

        for (int i = 0; i < cameraMoveTimes; i++)
        {
            //当前动画最小时间
            float animIterationSeconds = cameraOriginArray[i].Time;

            CameraMove(i);
            SwitchBGState(i);
            SetShowText(i);

            // Ending 0.5 seconds early lets the mask's fade-in fill the rest of the entry's time.
            // A Time of 0.5 or less gives no real wait.
            yield return new WaitForSeconds(animIterationSeconds - 0.5f);

            if (i != (cameraMoveTimes - 1))
            {
                PlayBlackMaskAnim();
                // This waits until the mask is fully opaque, so the next entry's camera and
                // background reset happen behind black while the mask fades back out.
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                // The last entry hands over to the victory window instead of fading the mask.
                SkipAnimation();
            }
        }

        yield return null;
    }

    void SetShowText(int index)
    {
        GameDebug.Log("展示文字内容索引" + index);
        for (int i = 0; i < textContainer.childCount; i++)
        {
            // Only the child whose position equals index stays active. An index past childCount
            // hides every child.
            textContainer.GetChild(i).gameObject.SetActive(index == i);
        }
    }

    void SwitchBGState(int index)
    {
        float time = cameraOriginArray[index].Time;

        if (bgMoveTweener != null)
        {
            bgMoveTweener.Kill(false);
            bgMoveTweener = null;
        }


        // Even entries keep the background upright at x 960, slide the container +200 and put the
        // text at +560. Odd entries mirror this with a 180-degree flip and negated offsets.
        if (index % 2 == 0)
        {
            bg.rotation = Quaternion.Euler(0, 0, 0);
            bg.anchoredPosition3D = new Vector3(960, 0, 0);
            bgContainer.anchoredPosition3D = Vector3.zero;

            bgMoveTweener = bgContainer.DOAnchorPos3DX(200, time);

            textContainer.anchoredPosition3D = new Vector3(560, 0, 0);
        }
        else
        {
            bg.rotation = Quaternion.Euler(0, 0, 180);
            bg.anchoredPosition3D = new Vector3(-960, 0, 0);
            bgContainer.anchoredPosition3D = Vector3.zero;

            bgMoveTweener = bgContainer.DOAnchorPos3DX(-200, time);

            textContainer.anchoredPosition3D = new Vector3(-560, 0, 0);
        }
    }

    void PlayBlackMaskAnim()
    {
        Tween tweenEnter = blackMaskImage.DOFade(1, 0.5f);
        Tween tweenExit = blackMaskImage.DOFade(0, 0.5f);

        // The sequence runs the fade-out after the fade-in, about one second in all.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(tweenEnter);
        sequence.Append(tweenExit);
        sequence.Play();
    }

    void CameraMove(int index)
    {
        if (cameraMove != null)
        {
            cameraMove.Kill(false);
            cameraMove = null;
        }

        Vector3 origin = cameraOriginArray[index].OriginPosition;
        Vector3 rotation = cameraOriginArray[index].OriginRotaion;
        float distance = cameraOriginArray[index].Distance;
        float time = cameraOriginArray[index].Time;

        //设置位置 角度 距离
        producerCamera.transform.localPosition = origin;
        producerCamera.transform.rotation = Quaternion.Euler(rotation);
        Vector3 forward = producerCamera.transform.forward;
        // The target is the world position plus forward times distance, so the camera moves along
        // its look direction; a negative distance pulls it back.
        Vector3 move = new Vector3(producerCamera.transform.position.x + forward.x * distance, producerCamera.transform.position.y + forward.y * distance, producerCamera.transform.position.z + forward.z * distance);
        cameraMove = producerCamera.transform.DOMove(move, time);
    }
}
