/*
 * Scans the battle's prop list linearly and returns the closest active prop whose view is a
 * DoorProp, or null when there is none.
 */
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    /// <summary>
    /// Finds doors among the props of the level.
    /// </summary>
    public class SceneDoors : MonoSingleton<SceneDoors>
    {
        public DoorProp GetNearestDoor(Transform target)
        {
            DoorProp nearest = null;
            float min = float.MaxValue;
            foreach (PropsModel model in Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().propsList)
            {
                DoorProp door = model.isActive ? model.view as DoorProp : null;
                // The strict comparison keeps the first door found when two are equally distant.
                if (door != null && Vector3.Distance(door.transform.position, target.position) < min)
                {
                    min = Vector3.Distance(door.transform.position, target.position);
                    nearest = door;
                }
            }
            return nearest;
        }
    }
}
