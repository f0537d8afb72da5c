/*
 * Shows the prop held in BattleBackpackCtrl.showProp and picks panels by its type: a message panel
 * for Message, and a description with a put-down or take button plus drag rotation for ViewOnly
 * and ViewTack; Interactive adds nothing. The environment is frozen while the view is open.
 * Closing removes the LookUp buff, unfreezes the environment and, if a prop is still held, calls
 * PutDown or Take according to which button is visible before resetting the panels. The buttons
 * act on the prop themselves and clear propView before going back, so a later OnCloseStart finds
 * no prop to act on.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.UI;
using FrameWork.Battle;
using SBattleController = FrameWork.Singleton<FrameWork.Battle.BattleController>;

public class LookUpUI : UIViewBase
{
    public float rotateSpeed = 1f;
    private PropsView propView;
    public GameObject propMessagePanel;
    public Text messageText;
    public GameObject viewPropPanel;
    public Text describeText;

    public UIBtnBase tackBtn;
    public UIBtnBase putdownBtn;
    public UIScrollBase dragPanel;

    private bool isView = false;
    /// <summary>
    /// Set only for the two view types. OnDrag touches propView only while this is true, and
    /// ResetAll clears it.
    /// </summary>
    private bool canDrag = false;

    /// <summary>
    /// Only ViewOnly records the prop's starting Euler angles here; ResetAll sets them back to
    /// zero.
    /// </summary>
    private float rotationX = 0;
    private float rotationY = 0;
    protected override void OnChildStart()
    {
        base.OnChildStart();
        dragPanel.AddDrag(OnDrag);
        putdownBtn.onClick.AddListener(PutDownBtn);
        tackBtn.onClick.AddListener(TakeBtn);
    }
    public override void OnOpenStart()
    {
        base.OnOpenStart();
    }
    public override void OnShowStart()
    {
        base.OnShowStart();
        // Without a prop to show, only the environment freeze below runs.
        if (SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().showProp)
        {
            propView = SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().showProp;
            switch (propView.type)
            {
                case PropsView.PropType.Interactive:
                    break;
                case PropsView.PropType.Message:
                    propMessagePanel.SetActive(true);
                    ShowMessage(propView.PropDescribe);
                    break;
                case PropsView.PropType.ViewOnly:
                    isView = true;
                    describeText.text = propView.PropDescribe;
                    putdownBtn.gameObject.SetActive(true);
                    viewPropPanel.SetActive(true);
                    rotationX = propView.transform.eulerAngles.x;
                    rotationY = propView.transform.eulerAngles.y;
                    canDrag = true;
                    break;
                case PropsView.PropType.ViewTack:
                    isView = true;
                    describeText.text = propView.PropDescribe;
                    tackBtn.gameObject.SetActive(true);
                    viewPropPanel.SetActive(true);
                    canDrag = true;
                    break;
            }
        }
        SBattleController.Instance.GetCtrl<BattleTimerCtrl>().FreezeEnvironment();
    }

    public override void OnCloseStart()
    {
        base.OnCloseStart();
        Player.player.role.RemoveBuff(BuffID.LookUp);
        SBattleController.Instance.GetCtrl<BattleTimerCtrl>().UnFreezeEnvironment();
        if (propView != null)
        {
            // The visible button decides the action: put-down for ViewOnly, take for ViewTack.
            if (putdownBtn.gameObject.activeSelf)
            {
                propView.PutDown();
            }
            else if (tackBtn.gameObject.activeSelf)
            {
                propView.Take();
            }
            ResetAll();
        }
    }

    void ResetAll()
    {
        canDrag = false;
        isView = false;
        // Clearing propView here keeps a later close from calling PutDown or Take again.
        propView = null;
        propMessagePanel.SetActive(false);
        viewPropPanel.SetActive(false);
        tackBtn.gameObject.SetActive(false);
        putdownBtn.gameObject.SetActive(false);
        rotationX = 0;
        rotationY = 0;
    }
    public void BackBtn()
    {

        UIController.Instance.Back();
        ResetAll();
    }
    public void TakeBtn()
    {
        if (propView != null)
        {
            propView.Take();
            propView = null;
        }
        BackBtn();
    }
    public void PutDownBtn()
    {
        if (propView != null)
        {

            propView.PutDown();
            propView = null;
        }
        BackBtn();
    }

    public void ViewProp()
    {

    }

    public void ShowMessage(string s)
    {
        messageText.text = s;
    }

    public void OnDrag(Vector2 pos, Vector2 delta, float arg3 = 0)
    {
        if (canDrag)
        {
            // Turns the prop about Y against the horizontal drag, scaled by unscaled delta time.
            propView.transform.Rotate(Vector3.up * -delta.x * rotateSpeed * Time.unscaledDeltaTime);
        }
    }

}
