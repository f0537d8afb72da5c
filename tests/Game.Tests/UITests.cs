/*
 * Drives the menu, HUD, popups, settings, credits and window stack through the Engine clock and
 * the TestGame helpers. It asserts on values part-way through tweens at chosen times. Engine.Run
 * advances by the given seconds, Engine.Step by a single step, and RunUntil waits for a condition
 * up to a limit. The timed checks therefore depend on the durations used by the UI code.
 * AndroidJavaClass records calls and can be given answers, which lets the market test turn a
 * switch on and inspect what was called.
 */
using System.Linq;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class UITests : LoggedTests
    {
        static UIController UI => UIController.Instance;

        static MainUI Menu => TestGame.View<MainUI>(WinName.MainUI);

        /// <summary>
        /// Takes a snapshot of the window names in winList order, so a test can compare the whole
        /// stack by value before and after.
        /// </summary>
        static WinName[] Stack => UI.winList.Select(w => w.winName).ToArray();

        [Fact]
        public void StartButtonFreezesFadesAndEntersTheLevel()
        {
            TestGame.Boot();
            TestGame.Click(Menu.btnStart);
            // The click freezes the UI and shows the mask at once, before any time passes.
            Assert.True(UI.isFreezed);
            Assert.True(UI.component.Mask.gameObject.activeSelf);
            Engine.Run(0.5f);
            // At 0.5 s the text fade is only part way and the mission has not changed yet, so the
            // level switch waits for the fade.
            Assert.InRange(Menu.textGrop.alpha, 0.01f, 0.99f);
            Assert.Equal(100101, BattleController.Instance.mission.missionID);
            // Within one more second the mission becomes 100102; only then is the text fully
            // faded, the freeze released and the mask hidden.
            Assert.True(Engine.RunUntil(() => BattleController.Instance.mission.missionID == 100102, 1));
            Assert.Equal(0, Menu.textGrop.alpha);
            Assert.False(UI.isFreezed);
            Assert.False(UI.component.Mask.gameObject.activeSelf);
        }

        [Fact]
        public void SticksMoveAndTurnTheRole()
        {
            TestGame.EnterLevel();
            Engine.Run(0.5f);
            GameUI game = TestGame.View<GameUI>(WinName.GameUI);
            Role role = Player.player.role;
            Vector3 start = role.transform.position;
            // A straight-up delta of 30, dragged for 30 steps (900 in total), pushes far past the
            // knob's limit.
            var e = new PointerEventData(null) { delta = new Vector2(0, 30) };
            game.leftJoyStick.OnPointerDown(e);
            for (int i = 0; i < 30; i++)
            {
                game.leftJoyStick.OnDrag(e);
                Engine.Step();
            }
            // The knob stops at half the pivot width along y however far the drag went.
            Assert.Equal(new Vector2(0, game.viewPivot.sizeDelta.x * 0.5f), game.pot.anchoredPosition);
            Vector3 moved = role.transform.position - start;
            // A dot product with forward above 1 shows the role moved more than one unit in the
            // direction it faces, not just somewhere.
            Assert.True(Vector3.Dot(moved, role.transform.forward) > 1, "role moved " + moved);
            CanvasGroup bag = game.bagBtn.GetComponent<CanvasGroup>();
            // The bag button is hidden while the stick is held; on release the knob goes back to
            // the centre and the button shows again.
            Assert.Equal(0, bag.alpha);
            game.leftJoyStick.OnPointerUp(e);
            Assert.Equal(Vector2.zero, game.pot.anchoredPosition);
            Assert.Equal(1, bag.alpha);
            // Ten horizontal drags of 100 must turn the yaw to between 1 and 90 degrees.
            var turn = new PointerEventData(null) { delta = new Vector2(100, 0) };
            for (int i = 0; i < 10; i++)
            {
                game.rightJoyStick.OnDrag(turn);
                Engine.Step();
            }
            Assert.InRange(role.transform.eulerAngles.y, 1, 90);
        }

        [Fact]
        public void AnUnloadedHudNoLongerTakesTheNextNode()
        {
            TestGame.EnterLevel();
            GameUI hud = TestGame.View<GameUI>(WinName.GameUI);
            string text = hud.missionText.text;
            // After unloading and one step, the next node still advances the event to ID 1, but
            // the old HUD's mission text stays unchanged because it no longer takes updates.
            UI.UnLoadUI(WinName.GameUI);
            Engine.Step();
            TestGame.PropEvent("100");
            Engine.Run(1.5f);
            Assert.Equal(1, BattleController.Instance.ctrlProcedure.eventCtrl.currEvent.ID);
            Assert.Equal(text, hud.missionText.text);
        }

        [Fact]
        public void DlcButtonOpensThePopupAndItsButtonClosesIt()
        {
            TestGame.Boot();
            TestGame.Click(Menu.btnStart1);
            CommonPoupu popup = UI.component.commonPopup;
            Assert.True(popup.gameObject.activeInHierarchy);
            // The popup shows one OK button with the second one hidden, and it does not freeze the
            // UI.
            Assert.Equal("Coming soon", popup.title.text);
            Assert.Equal("This mode is not ready yet", popup.content.text);
            Assert.Equal("OK", popup.buttonTexts[0].text);
            Assert.False(popup.buttons[1].gameObject.activeSelf);
            Assert.False(UI.isFreezed);
            TestGame.Click(popup.buttons[0]);
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(TestGame.MenuOpen);
        }

        [Fact]
        public void SettingsOpenWithAFadeSwitchMusicAndBackClosesThem()
        {
            TestGame.Boot();
            TestGame.Click(Menu.btnSet);
            UIModel set = UI.Get(WinName.SetUI);
            SetUI view = set.GetEntityBase<SetUI>();
            Assert.Same(set, UI.currentUI);
            CanvasGroup group = view.GetComponent<CanvasGroup>();
            // At 0.15 s the fade-in is part way; by 0.45 s in total the alpha is fully 1.
            Engine.Run(0.15f);
            Assert.InRange(group.alpha, 0.1f, 0.9f);
            Engine.Run(0.3f);
            Assert.Equal(1, group.alpha);
            Assert.True(view.musicOn.activeSelf);
            // The music toggle sets both the controller volume and the AudioSource on the "Music"
            // object to 0.
            TestGame.Click(view.musicBtn);
            Assert.False(view.musicOn.activeSelf);
            Assert.Equal(0, AudioController.Instance.musicVolume);
            Assert.Equal(0, GameObject.Find("Music").GetComponent<UnityEngine.AudioSource>().volume);
            TestGame.Click(view.backBtn);
            // Back marks the model inactive and reopens the menu at once, but the view stays
            // active until its fade-out ends, hidden with alpha 0 by 0.4 s.
            Assert.True(TestGame.MenuOpen);
            Assert.False(set.isActive);
            Assert.True(view.gameObject.activeSelf);
            Engine.Run(0.4f);
            Assert.False(view.gameObject.activeSelf);
            Assert.Equal(0, group.alpha);
        }

        [Fact]
        public void TheMarketSwitchShowsTheRateButtonAndTheRatePopupOnTheWayBackToTheMenu()
        {
            TestGame.Boot();
            // The rate button stays hidden while the switch has no answer set.
            Assert.False(Menu.markBtn.gameObject.activeSelf);
            // With swichState answering true, leaving a level through BattleSetUI returns to the
            // menu, which then shows the rate button and the rate popup.
            AndroidJavaClass.SetAnswer("com.game.sdk.CommonSDK", "swichState", true);
            TestGame.EnterLevel(false);
            TestGame.Settings();
            TestGame.Click(TestGame.View<BattleSetUI>(WinName.BattleSetUI).backBtn);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10));
            Assert.True(Menu.markBtn.gameObject.activeSelf);
            CommonPoupu popup = UI.component.commonPopup;
            Assert.Equal(("Enjoying the game? Please rate it", "Rate"), (popup.title.text, popup.buttonTexts[1].text));
            // The recorded calls are cleared so that only the clicks below are counted.
            AndroidJavaClass.Calls.Clear();
            TestGame.Click(popup.buttons[1]);
            TestGame.Click(popup.buttons[0]);
            Assert.False(popup.gameObject.activeSelf);
            TestGame.Click(Menu.markBtn);
            // Expected order: the popup's Rate button opens the market and logs a rate_2 event,
            // the OK button closes the popup without a call, and the menu's button opens the
            // market again; swichState queries are filtered out.
            Assert.Equal(new[] { "com.game.sdk.CommonSDK.gotoMarket()", "com.umeng.analytics.game.UMGameAgent.onEvent(rate_2)", "com.game.sdk.CommonSDK.gotoMarket()" },
                AndroidJavaClass.Calls.Where(c => !c.Contains("swichState")).Take(3));
        }

        [Fact]
        public void WindowStackAndFreezeKeys()
        {
            TestGame.Boot();
            WinName[] before = Stack;
            UIModel set = UI.Get(WinName.SetUI), victory = UI.Get(WinName.VictoryUI);
            set.Open();
            // Opening an open window a second time does not push it again, so the stack gains only
            // SetUI then VictoryUI.
            set.Open();
            victory.Open();
            Assert.Equal(before.Concat(new[] { WinName.SetUI, WinName.VictoryUI }), Stack);
            victory.Close(TweenerType.None);
            set.Close(TweenerType.None);
            Assert.Equal(before, Stack);
            Assert.True(TestGame.MenuOpen);

            object key = new object();
            // The first freeze with a new key returns a non-null value; repeating the same key
            // returns null.
            Assert.NotNull(UI.FreezeUI(key, Color.clear, Color.black, 0.5f));
            Assert.Null(UI.FreezeUI(key, Color.clear, Color.black, 0.5f));
            // The freeze lasts while any key still holds it, so releasing key alone leaves Menu
            // holding it.
            UI.FreezeUI(Menu);
            UI.UnFreezeUI(key);
            Assert.True(UI.isFreezed);
            // Keys destroyed while they hold the freeze do not keep it.
            GameObject a = new GameObject("a"), b = new GameObject("b");
            UI.FreezeUI(a);
            UI.FreezeUI(b);
            Object.Destroy(a);
            Object.Destroy(b);
            Engine.Step();
            // With a and b destroyed and one step taken, releasing Menu ends the freeze and hides
            // the mask.
            UI.UnFreezeUI(Menu);
            Assert.False(UI.isFreezed);
            Assert.False(UI.component.Mask.gameObject.activeSelf);
        }

        [Fact]
        public void UIPlayHooksItsCallbacksOntoTheTween()
        {
            TestGame.Boot();
            var log = new System.Collections.Generic.List<string>();
            // Callbacks set before AddTweener still fire once the 0.2 s fade runs, in
            // start-then-complete order.
            UIPlay play = new UIPlay(TweenerType.None, null).OnStart(() => log.Add("start")).OnComplete(() => log.Add("complete"));
            play.AddTweener(Menu.textGrop.DOFade(0, 0.2f));
            Engine.Run(0.5f);
            Assert.Equal(new[] { "start", "complete" }, log);
        }

        [Fact]
        public void TheWinPlaysTheCreditsThenVictoryGoesBackToTheMenu()
        {
            TestGame.EnterLevel();
            // Prop events "100" and then "101", one step apart, lead to the credits.
            TestGame.PropEvent("100");
            Engine.Step();
            TestGame.PropEvent("101");
            Assert.True(Engine.RunUntil(() => TestGame.Showing(WinName.ProducerUI), 10), "the credits did not open");
            ProducerUI credits = UI.Get(WinName.ProducerUI).GetEntityBase<ProducerUI>();
            Engine.Run(1.5f);
            // At 1.5 s the credits camera is near z -3.5, and skip is still hidden.
            Assert.Equal(-3.5f, credits.producerCamera.localPosition.z, 0.1f);
            Assert.False(credits.skip.gameObject.activeSelf);
            Engine.Run(1.25f);
            // By 2.75 s the black mask has begun to fade in.
            Assert.True(credits.blackMaskImage.color.a > 0.1f);
            Engine.Run(0.5f);
            // By 3.25 s the background has turned 180 degrees and the camera faces -x, with x
            // between 4.5 and 5.
            Assert.Equal(180, credits.bg.rotation.eulerAngles.z, 0.1f);
            Assert.Equal(-1, credits.producerCamera.forward.x, 0.01f);
            Assert.InRange(credits.producerCamera.localPosition.x, 4.5f, 5);
            Engine.Run(5);
            // At 8.25 s skip is shown but victory is not yet current; it becomes current 0.5 s
            // later.
            Assert.True(credits.skip.gameObject.activeSelf);
            Assert.NotEqual(WinName.VictoryUI, UI.currentUI.winName);
            Engine.Run(0.5f);
            UIModel victory = UI.Get(WinName.VictoryUI);
            Assert.Same(victory, UI.currentUI);
            TestGame.Click(victory.GetEntityBase<VictoryUI>().backBtn);
            // Back shows the loading cover at once; the menu must open within 5 s and the cover
            // must be hidden 0.6 s after that.
            Assert.True(UI.component.UiLoading.gameObject.activeSelf);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 5));
            Engine.Run(0.6f);
            Assert.False(UI.component.UiLoading.gameObject.activeSelf);
            // The stack ends with only MainUI, and no popup is left open.
            Assert.Equal(new[] { WinName.MainUI }, Stack);
            Assert.False(UI.component.commonPopup.gameObject.activeSelf);
        }
    }
}
