/*
 * Drives the in-battle HUD. The two joysticks feed movement and rotation into BattlePlayerCtrl,
 * the buttons go to the knapsack window and BattleBackpackCtrl, and buff add and remove calls show
 * or hide the crosshair and the throw, fire and hide buttons. Two EventCenter events drive a brief
 * girl popup and the mission text, which fades out and back in when the event node advances. A
 * long left-stick drag sets hideUI and fades the stick and bag button, and releasing the stick or
 * closing the view undoes this. RefreshPlayerHp maps an integer hp from 0 to 3 onto the heart
 * lines and the shared HP masks.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using PropsGameObj;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : UIViewBase
{
    //游戏控制的UI，包括操作和背包
    public GameObject playerCtrlPanel;
    public GameObject interactionUIPanel;

    [Header("左摇杆")]
    public UIScrollBase leftJoyStick;
    public RectTransform viewPivot;
    public RectTransform pot;
    public GameObject lookPoint;
    /// <summary>
    /// Half the width of viewPivot, read once in OnChildStart. The stick knob is clamped to this
    /// distance, and its offset is divided by it.
    /// </summary>
    private float radius;
    private CanvasGroup leftGroup;
    [Header("右摇杆")]
    public UIScrollBase rightJoyStick;
    public UIBtnBase bagBtn;
    private CanvasGroup bagCanvas;
    public UIBtnBase hideBtn;
    public DOTweenAnimation hideBtnAnim;
    public UIBtnBase throwBtn;
    public Image throwImage;
    public UIBtnBase fireBtn;
    public Image fireImage;
    public GameObject girlUI;
    /// <summary>
    /// True while a long drag has faded the HUD. It keeps HideUI and UnhideUI from running again on
    /// every drag frame.
    /// </summary>
    private bool hideUI;

    [Header("任务信息")]
    public Text missionText;
    /// <summary>
    /// Language content IDs, indexed by the current event node's ID.
    /// </summary>
    public int[] missionID;
    private int missionIndex;
    
    [Header("生命值")]
    public GameObject[] heartLines;
    /// <summary>
    /// Set once ShowHideBtn starts the hide-button animation, so HideBtn knows to stop it and
    /// restore the scale.
    /// </summary>
    private bool playHideBtnAnim;

    protected override void OnChildStart()
    {
        base.OnChildStart();
        radius = viewPivot.sizeDelta.x * 0.5f;
        leftGroup = leftJoyStick.GetComponent<CanvasGroup>();
        bagCanvas = bagBtn.GetComponent<CanvasGroup>();
        // These images are read from the button objects and replace any inspector values, so the
        // tint in HideUI lands on the button graphics.
        throwImage = throwBtn.GetComponent<Image>();
        fireImage = fireBtn.GetComponent<Image>();
        
        bagBtn.AddListener(BtnBag);
        throwBtn.AddListener(ThrowBtn);
        hideBtn.AddListener(HideBtn);
        fireBtn.AddListener(FireBtn);
        
        // This registration and Event_OnNextNode's below are undone in OnDestroy.
        EventCenter.GetEvent<GameEvent<float>>("Event_UIShowGirl").Register(UIShowGirl);

        leftJoyStick.AddDragDown(StartMove);
        leftJoyStick.AddDrag(RoleMove);
        leftJoyStick.AddDragUp(StopMove);
        rightJoyStick.AddDrag(OnDragUI);
        EventCenter.GetEvent<GameEvent<GameNodeEvent,GameNodeEvent>>("Event_OnNextNode").Register(OnNextEvent);
        //初始任务目标内容
        missionIndex = BattleController.Instance.ctrlProcedure.eventCtrl.currEvent.ID;
        missionText.text = LanguageController.Instance.GetContent(missionID[missionIndex]);
    }

    public override void OnOpenStart()
    {
        base.OnOpenStart();
        RefreshPlayerHp(Player.player.role.hp);
    }
    
    private void UIShowGirl(float obj)
    {
        girlUI.SetActive(true);
        DeviceInfo.Instance.ShakePhone(0.1f);
        // Scales up to 2.5 and moves to y -205 over 0.1 s. The scale tween's completion hides the
        // popup again, so it shows only briefly.
        girlUI.transform.DOScale(new Vector3(2.5f, 2.5f, 2.5f),0.1f).OnComplete(CloseGirlUI);
        girlUI.GetComponent<RectTransform>().DOAnchorPosY(-205, 0.1f);

    }
    
    private void CloseGirlUI()
    {
        girlUI.SetActive(false);
    }

    public override void OnCloseStart()
    {
        base.OnCloseStart();
        // Closing mid-drag would otherwise leave the stick and bag faded, and the bag
        // non-interactable, when the view reopens.
        if (hideUI)
        {
            hideUI = false;
            UnhideUI();
        }
    }
    
    public override void OnExit(params object[] args)
    {

    }

    void OnDestroy()
    {
        EventCenter.GetEvent<GameEvent<float>>("Event_UIShowGirl").Unregister(UIShowGirl);
        EventCenter.GetEvent<GameEvent<GameNodeEvent,GameNodeEvent>>("Event_OnNextNode").Unregister(OnNextEvent);
        leftJoyStick.ClearDragDown();
        leftJoyStick.ClearDrag(RoleMove);
        leftJoyStick.ClearDragUp(StopMove);
    }

    public void OnAddBuff(Buff obj)
    {
        switch (obj.buffID)
        {
            case BuffID.ThrowWeapon:
                //显示准星
                lookPoint.SetActive(true);
                throwBtn.gameObject.SetActive(true);
                break;
            case BuffID.ShotWeapon:
                //显示准星
                lookPoint.SetActive(true);
                fireBtn.gameObject.SetActive(true);
                break;
            case BuffID.Hide:
                hideBtn.gameObject.SetActive(true);
                // Hiding in a bed also removes the left stick and the interaction panel. Other
                // hide points keep them.
                if (Player.player.role.HidePropView is BedProp)
                {
                    leftJoyStick.gameObject.SetActive(false);
                    interactionUIPanel.SetActive(false);
                }

                // Weapon buttons go away while hidden. OnRemoveBuff brings back only those whose
                // weapon buff the role still has.
                throwBtn.gameObject.SetActive(false);
                fireBtn.gameObject.SetActive(false);
                break;
        }
    }
    
    public void OnRemoveBuff(Buff obj)
    {
        switch (obj.buffID)
        {
            case BuffID.ThrowWeapon:
                lookPoint.SetActive(false);
                throwBtn.gameObject.SetActive(false);
                break;
            case BuffID.ShotWeapon:
                lookPoint.SetActive(false);
                fireBtn.gameObject.SetActive(false);
                break;
            case BuffID.Hide:
                leftJoyStick.gameObject.SetActive(true);
                hideBtn.gameObject.SetActive(false);
                if (Buff.Contain(Player.player.role,BuffID.ThrowWeapon))
                {
                    throwBtn.gameObject.SetActive(true);
                }

                if (Buff.Contain(Player.player.role,BuffID.ShotWeapon))
                {
                    fireBtn.gameObject.SetActive(true);
                }
                interactionUIPanel.SetActive(true);
                break;
        }
    }
    private void OnNextEvent(GameNodeEvent arg1, GameNodeEvent arg2)
    {
        // The second argument is taken as the new node, and its ID picks the mission text.
        missionIndex = arg2.ID;
        BattleController.Instance.StartCoroutine(ChangeMissionText());
    }

    IEnumerator ChangeMissionText()
    {
        missionText.DOFade(0, 0.5f);
        // The 0.5 s fade-out ends, then the text stays invisible for another 0.5 s before the new
        // content fades in.
        yield return new WaitForSeconds(1);
        // An index past the array leaves the text faded out.
        if (missionIndex < missionID.Length)
        {
            missionText.text = LanguageController.Instance.GetContent(missionID[missionIndex]);
            missionText.DOFade(1, 0.5f);
        }
    }
    #region Button
    void BtnBag()
    {
        UIController.Instance.Get(WinName.KnapsackUI).Open(TweenerType.None , 1);
    }

    public void StartMove(Vector2 arg1, Vector2 arg2)
    {
        BattleController.Instance.GetCtrl<BattlePlayerCtrl>().StartMoveRole(arg2);
    }

    public void RoleMove(Vector2 arg1, Vector2 arg2,float arg3)
    {
        // Clamps the knob to the pad. With radius 100, a knob at (120, 160), length 200, moves to
        // (60, 80).
        if (pot.anchoredPosition.magnitude > radius)
        {
            pot.anchoredPosition = pot.anchoredPosition.normalized * radius;
        }
        // Dividing by radius gives a move vector of length at most 1, e.g. (0.6, 0.8).
        BattleController.Instance.GetCtrl<BattlePlayerCtrl>().MoveRole(pot.anchoredPosition/radius);
        // A third drag value above 0.5 fades the HUD once per drag.
        if (arg3>0.5f && !hideUI)
        {
            hideUI = true;
            HideUI();
        }
    }

    public void StopMove(Vector2 arg1, Vector2 arg2)
    {
        BattleController.Instance.GetCtrl<BattlePlayerCtrl>().StopMoveRole(arg2);
        if (hideUI)
        {
            hideUI = false;
            UnhideUI();
        }
    }

    private void OnDragUI(Vector2 arg1, Vector2 arg2, float arg3)
    {
        BattleController.Instance.GetCtrl<BattlePlayerCtrl>().RotateRole(arg2);
    }

    public void ThrowBtn()
    {
        BattleController.Instance.GetCtrl<BattleBackpackCtrl>().UseArmProp();
    }

    public void FireBtn()
    {
        // Throw and fire both call UseArmProp. The buttons differ only in which buff shows them.
        BattleController.Instance.GetCtrl<BattleBackpackCtrl>().UseArmProp();
    }

    public void HideBtn()
    {
        // A running hide-button animation is stopped and its scale set back to one before leaving
        // the hide point.
        if (playHideBtnAnim)
        {
            hideBtnAnim.DOKill();
            hideBtn.transform.localScale = Vector3.one;
        }
        BattleController.Instance.GetCtrl<BattleBackpackCtrl>().OutHidePoint();
    }

    void HideUI()
    {
        // Both fades carry this object's instance ID, so UnhideUI can kill them together.
        leftGroup.DOFade(0, 0.2f).SetId(GetInstanceID());
        bagCanvas.DOFade(0, 0.2f).SetId(GetInstanceID());
        bagCanvas.interactable = false;
        // Weapon buttons dim to 0.7 alpha instead of vanishing.
        throwImage.DOColor(new Color(1, 1, 1, 0.7f), 0.2f);
        fireImage.DOColor(new Color(1, 1, 1, 0.7f), 0.2f);
    }

    void UnhideUI()
    {
        // The alpha fades are killed only while the stick is not yet fully faded. The alphas are
        // then set directly, with no fade back in.
        if (leftGroup.alpha > 0)
        {
            DOTween.Kill(GetInstanceID());
        }
        leftGroup.alpha = 1;
        bagCanvas.alpha = 1;
        bagCanvas.interactable = true;
        throwImage.color = Color.white;
        fireImage.color = Color.white;
    }

    public void HideHideBtn()
    {
        hideBtn.gameObject.SetActive(false);
    }

    public void ShowHideBtn()
    {
        hideBtn.gameObject.SetActive(true);
        hideBtnAnim.DOPlay();
        playHideBtnAnim = true;
    }
    
    public void RefreshPlayerHp(float hp)
    {
        // hp is truncated, so 2.7 is handled as 2. Values outside 0 to 3 change nothing.
        switch ((int)hp)
        {
            case 0: 
                UIController.Instance.component.PlayerHPMask1.gameObject.SetActive(true);
                // At 0, both masks show fully with no fade, and the heart lines are left as they
                // were.
                UIController.Instance.component.PlayerHPMask2.alpha = 1;
                UIController.Instance.component.PlayerHPMask2.gameObject.SetActive(true);
                break;
            case 1:
                // One heart object per state: index 0 for 3 hp, 1 for 2 and 2 for 1, with exactly
                // one shown.
                heartLines[0].SetActive(false);
                heartLines[1].SetActive(false);
                heartLines[2].SetActive(true);
                UIController.Instance.component.PlayerHPMask1.gameObject.SetActive(true);
                // At 1, the second mask fades out over 1 s and is then disabled, leaving only the
                // first mask.
                UIController.Instance.component.PlayerHPMask2.DOFade(0, 1).OnComplete(() =>
                {
                    UIController.Instance.component.PlayerHPMask2.gameObject.SetActive(false);
                });
                break;
            case 2:
                heartLines[0].SetActive(false);
                heartLines[1].SetActive(true);
                heartLines[2].SetActive(false);
                UIController.Instance.component.PlayerHPMask1.gameObject.SetActive(false);
                UIController.Instance.component.PlayerHPMask2.gameObject.SetActive(false);
                break;
            case 3:
                heartLines[0].SetActive(true);
                heartLines[1].SetActive(false);
                heartLines[2].SetActive(false);
                UIController.Instance.component.PlayerHPMask1.gameObject.SetActive(false);
                UIController.Instance.component.PlayerHPMask2.gameObject.SetActive(false);
                break;
        }
    }

    public void BackToMain()
    {
        // Returns the buff-driven parts to their no-buff state and clears both masks.
        HideHideBtn();
        lookPoint.SetActive(false);
        throwBtn.gameObject.SetActive(false);
        fireBtn.gameObject.SetActive(false);                
        leftJoyStick.gameObject.SetActive(true);
        UIController.Instance.component.PlayerHPMask1.gameObject.SetActive(false);
        UIController.Instance.component.PlayerHPMask2.gameObject.SetActive(false);
    }
    #endregion
}
