/*
 * Plays the wake-up entry for a battle as a coroutine. It hides the player's light and weapon,
 * resets the role at pos and dir, closes any open UI and plays two sounds, then waits two seconds
 * and runs a wake animation. When the animation ends, the camera's field of view tweens to
 * cameraFov over one second. After that the role is reset again, the game UI opens, light and
 * weapon return, and the sequence advances.
 */
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace EnterBattle
{
    public class EnterGame : IEnterBattle
    {
        public override void BeginEnter(RunTimeSequence runTime, Vector3 pos, Vector3 dir)
        {
            // The coroutine runs on GamePlay.Instance, so it depends on that object staying
            // active.
            GamePlay.Instance.StartCoroutine(OnEnterBattle(runTime, pos, dir));
        }

        IEnumerator OnEnterBattle(RunTimeSequence runTime, Vector3 pos, Vector3 dir)
        {
            Player.player.role.lightPoint.gameObject.SetActive(false);
            Player.player.role.weaponPoint.gameObject.SetActive(false);
            Player.player.role.Reset(true, pos, dir);
            if (Singleton<UIController>.Instance.currentUI != null)
            {
                Singleton<UIController>.Instance.currentUI.Close(TweenerType.None);
            }

            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Resurrection);
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.Alarmclock);
            RoleAnimType animType = RoleAnimType.Resurrection;
            // An event ID of 0 selects ResurrectionAgain; any other ID keeps Resurrection.
            if (Singleton<BattleController>.Instance.ctrlProcedure.eventCtrl.currEvent.ID == 0)
                animType = RoleAnimType.ResurrectionAgain;
            yield return new WaitForSeconds(2);
            Player.player.role.animCtrl.Play(animType).OnComplete(() =>
            {
                Player.player.role.roleCamera.DOFieldOfView(Player.player.role.cameraFov, 1).OnComplete(() =>
                {
                    Player.player.role.Reset(false, pos, dir);
                    Singleton<UIController>.Instance.Get(WinName.GameUI).Open();
                    Player.player.role.lightPoint.gameObject.SetActive(true);
                    Player.player.role.weaponPoint.gameObject.SetActive(true);
                    runTime.NextAction();
                });
            });
        }

        public override void BeginEnter(Vector3 pos, Vector3 dir)
        {
        }
    }
}
