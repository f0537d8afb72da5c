/*
 * Shows the battle backpack. On show, item slots are filled from BattleBackpackCtrl.propsViews,
 * and one slot at a time can be selected by its index in selectID, where -1 means none. Selecting
 * a slot shows the prop's name, its 3D view through renderImage and, when the prop can be used,
 * the use button; drags rotate the selected prop. The environment is frozen through
 * BattleTimerCtrl while the view is shown and unfrozen on close. Using a prop logs analytics,
 * consumes it through the backpack controller, hands it to any pending interactionProp, and then
 * runs the close path, which clears that interaction and removes the Knapsack buff.
 */
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;
using UnityEngine.UI;
using SBattleController = FrameWork.Singleton<FrameWork.Battle.BattleController>;
public class KnapsackUI : UIViewBase
{
    public RawImage renderImage;
    public Text propDescribe;
    public UIBtnBase closeButton;
    public UIBtnBase useButton;
    public UIBtnBase settingBtn;
    public UIBtnBase checkBtn;
    public UIBtnBase describeBtn;
    public Text describeText;
    public Text propName;
    public UIScrollBase dragPanle;
    public GameObject itemGrop;
    public List<BackpackItem> items;
    public float rotateSpeed = 1f;

    /// <summary>
    /// Index into items of the selected slot. OpenDescribe and OnDragUI check for -1 before
    /// indexing.
    /// </summary>
    private int selectID = -1;
    /// <summary>
    /// Records whether the settings button was visible when the description opened, so
    /// CloseDescribe can restore it.
    /// </summary>
    private bool showSetting;

    protected override void OnChildStart()
    {
        base.OnChildStart();
        renderImage.gameObject.SetActive(false);
        closeButton.AddListener(CloseBtn);
        useButton.AddListener(UseBtn);
        checkBtn.AddListener(OpenDescribe);
        describeBtn.AddListener(CloseDescribe);
        useButton.gameObject.SetActive(false);
        settingBtn.AddListener(SettingBtn);
        for (var i = 0; i < items.Count; i++)
        {
            // The for variable is shared across iterations, so each lambda captures its own copy
            // of the index.
            var id = i;
            items[i].btn.AddListener(() => ClickItem(id));
        }

        dragPanle.AddDrag(OnDragUI);
    }

    public override void OnShowStart()
    {
        base.OnShowStart();
        // Slot i shows propsViews[i] with its count. items must hold at least as many slots as
        // there are props views, or the index goes out of range.
        for (var i = 0; i < SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().propsViews.Count; i++)
            items[i].Init(SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().propsViews[i].propsView,
                SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().propsViews[i].count);
        SBattleController.Instance.GetCtrl<BattleTimerCtrl>().FreezeEnvironment();
        // When opened for an interaction, this selects the first slot whose prop shares arg1 with
        // interactionProp and whose arg2, read as an integer, differs from it by exactly 1. For
        // example, 3 and 4 match but 3 and 5 do not.
        if (SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().propsViews.Count > 0 &&
            SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp != null)
            for (var i = 0; i < items.Count; i++)
                if (items[i].prop != null && items[i].prop.model.info.arg1 ==
                    SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp.info.arg1)
                    if (Mathf.Abs(items[i].prop.model.info.arg2.ToInt() -
                                  SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp.info.arg2
                                      .ToInt()) == 1)
                    {
                        ClickItem(i);
                        return;
                    }
    }

    public override void Refresh(params object[] args)
    {
        // Only a first argument of 1 shows the settings button; other values leave it as it is,
        // and OnCloseStart hides it again.
        if (args.Length != 0 && (int)args[0] == 1) settingBtn.gameObject.SetActive(true);
    }

    public override void OnCloseStart()
    {
        base.OnCloseStart();
        // The selected prop is hidden before the slots are reset, while items[selectID].prop still
        // refers to it.
        if (selectID != -1) UnSelectItem(selectID);

        for (var i = 0; i < items.Count; i++) items[i].Reset();
        selectID = -1;
        renderImage.gameObject.SetActive(false);
        useButton.gameObject.SetActive(false);
        settingBtn.gameObject.SetActive(false);
        if (SBattleController.Instance.GetCtrl<BattleTimerCtrl>() != null)
            SBattleController.Instance.GetCtrl<BattleTimerCtrl>().UnFreezeEnvironment();
    }

