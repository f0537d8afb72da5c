/*
 * Revives the player at a given position and facing. It hides the light and weapon points, closes
 * any open window, starts a three-second resurrection mask and plays two sounds. Then it branches
 * on the role's hp. With hp above 1 or exactly 1, an animation plays, then a one-second camera
 * field-of-view tween, and afterwards the role, game UI, light and weapon are restored and the
 * run-time sequence is advanced. With hp 0, a backpack prop is used if held; otherwise a rewarded
 * ad is offered when one is cached, or the game returns to the main menu. With hp below 0, no
 * branch runs and the sequence is not advanced.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.UI;
using PropsGameObj;
using SDK;
using System.Collections;
using UnityEngine;

namespace EnterBattle
{
    public class ResurrectionAgain : IEnterBattle
    {
        /// <summary>
        /// Stored in BeginEnter and read only in ADEnd. The ad result arrives through a callback
        /// outside the closures that captured runTime, so the sequence must be kept here to be
        /// advanced later.
        /// </summary>
        RunTimeSequence rts;

        public override void BeginEnter(RunTimeSequence runTime, Vector3 pos, Vector3 dir)
        {
            rts = runTime;
            Player.player.role.lightPoint.gameObject.SetActive(false);
            Player.player.role.weaponPoint.gameObject.SetActive(false);
            // Paired with the Reset(false) that every success path calls once its animation and
            // camera tween have both completed.
            Player.player.role.Reset(true, pos, dir);
            // currentUI is null when no window is open, so Close is only called on a real window.
            if (Singleton<UIController>.Instance.currentUI != null)
            {
                Singleton<UIController>.Instance.currentUI.Close(FrameWork.UI.TweenerType.None);
            }
            Singleton<UIController>.Instance.component.BlackMaskChange.Resurrection(3f);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.ResurrectionAgain);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Alarmclock);
            // The hp value picks the animation: ResurrectionAgain for 2 and up, Resurrection02 for
            // 1, EatDrug for 0.
            if (Player.player.role.hp > 1)
            {
                Player.player.role.animCtrl.Play(RoleAnimType.ResurrectionAgain, "Default", false).OnComplete(delegate ()
                {
                    Player.player.role.roleCamera.DOFieldOfView(Player.player.role.cameraFov, 1f).OnComplete(delegate ()
                    {
                        Player.player.role.Reset(false);
                        Singleton<UIController>.Instance.Get(WinName.GameUI).Open(FrameWork.UI.TweenerType.None);
                        // The hp tutorial appears only on this branch, and only until
                        // NewHandController reports HpTeach as passed.
                        if (!Singleton<NewHandController>.Instance.IsPass("HpTeach"))
                        {
                            Singleton<NewHandController>.Instance.Play("HpTeach");
                            Singleton<UIController>.Instance.component.teachPopup.Open(TeachPopup.TeachType.hp);
                        }
                        // The light point comes back only if lightEventClose is false, while the
                        // weapon point is always re-enabled.
                        if (!Player.player.role.lightEventClose)
                        {
                            Player.player.role.lightPoint.gameObject.SetActive(true);
                        }
                        Player.player.role.weaponPoint.gameObject.SetActive(true);
                        // Advancing only inside the innermost callback makes the sequence wait for
                        // both the animation and the camera tween.
                        runTime.NextAction();
                    });
                });
            }
            else if (Player.player.role.hp == 1)
            {
                Player.player.role.animCtrl.Play(RoleAnimType.Resurrection02, "Default", false).OnComplete(delegate ()
                {
                    Player.player.role.roleCamera.DOFieldOfView(Player.player.role.cameraFov, 1f).OnComplete(delegate ()
                    {
                        Player.player.role.Reset(false);
                        Singleton<UIController>.Instance.Get(WinName.GameUI).Open(FrameWork.UI.TweenerType.None);
                        if (!Player.player.role.lightEventClose)
                        {
                            Player.player.role.lightPoint.gameObject.SetActive(true);
                        }
                        Player.player.role.weaponPoint.gameObject.SetActive(true);
                        runTime.NextAction();
                    });
                });
            }
            else if (Player.player.role.hp == 0)
            {
                Player.player.role.animCtrl.Play(RoleAnimType.EatDrug, "Default", false).OnComplete(delegate ()
                {
                    // Looks up the prop by id in the battle backpack; a null result means the
                    // player does not hold it.
                    ViewTakeProp vtpObj = Singleton<FrameWork.Battle.BattleController>.Instance.GetCtrl<FrameWork.Battle.BattleBackpackCtrl>().GetProp(339);
                    if (vtpObj != null)
                    {
                        // The prop is used on the view object and then consumed through the
                        // backpack controller before the DrugYes animation runs.
                        vtpObj.Use();
                        Singleton<FrameWork.Battle.BattleController>.Instance.GetCtrl<FrameWork.Battle.BattleBackpackCtrl>().UseProp(vtpObj);
                        Player.player.role.animCtrl.Play(RoleAnimType.DrugYes, "Default", false).OnComplete(delegate ()
                        {
                            Player.player.role.roleCamera.DOFieldOfView(Player.player.role.cameraFov, 1f).OnComplete(delegate ()
                            {
                                Player.player.role.Reset(false);
                                Singleton<UIController>.Instance.Get(WinName.GameUI).Open(FrameWork.UI.TweenerType.None);
                                if (!Player.player.role.lightEventClose)
                                {
                                    Player.player.role.lightPoint.gameObject.SetActive(true);
                                }
                                Player.player.role.weaponPoint.gameObject.SetActive(true);
                                runTime.NextAction();
                            });
                        });
                    }
                    else
                    {
                        // The choice popup only appears when a resurrection ad is cached; without
                        // one, the game goes straight to the defeat path.
                        if (SDK.SDKMessage.GetInstance().MyAdSDKBase.IsAdCache(SDK.E_AdScene.Resurrection))
                        {
                            // The first button leads to ViewAD and the second to BackMain.
                            Singleton<UIController>.Instance.OpenCommonPopup(901, 2, 902, 1, new CommonPoupu.ButtonOption[2]
                            {
                            new CommonPoupu.ButtonOption(903, ViewAD, Color.red),
                            new CommonPoupu.ButtonOption(904, BackMain, Color.gray),
                            });
                        }
                        else
                        {
                            BackMain();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// ADEnd is registered before the ad starts so that the reward result has a receiver. The
        /// popup is then closed.
        /// </summary>
        public void ViewAD()
        {
            UACommunication.Instance.AddReward(ADEnd);
            SDKMessage.GetInstance().MyAdSDKBase.PlayRewardAd(E_AdScene.Resurrection);
            Singleton<UIController>.Instance.component.commonPopup.Close();
        }

        /// <summary>
        /// Also reached from the no-ad path, where no popup was opened, so closing the popup comes
        /// first in every case. Game over is logged, DrugNo plays, and after it the screen goes
        /// black with the end text. The return to the main menu runs as a coroutine on
        /// BattleController.
        /// </summary>
        public void BackMain()
        {
            Singleton<UIController>.Instance.component.commonPopup.Close();

            Singleton<AnalyticsManager>.Instance.GameOver();
            Player.player.role.animCtrl.Play(RoleAnimType.DrugNo, "Default", false).OnComplete(delegate ()
            {
                Singleton<UIController>.Instance.component.BlackMaskChange.Black();
                Singleton<UIController>.Instance.component.BlackMaskChange.ShowEndText();
                Singleton<FrameWork.Battle.BattleController>.Instance.StartCoroutine(WaitBackToMain());
            });
        }

        IEnumerator WaitBackToMain()
        {
            // Keeps the black screen and end text up for four seconds before leaving the battle;
            // the mask then fades out over 0.25 seconds.
            yield return new WaitForSeconds(4f);
            Singleton<FrameWork.Battle.BattleController>.Instance.BackToMain();
            Singleton<UIController>.Instance.component.BlackMaskChange.Close(0.25f);
        }

        public void ADEnd(string type)
        {
            // Unregisters first, so a later ad result does not run this handler again.
            UACommunication.Instance.RemoveReward(ADEnd);
            // The result arrives as a string and is parsed with ToBool. A false result falls
            // through to BackMain.
            if (type.ToBool())
            {
                // ChangeHp(1) runs seven seconds later, while the DrugYes animation and camera
                // tween go on at the same time.
                Singleton<FrameWork.Battle.BattleController>.Instance.StartCoroutine(WaitChangeHp(7));
                Player.player.role.animCtrl.Play(RoleAnimType.DrugYes, "Default", false).OnComplete(delegate ()
                {
                    Player.player.role.roleCamera.DOFieldOfView(Player.player.role.cameraFov, 1f).OnComplete(delegate ()
                    {
                        Player.player.role.Reset(false);
                        Singleton<UIController>.Instance.Get(WinName.GameUI).Open(FrameWork.UI.TweenerType.None);
                        if (!Player.player.role.lightEventClose)
                        {
                            Player.player.role.lightPoint.gameObject.SetActive(true);
                        }
                        Player.player.role.weaponPoint.gameObject.SetActive(true);
                        // Uses the stored rts, since this method has no runTime parameter.
                        rts.NextAction();
                    });
                });
            }
            else
            {
                BackMain();
            }
        }

        IEnumerator WaitChangeHp(float time)
        {
            yield return new WaitForSeconds(time);
            Player.player.role.ChangeHp(1);
        }

        /// <summary>
        /// The overload without a sequence does nothing for this entry type.
        /// </summary>
        public override void BeginEnter(Vector3 pos, Vector3 dir)
        {

        }
    }
}
