/*
 * Plays the same wake-up entry as EnterGame, but starts at once with no wait, adds a black mask
 * transition and always uses the Resurrection animation. Light and weapon are hidden and the role
 * is reset at pos and dir first. After the animation and a one-second field-of-view tween to
 * cameraFov, the role is reset again, the game UI opens and runTime advances.
 */
using FrameWork;
using FrameWork.UI;
using UnityEngine;
using DG.Tweening;

namespace EnterBattle
{
    public class Resurrection : IEnterBattle
    {
        public override void BeginEnter(RunTimeSequence runTime, Vector3 pos, Vector3 dir)
        {
            Player.player.role.lightPoint.gameObject.SetActive(false);
            Player.player.role.weaponPoint.gameObject.SetActive(false);
            Player.player.role.Reset(true, pos, dir);
            if (Singleton<UIController>.Instance.currentUI != null)
            {
                Singleton<UIController>.Instance.currentUI.Close(TweenerType.None);
            }
            Singleton<UIController>.Instance.component.BlackMaskChange.Resurrection(3);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Resurrection);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Alarmclock);
            Player.player.role.animCtrl.Play(RoleAnimType.Resurrection).OnComplete(() =>
            {
                Player.player.role.roleCamera.DOFieldOfView(Player.player.role.cameraFov, 1).OnComplete(() =>
                {
                    Player.player.role.Reset(false, pos, dir);
                    Singleton<UIController>.Instance.Get(WinName.GameUI).Open();
                    Player.player.role.lightPoint.gameObject.SetActive(true);
                    Player.player.role.weaponPoint.gameObject.SetActive(true);
                    // Advancing only inside the nested callbacks makes the sequence wait for both
                    // the animation and the tween.
                    runTime.NextAction();
                });
            });
        }

        public override void BeginEnter(Vector3 pos, Vector3 dir)
        {
        }
    }
}