    public void ClickItem(int i)
    {
        if (items[i].empty) return;
        // With nothing selected, the clicked slot becomes the selection directly.
        if (selectID == -1)
        {
            selectID = i;
            SelectItem(selectID);
            return;
        }

        // Clicking the slot that is already selected does nothing. A different slot first
        // unselects the old one, hiding its prop, and then takes the selection.
        if (selectID != i)
        {
            UnSelectItem(selectID);
            selectID = i;
            SelectItem(selectID);
        }
    }

    public void SelectItem(int id)
    {
        items[id].bg.SetActive(true);
        propDescribe.text = items[id].prop.PropName;
        propDescribe.gameObject.SetActive(true);
        items[id].prop.ShowProp();
        renderImage.gameObject.SetActive(true);
        // The use button appears only when the prop's canUse returns true.
        useButton.gameObject.SetActive(items[id].prop.canUse());
    }

    public void UnSelectItem(int id)
    {
        renderImage.gameObject.SetActive(false);
        items[id].bg.SetActive(false);
        // The prop is hidden only while it is still parented under Battle3D.
        if (items[id].prop.transform.parent == UIController.Instance.component.Battle3D) items[id].prop.HideProp();
        propDescribe.text = "";
        propDescribe.gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves selectID and the use button unchanged; UseBtn handles those and then closes the view.
    /// </summary>
    public void UseItem(int id)
    {
        AnalyticsManager.Instance.UseProp(AnalyticsManager.EventType.UseProp, items[id].prop.m_name.ToString());
        items[id].prop.Use();
        SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().UseProp(items[id].prop);
        renderImage.gameObject.SetActive(false);
        items[id].bg.SetActive(false);
        propDescribe.text = "";
    }

    public void CloseBtn()
    {
        if (selectID != -1) UnSelectItem(selectID);

        selectID = -1;
        // Clears the pending interaction and marks its view inactive, so a later opening does not
        // auto-select against it.
        if (SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp != null)
        {
            SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp.view.InActivity = false;
            SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp = null;
        }

        UIController.Instance.Back();
        Player.player.role.RemoveBuff(BuffID.Knapsack);
    }

    public void UseBtn()
    {
        UseItem(selectID);
        // Runs after UseItem; selectID still points at the used slot, because only CloseBtn resets
        // it.
        if (SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp != null)
            SBattleController.Instance.GetCtrl<BattleBackpackCtrl>().interactionProp.view.Interactive(items[selectID]
                .prop);
        useButton.gameObject.SetActive(false);
        CloseBtn();
    }

    public void SettingBtn()
    {
        UIController.Instance.Get(WinName.BattleSetUI).Open(TweenerType.None);
    }

    public void OnDragUI(Vector2 pos, Vector2 delta, float arg3)
    {
        if (selectID != -1)
            items[selectID].prop.transform.Rotate(Vector3.up * -delta.x * rotateSpeed * Time.unscaledDeltaTime);
    }

    public void OpenDescribe()
    {
        // Needs an item selected; with selectID at -1 there is nothing to describe.
        if (selectID == -1) return;
        describeText.text = items[selectID].prop.PropDescribe;
        propName.text = items[selectID].prop.PropName;
        describeBtn.gameObject.SetActive(true);
        itemGrop.SetActive(false);
        renderImage.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);
        // Captured before the button is hidden, so CloseDescribe restores the visibility it had.
        showSetting = settingBtn.gameObject.activeSelf;
        settingBtn.gameObject.SetActive(false);
    }

    public void CloseDescribe()
    {
        describeBtn.gameObject.SetActive(false);
        itemGrop.SetActive(true);
        renderImage.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
        settingBtn.gameObject.SetActive(showSetting);
        describeText.text = "";
        propName.text = "";
    }
}
