/*
 * Plays the standard revive without moving the player: Reset(true) gets no position, so pos and
 * dir are ignored. It does not branch on hp and has no tutorial or item step. The
 * ResurrectionAgain animation plays, then a one-second camera field-of-view tween. After that the
 * role, game UI, light and weapon are restored, and only then is the run-time sequence advanced.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.UI;

namespace EnterBattle
{
    public class ResurrectionAgainDontMove : IEnterBattle
    {
        public override void BeginEnter(RunTimeSequence runTime, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
        {
            Player.player.role.lightPoint.gameObject.SetActive(false);
            Player.player.role.weaponPoint.gameObject.SetActive(false);
            // Matched by Reset(false) in the final callback.
            Player.player.role.Reset(true);
            if (Singleton<UIController>.Instance.currentUI != null)
            {
                Singleton<UIController>.Instance.currentUI.Close(FrameWork.UI.TweenerType.None);
            }
            Singleton<UIController>.Instance.component.BlackMaskChange.Resurrection(3f);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.ResurrectionAgain);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Alarmclock);
            Player.player.role.animCtrl.Play(RoleAnimType.ResurrectionAgain, "Default", false).OnComplete(delegate ()
            {
                Player.player.role.roleCamera.DOFieldOfView(Player.player.role.cameraFov, 1f).OnComplete(delegate ()
                {
                    Player.player.role.Reset(false);
                    Singleton<UIController>.Instance.Get(WinName.GameUI).Open(FrameWork.UI.TweenerType.None);
                    // The light point comes back only if lightEventClose is false; the weapon
                    // point always does.
                    if (!Player.player.role.lightEventClose)
                    {
                        Player.player.role.lightPoint.gameObject.SetActive(true);
                    }
                    Player.player.role.weaponPoint.gameObject.SetActive(true);
                    runTime.NextAction();
                });
            });
        }

        /// <summary>
        /// Empty overload; this entry needs the sequence to continue.
        /// </summary>
        public override void BeginEnter(UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
        {

        }
    }
}
