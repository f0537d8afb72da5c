/*
 * Checks single prop kinds in the level: doors with looping sounds, a landline turned into a key
 * socket, a bucket fish, a figure the landline reveals, a message note, a suitcase lock, an
 * ad-driven TV and a bed to hide under. Each test enters the level through TestGame.EnterLevel. It
 * drives the player by moving the role, tapping props by ID and clicking backpack buttons, and
 * advances time with Engine.Run, Step or RunUntil. Outcomes are read from audio sources, active
 * flags, interaction markers, the recorded prop event strings and the logged AndroidJavaClass
 * calls.
 */
using System.Collections.Generic;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using PropsGameObj;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PropKindsTests : LoggedTests
    {
        static Role Role => Player.player.role;
        static PropsView View(int id) => TestGame.PropView(id);
        static WinName Current => UIController.Instance.currentUI.winName;

        /// <summary>
        /// Places the role at a point with a yaw and runs 0.3 s, so position-driven triggers and
        /// sight checks get frames to react before the next assertion.
        /// </summary>
        static void Walk(Vector3 to, float y = 0)
        {
            Role.ChangeTrans(to, new Vector3(0, y, 0));
            Engine.Run(0.3f);
        }

        [Fact]
        public void TheTriggerSetsTheTeachingDoorKnockingAndTheChainedDoorShakingUntilTheDoorIsOpened()
        {
            TestGame.EnterLevel();
            List<string> sent = TestGame.SentPropEvents();
            var knock = ((DoorJiaoXue)View(17)).au.audioSource;
            var chain = ((DoorPropShackles)View(18)).au.audioSource;
            // Reaching z 8 enters the trigger: it must send exactly one "151" and start both
            // sounds, with the knock set to loop.
            Walk(new Vector3(0, 0, 8));
            Assert.Equal(new[] { "151" }, sent);
            Assert.True(knock.isPlaying && knock.loop);
            Assert.True(chain.isPlaying);
            // The chain sound is periodic: it must fall silent within 6 s and come back within 3 s
            // more.
            Assert.True(Engine.RunUntil(() => !chain.isPlaying, 6));
            Assert.True(Engine.RunUntil(() => chain.isPlaying, 3));

            // Tapping door 17 opens it, which sends "152", stops the knock and clears its loop,
            // and hides prop 16.
            TestGame.TapProp(17);
            Assert.Equal(new[] { "151", "152" }, sent);
            Assert.False(knock.isPlaying || knock.loop);
            Assert.False(View(16).gameObject.activeSelf);
            // After 7 s any shake cycle in progress has run out, so an 8 s watch with no replay
            // shows the shaking has stopped for good.
            Engine.Run(7);
            Assert.False(Engine.RunUntil(() => chain.isPlaying, 8));
        }

        [Fact]
        public void EnteringTheTriggerAgainKeepsTheChainedDoorToOneShakeLoop()
        {
            TestGame.EnterLevel();
            List<string> sent = TestGame.SentPropEvents();
            var chain = ((DoorPropShackles)View(18)).au.audioSource;
            // In, out to z 4, a 1.9 s pause and in again: each entry sends "151", but the second
            // entry must not start an extra shake loop.
            Walk(new Vector3(0, 0, 8));
            Walk(new Vector3(0, 0, 4));
            Engine.Run(1.9f);
            Walk(new Vector3(0, 0, 8));
            Assert.Equal(new[] { "151", "151" }, sent);
            // One loop is silent for 2 s twice in every 7 s; a second loop out of step fills those gaps.
            float silent = 0, longest = 0;
            // 80 steps of 0.1 s watch 8 s; silent grows by 0.1 per quiet step and resets on sound,
            // so longest is the longest gap, e.g. 20 quiet steps in a row give 2.0.
            for (int i = 0; i < 80; i++)
            {
                Engine.Run(0.1f);
                silent = chain.isPlaying ? 0 : silent + 0.1f;
                longest = System.Math.Max(longest, silent);
            }
            Assert.True(longest > 1.8f, "longest silence " + longest);
        }

        [Fact]
        public void TheLandlineMadeALockedSocketTakesOnlyItsKeyIntoTheEmptySlot()
        {
            TestGame.EnterLevel();
            // The landline as a locked socket for the door key, with a full slot and an empty one.
            OnlyInteractionProp socket = (OnlyInteractionProp)View(22);
            socket.model.info.arg1 = "door1";
            socket.model.info.arg2 = "1";
            socket.isLock = socket.putin = true;
            socket.putinTrans = new List<Transform> { new GameObject("full").transform, new GameObject("empty").transform };
            // The plug child marks slot 0 as full, leaving slot 1 as the only free place.
            new GameObject("plug").transform.SetParent(socket.putinTrans[0]);
            // Medicine (6) and key (1) are both taken and hp drops by 2, so the first use can show
            // healing without unlocking.
            TestGame.TakeProp(6);
            TestGame.TakeProp(1);
            Role.ChangeHp(-2);
            TestGame.TapProp(22);
            KnapsackUI bag = TestGame.View<KnapsackUI>(WinName.KnapsackUI);
            // Selecting the first bag item, the medicine, and using it heals one point, from 1 to
            // 2, and must leave the socket locked.
            TestGame.Click(bag.items[0].btn);
            Engine.Run(0.2f);
            TestGame.Click(bag.useButton);
            Engine.Run(0.2f);
            Assert.Equal(2, Role.hp);
            Assert.True(socket.isLock);

            // With the medicine spent, the use button applies the key, which must land in the
            // empty slot 1, stay visible and lose its marker.
            TestGame.TapProp(22);
            TestGame.Click(bag.useButton);
            Engine.Run(0.2f);
            Assert.False(socket.isLock);
            Assert.Same(socket.putinTrans[1], View(1).transform.parent);
            Assert.True(View(1).gameObject.activeSelf);
            Assert.Null(TestGame.Marker(View(1)));
        }

        [Fact]
        public void TheBucketFishShowsOnTheTriggerItsTapReportsTheLookAndItHidesWhenTheDoorOpens()
        {
            TestGame.EnterLevel();
            FishProp fish = (FishProp)View(19);
            // One Step lets the level settle before the fish is checked as hidden.
            Engine.Step();
            Assert.False(fish.gameObject.activeSelf);
            Walk(new Vector3(0, 0, 8));
            Assert.True(fish.gameObject.activeSelf);
            // Calls are cleared so the check sees only what the tap logs: a finishLevel report
            // named CheckFish, plus the marker text.
            AndroidJavaClass.Calls.Clear();
            TestGame.TapProp(19);
            Assert.Contains("com.umeng.analytics.game.UMGameAgent.finishLevel(CheckFish)", AndroidJavaClass.Calls);
            Assert.Equal("Something moves in the bucket", TestGame.Marker(fish).text.text);
            // Opening door 17 hides the fish again.
            TestGame.TapProp(17);
            Assert.False(fish.gameObject.activeSelf);
        }

        [Fact]
        public void TheLandlineShowsTheFigureWhichOnceSeenSendsItsEventAndHides()
        {
            TestGame.EnterLevel();
            List<string> sent = TestGame.SentPropEvents();
            PropsView figure = View(20);
            Assert.False(figure.gameObject.activeSelf);
            // Tapping the landline sends "154", removes the landline's own marker and shows the
            // figure.
            TestGame.TapProp(22);
            Assert.Equal(new[] { "154" }, sent);
            Assert.Null(TestGame.Marker(View(22)));
            Assert.True(figure.gameObject.activeSelf);
            // Standing at z -2 turned to 180 is not enough for the figure to count as seen; only
            // from z -4 turned to 180 does it send "153" and hide.
            Walk(new Vector3(6, 0, -2), 180);
            Assert.Equal(new[] { "154" }, sent);
            Walk(new Vector3(6, 0, -4));
            Walk(new Vector3(6, 0, -4), 180);
            Assert.Equal(new[] { "154", "153" }, sent);
            Assert.False(figure.gameObject.activeSelf);
        }

        [Fact]
        public void TheMessageShowsItsTextForTwoSecondsWhenTapped()
        {
            TestGame.EnterLevel();
            PropsView note = View(21);
            // The note's marker text exists but stays hidden until the tap, then shows the message
            // and hides again after 2 s.
            TestGame.StandBefore(note);
            Text text = TestGame.Marker(note).text;
            Assert.False(text.gameObject.activeSelf);
            TestGame.TapProp(21);
            Assert.Equal("Don't let her see you", text.text);
            Assert.True(text.gameObject.activeSelf);
            Engine.Run(2);
            Assert.False(text.gameObject.activeSelf);
        }

        [Fact]
        public void TheSmallKeyGoesIntoTheSuitcaseLockAndItsLidOpens()
        {
            TestGame.EnterLevel();
            DoAnimationPutin suitcase = (DoAnimationPutin)View(23);
            Assert.True(suitcase.isLock);
            // With the small key (24) held, tapping the locked suitcase opens the backpack; using
            // the key unlocks it, parents the key to putinTrans[0], turns the first animated part
            // to 270 degrees on x and removes the marker.
            TestGame.TakeProp(24);
            TestGame.TapProp(23);
            Assert.Equal(WinName.KnapsackUI, Current);
            TestGame.Click(TestGame.View<KnapsackUI>(WinName.KnapsackUI).useButton);
            Engine.Run(0.6f);
            Assert.False(suitcase.isLock);
            Assert.Same(suitcase.putinTrans[0], View(24).transform.parent);
            // Assert.Equal with precision 1 compares the angle to one decimal place.
            Assert.Equal(270, suitcase.m_anim[0].transform.localEulerAngles.x, 1);
            Assert.Null(TestGame.Marker(suitcase));
        }

        [Fact]
        public void TheTvOffersNoAdUntilOneIsCachedAndTheWatchedAdOpensTheSuitcase()
        {
            TestGame.EnterLevel();
            List<string> sent = TestGame.SentPropEvents();
            ADTVProp tv = (ADTVProp)View(25);
            AndroidJavaClass.Calls.Clear();
            // With no ad cached, the tap shows "No signal" and must not ask the ad service to
            // play.
            TestGame.TapProp(25);
            Assert.Equal("No signal", TestGame.Marker(tv).text.text);
            Assert.DoesNotContain("com.game.sdk.AdSDK.playRewardAd(TV)", AndroidJavaClass.Calls);

            // SetAnswer makes the isAdCache query answer true, so the next tap requests the TV
            // reward ad.
            AndroidJavaClass.SetAnswer("com.game.sdk.AdSDK", "isAdCache", true);
            TestGame.TapProp(25);
            Assert.Contains("com.game.sdk.AdSDK.playRewardAd(TV)", AndroidJavaClass.Calls);
            // Reporting the reward as true sends "156" and opens the suitcase (view 23) just as
            // its key would.
            SDK.UACommunication.Instance.Reward("true");
            Engine.Run(0.6f);
            Assert.Equal(new[] { "156" }, sent);
            Assert.Equal(270, ((DoAnimationPutin)View(23)).m_anim[0].transform.localEulerAngles.x, 1);
        }

        [Fact]
        public void UnderTheBedTheStickHidesAndTheGhostOnItsRoundKillsWithTheBedScene()
        {
            TestGame.EnterLevel();
            GameUI hud = TestGame.View<GameUI>(WinName.GameUI);
            string scene = null;
            // The last node animation name is captured so the test can check which death scene
            // plays.
            EventCenter.GetEvent<GameEvent<string>>("Event_NodeAnimatorFinish").Register(n => scene = n);
            BedProp bed = (BedProp)View(27);
            // Tapping the bed gives the Hide buff, hides the joystick and interaction panel, and
            // moves the role to hideTrans within 1.5 s.
            TestGame.TapProp(27);
            Assert.True(Role.ContainBuff(BuffID.Hide));
            Assert.False(hud.leftJoyStick.gameObject.activeSelf || hud.interactionUIPanel.activeSelf);
            Assert.True(Engine.RunUntil(() => Role.transform.position == bed.hideTrans.position, 1.5f));
            // The hide button brings the role out at outTrans and gives the joystick back.
            TestGame.Click(hud.hideBtn);
            Engine.Run(0.3f);
            Assert.Equal(bed.outTrans.position, Role.transform.position);
            Assert.True(hud.leftJoyStick.gameObject.activeSelf);

            // Hiding again lets the ghost's round reach the bed: the role must die within 25 s,
            // and the MWifeAttackDown scene must follow within 5 s.
            TestGame.TapProp(27);
            Assert.True(Engine.RunUntil(() => Role.isDead, 25));
            Assert.True(Engine.RunUntil(() => scene == "MWifeAttackDown", 5));
        }
    }
}
