/*
 * Checks the shared prop and backpack mechanics of the level: taking and using items, locked
 * doors, hiding, throwing, firing, buff stacking, the phone and TV chain, the flashlight battery,
 * and the wire and socket. Each test enters the level fresh. It acts through the HUD, the backpack
 * and look-up windows, or direct calls on BattleBackpackCtrl and Role, and advances the engine
 * clock between steps. Assertions read the current window, role buffs and hp, backpack contents,
 * prop lock and open flags, transforms, pooled effects and the sent prop event strings.
 */
using System.Collections.Generic;
using System.Linq;
using FrameWork;
using FrameWork.Art;
using FrameWork.Battle;
using FrameWork.UI;
using PropsGameObj;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class PropsTests : LoggedTests
    {
        static BattleController Battle => BattleController.Instance;
        static Role Role => Player.player.role;
        static GameUI Hud => TestGame.View<GameUI>(WinName.GameUI);
        static KnapsackUI Bag => TestGame.View<KnapsackUI>(WinName.KnapsackUI);
        static LookUpUI LookUp => TestGame.View<LookUpUI>(WinName.LookUpUI);
        static BattleBackpackCtrl Backpack => Battle.GetCtrl<BattleBackpackCtrl>();
        static WinName Current => UIController.Instance.currentUI.winName;
        static PropsView View(int id) => TestGame.PropView(id);
        static InteractionUIItem Marker(PropsView prop) => TestGame.Marker(prop);

        /// <summary>
        /// Clicks, then runs 0.2 s so the click's window change or effect has frames to take place
        /// before the checks.
        /// </summary>
        static void Press(UIBtnBase button)
        {
            TestGame.Click(button);
            Engine.Run(0.2f);
        }

        /// <summary>
        /// Counts active effects of type T under the battle effect root; the search includes
        /// inactive children, so an idle pooled effect counts as zero rather than being missed.
        /// </summary>
        static int Playing<T>() where T : EffectBase => Battle.effectTransform.GetComponentsInChildren<T>(true).Count(e => e.gameObject.activeSelf);

        [Fact]
        public void WalkingToTheKeyShowsItsMarkerAndTakingItPutsItInTheBackpack()
        {
            TestGame.EnterLevel();
            PropsView key = View(1);
            // At the start the key is out of sight range, so it has no marker and none of the
            // action buttons or look UI is shown.
            Assert.Null(Marker(key));
            Assert.DoesNotContain(new[] { Hud.hideBtn.gameObject, Hud.throwBtn.gameObject, Hud.fireBtn.gameObject, Hud.lookPoint, Hud.girlUI }, g => g.activeSelf);
            UIScrollBase stick = Hud.leftJoyStick;
            // Pressing the stick and dragging up walks the role forward; every RunUntil frame
            // repeats an empty drag so the stick stays held until the condition holds.
            stick.OnPointerDown(new PointerEventData(null));
            stick.OnDrag(new PointerEventData(null) { delta = new Vector2(0, 100) });
            Assert.True(Engine.RunUntil(() => { stick.OnDrag(new PointerEventData(null)); return Marker(key) != null; }, 3));
            // The hand to tap shows only within reach.
            Assert.False(Marker(key).hand.gameObject.activeSelf);
            // The marker appears before the tap hand, so the role has to keep walking until it is
            // within reach.
            Assert.True(Engine.RunUntil(() => { stick.OnDrag(new PointerEventData(null)); return Marker(key).hand.gameObject.activeSelf; }, 3));
            stick.OnPointerUp(new PointerEventData(null));
            Engine.Run(0.2f);
            // Reach is the role's 1.5 m from the eye.
            Role.ChangeTrans(key.lookPoint.position - new Vector3(0, 0, 1.45f), Vector3.zero);
            Engine.Step();
            Assert.True(Marker(key).hand.gameObject.activeSelf);
            // The role must also still be on the positive z side and within visionDistance of the
            // key.
            Assert.True(Role.transform.position.z > 0 && Vector3.Distance(Role.transform.position, key.transform.position) <= Role.visionDistance);
            Assert.Equal(key.PropName, Marker(key).text.text);

            // Tapping the hand opens LookUpUI with the LookUp buff and the key as showProp; this
            // item offers no put-down button, only take.
            TestGame.Click(Marker(key).hand.GetComponent<UIBtnBase>());
            Engine.Run(0.3f);
            Assert.Equal(WinName.LookUpUI, Current);
            Assert.True(Role.ContainBuff(BuffID.LookUp));
            Assert.Same(key, Backpack.showProp);
            Assert.Equal(key.PropDescribe, LookUp.describeText.text);
            Assert.False(LookUp.putdownBtn.gameObject.activeSelf);
            // Taking closes the look-up, drops the buff, stores the key as the only backpack entry
            // and hides it in the world.
            Press(LookUp.tackBtn);
            Assert.Equal(WinName.GameUI, Current);
            Assert.False(Role.ContainBuff(BuffID.LookUp));
            Assert.Same(key, Backpack.propsViews.Single().propsView);
            Assert.False(key.gameObject.activeSelf);
            Assert.Null(Marker(key));
        }

        [Fact]
        public void TheKeyUnlocksTheDoorFromTheBackpackAndTheDoorOpensAndCloses()
        {
            TestGame.EnterLevel();
            List<string> sent = TestGame.SentPropEvents();
            DoorProp door = (DoorProp)View(2);
            Assert.True(door.isLock);
            // The door's single unlock prop is the key, so tapping the locked door opens the
            // backpack with the key and its use button.
            Assert.Same(View(1), door.unlockProp.Single().view);
            TestGame.TakeProp(1);

            TestGame.TapProp(2);
            Assert.Equal(WinName.KnapsackUI, Current);
            Assert.Same(View(1), Bag.items[0].prop);
            Assert.True(Bag.useButton.gameObject.activeSelf);
            // Using the key unlocks and opens the door to 90 degrees, spends the key, clears the
            // Knapsack buff and sends "100", which moves the node event to ID 1 within 2 s.
            Press(Bag.useButton);
            Engine.Run(0.5f);
            Assert.Equal(WinName.GameUI, Current);
            Assert.False(door.isLock);
            Assert.True(door.isOpen);
            Assert.Equal(90, door.m_transform.localEulerAngles.y, 1);
            Assert.Empty(Backpack.propsViews);
            Assert.False(Role.ContainBuff(BuffID.Knapsack));
            Assert.True(Engine.RunUntil(() => Battle.ctrlProcedure.eventCtrl.currEvent.ID == 1, 2));

            // Once unlocked, taps only toggle between 0 and 90 degrees and send no further events.
            TestGame.TapProp(2);
            Assert.False(door.isOpen);
            Assert.Equal(0, door.m_transform.localEulerAngles.y, 1);
            TestGame.TapProp(2);
            Assert.True(door.isOpen);
            Assert.Equal(new[] { "100" }, sent);
        }

        [Fact]
        public void MedicineUsedFromTheBackpackOfTheLockedDoorHealsOnceAndLeavesItLocked()
        {
            TestGame.EnterLevel();
            TestGame.TakeProp(6);
            // hp 3 less 2 is 1; the medicine heals one point to 2, and the door stays locked
            // because medicine is not its unlock prop.
            Role.ChangeHp(-2);
            TestGame.TapProp(2);
            Press(Bag.items[0].btn);
            Press(Bag.useButton);
            Assert.Equal(2, Role.hp);
            Assert.True(((DoorProp)View(2)).isLock);
        }

        [Fact]
        public void EventFiveTurnsTheDoorPartlyOpenTowardItsOpenSide()
        {
            TestGame.EnterLevel();
            DoorProp door = (DoorProp)View(2);
            // Event "5" with these arguments turns the door partway; after 0.5 s the yaw must be
            // 27 degrees to one decimal place.
            door.OnEventGet("5", null, "0", "0.2");
            Engine.Run(0.5f);
            Assert.Equal(27, door.m_transform.localEulerAngles.y, 1);
        }

        [Fact]
        public void ADoorThatOnlySwitchesIsNotLeftMoving()
        {
            TestGame.EnterLevel();
            DoorProp door = (DoorProp)View(17);
            // In Switch mode a tap opens the door at once, so InActivity must already be false and
            // must stay false after event "5".
            door.interactionType = DoorProp.InteractionType.Switch;
            TestGame.TapProp(17);
            Assert.True(door.isOpen);
            Assert.False(door.InActivity);
            door.OnEventGet("5", null, "0", "0");
            Engine.Run(0.3f);
            Assert.False(door.InActivity);
        }

        [Fact]
        public void HidingInTheCabinetAndComingOutWithTheHideButton()
        {
            TestGame.EnterLevel();
            CabinetProp cabinet = (CabinetProp)View(3);
            // Tapping the cabinet hides the role at hideTrans, records the cabinet as hideProp,
            // shows the hide button and the teaching popup, and removes its marker.
            TestGame.TapProp(3);
            Assert.True(Role.ContainBuff(BuffID.Hide));
            Assert.Same(cabinet, Backpack.hideProp);
            Assert.Equal(cabinet.hideTrans.position, Role.transform.position);
            Assert.True(Hud.hideBtn.gameObject.activeSelf);
            Assert.True(UIController.Instance.component.teachPopup.gameObject.activeSelf);
            Assert.Null(Marker(cabinet));
            // The ghost's patrol passes 8 to 13 m away, facing the cabinet: its walls hide the player.
            AIBase ghost = Battle.GetCtrl<BattleAICtrl>().GetAI(ai => true)[0];
            Assert.False(Engine.RunUntil(() => ghost.AiCtrl.FightingCtrl.Target != null, 15));

            // Leaving puts the role at (6, 0, 2), clears the hide state and button, shows the
            // interaction UI again and closes the door back to closeValue.
            Press(Hud.hideBtn);
            Engine.Run(0.5f);
            Assert.False(Role.ContainBuff(BuffID.Hide));
            Assert.Null(Backpack.hideProp);
            Assert.Equal(new Vector3(6, 0, 2), Role.transform.position);
            Assert.False(Hud.hideBtn.gameObject.activeSelf);
            Assert.True(cabinet.showInteractionUI);
            Assert.Equal(cabinet.closeValue, cabinet.door.localEulerAngles);
        }

        [Fact]
        public void AThrownCupPlaysItsHitEffectWhichGoesBackToThePool()
        {
            TestGame.EnterLevel();
            PropsModel cup = Battle.GetCtrl<BattlePropsCtrl>().GetProps(4);
            // Tapping the cup arms it and gives the ThrowWeapon buff and the throw button.
            TestGame.TapProp(4);
            Assert.Same(cup.view, Backpack.armProp);
            Assert.True(Role.ContainBuff(BuffID.ThrowWeapon));
            Assert.True(Hud.throwBtn.gameObject.activeSelf);

            // Turn toward the door two metres to the left and throw.
            Role.ChangeTrans(new Vector3(5, 0, 3), new Vector3(0, 270, 0));
            // After the throw, the view is released within 1 s while playerTake stays set, and the
            // single hit effect must land between x 3.5 and 4.5.
            Press(Hud.throwBtn);
            Assert.False(Role.ContainBuff(BuffID.ThrowWeapon));
            Assert.True(Engine.RunUntil(() => cup.view == null, 1));
            Assert.True(cup.playerTake);
            EffectBase effect = Battle.effectTransform.GetComponentsInChildren<EffectBase>(true).Single();
            Assert.True(effect.gameObject.activeSelf);
            Assert.InRange(effect.transform.position.x, 3.5f, 4.5f);
            // Once the effect deactivates, playing CupHit again must hand back the same instance,
            // showing it went back to the pool.
            Assert.True(Engine.RunUntil(() => !effect.gameObject.activeSelf, 2));
            Assert.Same(effect, Battle.GetCtrl<BattleEffectCtrl>().Play(EffectName.CupHit, Vector3.zero, Vector3.zero).effect);
            // Node 1 keeps the cup as it is: broken.
            TestGame.PropEvent("100");
            Engine.Run(1);
            Assert.Equal(1, Battle.ctrlProcedure.eventCtrl.currEvent.ID);
            Assert.Null(cup.view);
        }

        [Fact]
        public void TheGunFiresOncePerBulletUntilItIsEmpty()
        {
            TestGame.EnterLevel();
            M1911 gun = (M1911)View(5);
            TestGame.TapProp(5);
            Assert.True(Role.ContainBuff(BuffID.ShotWeapon));
            Assert.Same(Role.weaponPoint, gun.transform.parent);
            // Six rounds, from 6 bullets down to 1. In each, the first press shows one GunShot and
            // the second press 0.2 s later spends nothing, since the count must drop by exactly
            // one per round. The 1 s run then lets the shot finish.
            for (int i = 6; i > 0; i--)
            {
                Assert.Equal(i, gun.bulletCount);
                Press(Hud.fireBtn);
                Assert.Equal(1, Playing<GameEffect.GunShot>());
                Press(Hud.fireBtn);
                Engine.Run(1f);
            }
            Assert.Equal(0, gun.bulletCount);
            // When empty, m_trans sits at emptyPos, and further presses neither fire nor change
            // the count.
            Assert.Equal(gun.emptyPos, gun.m_trans.localPosition);
            Assert.Equal(0, Playing<GameEffect.GunShot>());
            Press(Hud.fireBtn);
            Assert.Equal(0, Playing<GameEffect.GunShot>());
            Assert.Equal(0, gun.bulletCount);
        }

        [Fact]
        public void TheTaserFiresOnlyWithACartridgeFromTheBackpack()
        {
            TestGame.EnterLevel();
            TestGame.TapProp(8);
            Assert.True(Role.ContainBuff(BuffID.ShotWeapon));
            // Held without a cartridge, fire shows no TaserShot.
            Press(Hud.fireBtn);
            Assert.Equal(0, Playing<GameEffect.TaserShot>());

            TestGame.TakeProp(9);
            Assert.Single(Backpack.propsViews);
            // With one cartridge in the backpack, fire consumes it and shows one shot; 1.5 s later
            // the next press finds no cartridge and shows nothing.
            Press(Hud.fireBtn);
            Assert.Equal(1, Playing<GameEffect.TaserShot>());
            Assert.Empty(Backpack.propsViews);
            Engine.Run(1.5f);
            Press(Hud.fireBtn);
            Assert.Equal(0, Playing<GameEffect.TaserShot>());
        }

        [Fact]
        public void EachStackedCartridgeHasTheItemsUses()
        {
            TestGame.EnterLevel();
            ViewTakeProp cartridge = (ViewTakeProp)View(9);
            // With useCount 2, taking a cartridge and adding it again gives a stack of two, four
            // uses in all. After three uses one item with one use is left, since two uses spend
            // the first item and one the second. The fourth use empties the backpack.
            cartridge.useCount = 2;
            TestGame.TakeProp(9);
            Backpack.AddProp(cartridge);
            for (int i = 0; i < 3; i++)
                Backpack.UseProp(cartridge);
            Assert.Equal((1, 1), (Backpack.propsViews.Single().count, Backpack.propsViews.Single().useCount));
            Backpack.UseProp(cartridge);
            Assert.Empty(Backpack.propsViews);
        }

        [Fact]
        public void MedicineHealsOnlyBelowFullHealth()
        {
            TestGame.EnterLevel();
            TestGame.TakeProp(6);
            Assert.Equal(3, Role.hp);
            // At full hp 3, selecting the medicine shows no use button; at hp 2 it does, and using
            // it restores 3, lights the first heart line and spends the medicine.
            Press(Hud.bagBtn);
            Press(Bag.items[0].btn);
            Assert.False(Bag.useButton.gameObject.activeSelf);
            Press(Bag.closeButton);

            Role.ChangeHp(-1);
            Press(Hud.bagBtn);
            Press(Bag.items[0].btn);
            Assert.True(Bag.useButton.gameObject.activeSelf);
            Press(Bag.useButton);
            Assert.Equal(3, Role.hp);
            Assert.True(Hud.heartLines[0].activeSelf);
            Assert.Empty(Backpack.propsViews);
        }

        [Fact]
        public void BuffTypesDecideWhatAHeldBuffDoes()
        {
            TestGame.EnterLevel();
            var removed = new List<BuffID>();
            // Removed buffs are logged through Event_RemoveBuff so the expiry order can be checked
            // at the end.
            EventCenter.GetEvent<GameEvent<Buff>>(ConstKey.Event_RemoveBuff).Register(b => removed.Add(b.buffID));

            // The default add refuses a duplicate by returning null, and RemoveBuff reports
            // whether anything was removed.
            Assert.NotNull(Role.AddBuff(BuffID.Film));
            Assert.Null(Role.AddBuff(BuffID.Film));
            Assert.Single(Role.buff);
            Assert.True(Role.RemoveBuff(BuffID.Film));
            Assert.False(Role.RemoveBuff(BuffID.Film));

            // Restart: re-adding at 0.7 s returns the same buff and restarts its 1 s timer, so it
            // is still present at 1.4 s and gone at 1.8 s, which is 1.1 s after the restart.
            Buff walk = Role.AddBuff(BuffID.Walk, BuffType.Restart, 1, 1f);
            Engine.Run(0.7f);
            Assert.Same(walk, Role.AddBuff(BuffID.Walk, BuffType.Restart, 1, 1f));
            Engine.Run(0.7f);
            Assert.True(Role.ContainBuff(BuffID.Walk));
            Engine.Run(0.4f);
            Assert.False(Role.ContainBuff(BuffID.Walk));

            // AdditionIgnore with limit 2 accepts two adds and refuses the third; AdditionRestart
            // stacks and also restarts the timer, so OnLadder outlives 1.4 s.
            Assert.NotNull(Role.AddBuff(BuffID.Crouch, BuffType.AdditionIgnore, 2));
            Assert.NotNull(Role.AddBuff(BuffID.Crouch, BuffType.AdditionIgnore, 2));
            Assert.Null(Role.AddBuff(BuffID.Crouch, BuffType.AdditionIgnore, 2));
            Assert.NotNull(Role.AddBuff(BuffID.OnLadder, BuffType.AdditionRestart, 1, 1f));
            Engine.Run(0.7f);
            Assert.NotNull(Role.AddBuff(BuffID.OnLadder, BuffType.AdditionRestart, 1, 1f));
            Engine.Run(0.7f);
            Assert.True(Role.ContainBuff(BuffID.OnLadder));
            // Stacks stay one entry per ID; Crouch has no duration and is never removed, so the
            // removal log holds only Film, Walk and OnLadder.
            Assert.Equal(new[] { BuffID.Crouch, BuffID.OnLadder }, Role.buff.Select(b => b.buffID));
            Engine.Run(0.4f);
            Assert.Equal(new[] { BuffID.Film, BuffID.Walk, BuffID.OnLadder }, removed);
        }

        [Fact]
        public void ThePhoneTurnsTheTvOnAndTurningItOffSendsTheNodeEvent()
        {
            TestGame.EnterLevel();
            List<string> sent = TestGame.SentPropEvents();
            TVProp tv = (TVProp)View(11);
            UnityEngine.AudioSource ring = View(10).GetComponent<UnityEngine.AudioSource>();
            // At the start the phone rings on a loop, the TV effect is off, and the TV has no
            // marker even with the player standing before it.
            Assert.True(ring.isPlaying && ring.loop);
            Assert.Equal("Phonering", ring.clip.name);
            TestGame.StandBefore(tv);
            Assert.Null(Marker(tv));
            Assert.False(tv.effects[0].activeSelf);

            // Picking up the phone stops the ring; putting it down places it at (15, 0, 3), turns
            // the TV effect on and makes the TV tappable.
            TestGame.TapProp(10);
            Assert.False(ring.isPlaying);
            Assert.Equal(WinName.LookUpUI, Current);
            Press(LookUp.putdownBtn);
            Assert.Equal(new Vector3(15, 0, 3), View(10).transform.position);
            Assert.True(tv.effects[0].activeSelf);
            TestGame.StandBefore(tv);
            Assert.NotNull(Marker(tv));

            // Turning the TV off hides its effect and marker and sends "101" after the phone's
            // "102".
            TestGame.TapProp(11);
            Assert.False(tv.effects[0].activeSelf);
            Assert.Null(Marker(tv));
            Assert.Equal(new[] { "102", "101" }, sent);
            // Node 1 waits for a TV turned off while it runs.
            TestGame.PropEvent("100");
            Engine.Run(1);
            Assert.Equal(1, Battle.ctrlProcedure.eventCtrl.currEvent.ID);
        }

        [Fact]
        public void TheFlashlightGoesToTheLightPointFlickersWhenDrainedAndThreeShakesRechargeIt()
        {
            TestGame.EnterLevel();
            Flashligh light = (Flashligh)View(7);
            // Tapping the flashlight stores it as lightProp and mounts it on lightPoint.
            TestGame.TapProp(7);
            Assert.Same(light, Backpack.lightProp);
            Assert.Same(Role.lightPoint, light.transform.parent);
            Assert.Null(Marker(light));
            // Key 1 switches the light to intensity 0 and key 2 switches it back on; the battery
            // then lasts past 119 s and dims within the next 2 s.
            Input.PressKey(KeyCode.Alpha1);
            Engine.Step();
            Assert.Equal(0, light.m_light.intensity);
            Input.PressKey(KeyCode.Alpha2);
            Engine.Step();
            Engine.Run(119);
            Assert.Equal(1, light.m_light.intensity);
            // Drained, it dims and flickers for 2 s in every 5 s.
            Assert.True(Engine.RunUntil(() => light.m_light.intensity < 0.5f, 2));
            Engine.Run(2);
            Assert.True(light.m_light.intensity > 0.9f);
            Assert.True(Engine.RunUntil(() => light.m_light.intensity < 0.5f, 4));

            // A tilt held for some frames is one shake; three shakes recharge it.
            Input.gyro.rotationRateUnbiased = new Vector3(0, 1, 0);
            Engine.Run(0.1f);
            Input.gyro.rotationRateUnbiased = Vector3.zero;
            Assert.True(Engine.RunUntil(() => light.m_light.intensity < 0.5f, 5));
            // Three one-frame tilts, each followed by a still frame, count as three shakes; they
            // restore full intensity, with no dimming for the next 10 s.
            for (int i = 0; i < 3; i++)
            {
                Input.gyro.rotationRateUnbiased = new Vector3(0, 1, 0);
                Engine.Step();
                Input.gyro.rotationRateUnbiased = Vector3.zero;
                Engine.Step();
            }
            Assert.Equal(1, light.m_light.intensity);
            Assert.False(Engine.RunUntil(() => light.m_light.intensity < 1, 10));
        }

        [Fact]
        public void CuttingTheWireAndPoweringTheSocketFromTheBackpackSendTheirEvents()
        {
            TestGame.EnterLevel();
            List<string> sent = TestGame.SentPropEvents();
            WireProp wire = (WireProp)View(12);
            ElectricProp socket = (ElectricProp)View(14);
            PropsView cutters = View(13), plug = View(15);
            // Both the wire and the socket start locked, each with a single unlock prop.
            Assert.Equal((true, true, 1, 1), (wire.isLock, socket.isLock, wire.unlockProp.Count, socket.unlockProp.Count));
            TestGame.TakeProp(13);
            TestGame.TakeProp(15);
            // Using the cutters on the wire hides the wire and the cutters and sends "104".
            TestGame.TapProp(12);
            Assert.Equal(WinName.KnapsackUI, Current);
            Press(Bag.useButton);
            Assert.False(wire.isLock || wire.gameObject.activeSelf || cutters.gameObject.activeSelf);
            Assert.Equal(new[] { "104" }, sent);

            // The plug used on the socket is parented to trans[0] and stays visible; the socket
            // sends "105", loses its marker and leaves the backpack empty.
            TestGame.TapProp(14);
            Assert.Equal(WinName.KnapsackUI, Current);
            Press(Bag.useButton);
            Assert.False(socket.isLock);
            Assert.Same(socket.trans[0], plug.transform.parent);
            Assert.True(plug.gameObject.activeSelf);
            Assert.Null(Marker(socket));
            Assert.Empty(Backpack.propsViews);
            Assert.Equal(new[] { "104", "105" }, sent);
        }
    }
}
