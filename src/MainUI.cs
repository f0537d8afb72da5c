/*
 * Runs the title screen, whose buttons start the game, open the DLC popup, open settings and open
 * the market; the market button shows only when the SDK switch allows it. Refresh plays an intro
 * that fades the black mask out and then the text group in. The intro tweens carry the instance
 * ID, so OnCloseStart can kill them together and restore the opaque mask and hidden text. Starting
 * the game freezes the start button, scales it up and fades the text out; the battle is entered
 * and the button unfrozen only when that fade completes.
 */
using System.Collections;
using DG.Tweening;
using FrameWork;
using FrameWork.UI;
using UnityEngine;
using UnityEngine.UI;
using SBattleController = FrameWork.Singleton<FrameWork.Battle.BattleController>;
public class MainUI : UIViewBase
{
    [Header("开始游戏")] public UIBtnBase btnStart;

    public UIBtnBase btnStart1;
    public UIBtnBase btnSet;

    public UIBtnBase markBtn;
    public Text newGame2;
    public Color canClick;
    public Color cannotClick;
    public CanvasGroup textGrop;
    public Image mask;
    public AnimationCurve btnCurve;
    /// <summary>
    /// The coroutine runs on GamePlay.Instance, not on this view, so it must be stopped through
    /// that same object.
    /// </summary>
    private Coroutine openAnim;
    protected override void OnChildStart()
    {
        base.OnChildStart();
        btnStart.AddListener(EnterGame);
        btnStart1.AddListener(EnterHidingGame);
        btnSet.AddListener(OpenSetPage);
        markBtn.AddListener(MarkBtn);
    }

    public override void OnOpenStart()
    {
        base.OnOpenStart();
        markBtn.gameObject.SetActive(CommonBase.GetInstance().SwitchState(SDK.E_SwichType.showMarket));
    }

    void MarkBtn()
    {
        CommonBase.GetInstance().GotoMarket();
        UmengBase.GetInstance().EventObject("rate_1");
    }

    public override void Refresh(params object[] args)
    {
        base.Refresh(args);
        // Each Refresh replays the intro. OnCloseStart stops it and restores the opaque mask and
        // hidden text so it starts from the same state.
        openAnim = GamePlay.Instance.StartCoroutine(OpenAnim());
    }

    IEnumerator OpenAnim()
    {
        mask.DOColor(new Color(0f, 0f, 0f, 0), 1).SetId(GetInstanceID());
        // Waits out the one-second mask fade before fading the text in.
        yield return new WaitForSeconds(1);
        textGrop.DOFade(1, 1).SetId(GetInstanceID());
    }

    public override void OnCloseStart()
    {
        base.OnCloseStart();
        // The intro tweens are killed and their end values reset, so the next Refresh starts from
        // black with the text hidden.
        if (openAnim != null) GamePlay.Instance.StopCoroutine(openAnim);
        DOTween.Kill(GetInstanceID());
        mask.color = new Color(0f, 0f, 0f, 1f);
        textGrop.alpha = 0;
        btnStart.transform.localScale = Vector3.one;
        btnStart1.transform.localScale = Vector3.one;
    }

    private void SwitchPlusButtonState(bool enable)
    {
    }

    private void EnterGame()
    {
        AnalyticsManager.Instance.ClickButton(AnalyticsManager.EventType.Button, "1");
        UIController.Instance.FreezeUI(btnStart);
        btnStart.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 1).SetEase(btnCurve);
        // SetUpdate(true) runs the fade on unscaled time, so the battle entry in OnComplete still
        // happens when timeScale is zero.
        textGrop.DOFade(0, 1).SetUpdate(true).OnComplete(() =>
        {
            AnalyticsManager.Instance.EnterGame();
            SBattleController.Instance.EnterBattle(100102, false);
            UIController.Instance.UnFreezeUI(btnStart);
        });
    }

    private void EnterHidingGame()
    {
        // The freeze and unfreeze bracket the popup call within the same frame; the popup's single
        // button is wired to CloseCommonPopup.
        UIController.Instance.FreezeUI(btnStart);
        AnalyticsManager.Instance.DLCClick();
        UIController.Instance.OpenCommonPopup(910, 4, 911, 1,
            new CommonPoupu.ButtonOption(907, CloseCommonPopup, new Color(0.4196f, 0.6823f, 0.3176f, 1)));
        UIController.Instance.UnFreezeUI(btnStart);
    }

    private void BuyDLC()
    {
        AnalyticsManager.Instance.BuyDLC();
        UIController.Instance.OpenCommonPopup(0, 4, 0, 1,
            new CommonPoupu.ButtonOption(914, CloseCommonPopup, Color.gray));
        UIController.Instance.UnFreezeUI(btnStart);
    }

    private void CloseCommonPopup()
    {
        UIController.Instance.component.commonPopup.Close();
    }


    private void OpenSetPage()
    {
        // Opens the settings window with a fade tween and logs the action.
        UIController.Instance.Get(WinName.SetUI).Open(TweenerType.Fade);
        GameDebug.Log("打开设置界面。");
    }
}
