/*
 * Shows the player, starts the Resurrection animation with "0" and false, and places the role at
 * pos facing dir; unlike Flash, it does not call runTime.NextAction.
 */
using FrameWork;
using UnityEngine;

namespace EnterBattle
{
    public class Idle : IEnterBattle
    {
        public override void BeginEnter(RunTimeSequence runTime, Vector3 pos, Vector3 dir)
        {
            Player.player.role.gameObject.SetActive(true);
            Player.player.role.animCtrl.Play(RoleAnimType.Resurrection, "0", false);
            Player.player.role.transform.position = pos;
            Player.player.role.transform.eulerAngles = dir;
        }

        public override void BeginEnter(Vector3 pos, Vector3 dir)
        {
        }
    }
}
