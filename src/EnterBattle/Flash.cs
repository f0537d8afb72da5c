/*
 * Teleports the player's role to pos with euler angles dir; the sequence overload then advances
 * runTime at once, with no animation or wait.
 */
using FrameWork;
using UnityEngine;

namespace EnterBattle
{
    public class Flash : IEnterBattle
    {
        public override void BeginEnter(RunTimeSequence runTime, Vector3 pos, Vector3 dir)
        {
            BeginEnter(pos, dir);
            runTime.NextAction();
        }

        public override void BeginEnter(Vector3 pos, Vector3 dir)
        {
            Player.player.role.transform.position = pos;
            Player.player.role.transform.eulerAngles = dir;
        }
    }
}
