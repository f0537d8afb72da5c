/*
 * Revives the player in place with the Resurrection sound and animation, then runs the one-second
 * camera field-of-view tween. The role, game UI, light and weapon are restored in the final
 * callback, and the run-time sequence is advanced only after that. pos and dir are not used.
 */
using DG.Tweening;
using FrameWork;
using FrameWork.UI;

namespace EnterBattle
{
    public class ResurrectionDontMove : IEnterBattle
    {
        public override void BeginEnter(RunTimeSequence runTime, UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
        {
            Player.player.role.lightPoint.gameObject.SetActive(false);
            Player.player.role.weaponPoint.gameObject.SetActive(false);
            Player.player.role.Reset(true);
            if (Singleton<UIController>.Instance.currentUI != null)
            {
                Singleton<UIController>.Instance.currentUI.Close(FrameWork.UI.TweenerType.None);
            }
            Singleton<UIController>.Instance.component.BlackMaskChange.Resurrection(3f);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Resurrection);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Alarmclock);
            Player.player.role.animCtrl.Play(RoleAnimType.Resurrection, "Default", false).OnComplete(delegate ()
            {
                Player.player.role.roleCamera.DOFieldOfView(Player.player.role.cameraFov, 1f).OnComplete(delegate ()
                {
                    Player.player.role.Reset(false);
                    Singleton<UIController>.Instance.Get(WinName.GameUI).Open(FrameWork.UI.TweenerType.None);
                    // Unlike the two ResurrectionAgain entries, this one re-enables the light
                    // point without checking lightEventClose.
                    Player.player.role.lightPoint.gameObject.SetActive(true);
                    Player.player.role.weaponPoint.gameObject.SetActive(true);
                    runTime.NextAction();
                });
            });
        }

        /// <summary>
        /// Empty overload; nothing happens without a sequence.
        /// </summary>
        public override void BeginEnter(UnityEngine.Vector3 pos, UnityEngine.Vector3 dir)
        {

        }
    }
}
