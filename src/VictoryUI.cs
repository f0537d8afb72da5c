using FrameWork.Battle;
using FrameWork.UI;

/// <summary>
/// Shown at the end of the credits; its button closes the windows and goes back to the menu.
/// </summary>
public class VictoryUI : UIViewBase
{
    public UIBtnBase backBtn;

    protected override void OnChildStart()
    {
        base.OnChildStart();
        backBtn.AddListener(BackToMain);
    }

    private void BackToMain()
    {
        while (UIController.Instance.currentUI != null)
            UIController.Instance.currentUI.Close(TweenerType.None);
        BattleController.Instance.BackToMain();
    }
}
