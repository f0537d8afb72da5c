using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;

/// <summary>
/// In-level settings: the level is paused while it is open; continue closes it, back leaves the
/// level (a Break) for the main menu.
/// </summary>
public class BattleSetUI : UIViewBase
{
    public UIBtnBase continueBtn;
    public UIBtnBase backBtn;

    protected override void OnChildStart()
    {
        base.OnChildStart();
        continueBtn.AddListener(UIController.Instance.Back);
        backBtn.AddListener(BackToMain);
    }

    public override void OnOpenStart()
    {
        base.OnOpenStart();
        BattleController.Instance.Pause();
    }

    public override void OnCloseStart()
    {
        base.OnCloseStart();
        BattleController.Instance.Continue();
        Player.player.role.RemoveBuff(BuffID.Setting);
    }

    private void BackToMain()
    {
        while (UIController.Instance.currentUI != null)
            UIController.Instance.currentUI.Close(TweenerType.None);
        BattleController.Instance.ExitBattle(OutGameStation.Break);
        BattleController.Instance.BackToMain();
    }
}
