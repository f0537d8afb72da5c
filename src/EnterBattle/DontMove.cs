/*
 * Leaves the player as it is: the sequence overload just advances runTime, and the plain overload
 * does nothing.
 */
using UnityEngine;
using FrameWork;

namespace EnterBattle
{
    public class DontMove : IEnterBattle
    {
        public override void BeginEnter(RunTimeSequence runTime, Vector3 pos, Vector3 dir)
        {
            runTime.NextAction();
        }

        public override void BeginEnter(Vector3 pos, Vector3 dir)
        {

        }
    }
}
