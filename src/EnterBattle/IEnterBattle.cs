/*
 * Base for battle entry strategies. CreateEnterBattle builds one by class name in the EnterBattle
 * namespace, for example "Flash" gives a Flash, and returns null if no such type is found.
 */
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace EnterBattle
{
    public abstract class IEnterBattle
    {
        public static IEnterBattle CreateEnterBattle(string enterBattle)
        {
            return System.Type.GetType("EnterBattle." + enterBattle) is System.Type type ? System.Activator.CreateInstance(type) as IEnterBattle : null;
        }
        public abstract void BeginEnter(RunTimeSequence runTime, Vector3 pos, Vector3 dir);
        public abstract void BeginEnter(Vector3 pos, Vector3 dir);

    }
}
