/*
 * Records which room the player is in through trigger callbacks, and opens this room's doors on
 * behalf of AI. nearestDoor is shared state: OpenDoorNearPlayer fills it only while it is null,
 * picking the door nearest the player. GetNearestDoor recomputes it on every call from the AI's
 * view position. Both disable the chosen door's NavMeshObstacle and start a Timer that turns the
 * obstacle back on when it completes.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using UnityEngine.Events;
using FrameWork.UI;
namespace PropsGameObj
{
    public class RoomProp : MonoBehaviour
    {

        public List<DoorProp> doors;
        /// <summary>
        /// Once set, this stays cached, so OpenDoorNearPlayer keeps using it until GetNearestDoor
        /// replaces it.
        /// </summary>
        public DoorProp nearestDoor;

        public void OpenDoor()
        {
            if (nearestDoor != null && nearestDoor.isOpen == false)
            {
                GameDebug.Log("AI打开门");
                nearestDoor.Interactive();
            }
        }

        public void OpenDoorNearPlayer(AIBase ai)
        {
            // The search runs only on the first call, or while no door has been chosen yet.
            if(nearestDoor == null)
            {
           
                float min = float.MaxValue;
                for (int i = 0; i < doors.Count; i++)
                {
                    if (doors[i] != null)
                    {
                        float distance = Vector3.Distance(doors[i].transform.position, Player.player.role.transform.position);
                        if (distance < min)
                        {
                            min = distance;
                            nearestDoor = doors[i];
                        }
                    }
                }

                // Expects at least one non-null door, and that door must carry a NavMeshObstacle.
                var obstacle = nearestDoor.GetComponent<UnityEngine.AI.NavMeshObstacle>();
                obstacle.enabled = false;
                // The obstacle is re-enabled when this Timer(20) completes, whether or not the
                // door was opened.
                var timer = new Timer(20);
                timer.OnComplete += () => { obstacle.enabled = true; };
                timer.Start();
            }
               

            // The AI must be within 2 units of the cached door; farther away, nothing opens.
            if (nearestDoor != null && nearestDoor.isOpen == false && Vector3.Distance(nearestDoor.transform.position, ai.GetPosition()) < 2)
            {
                GameDebug.Log("AI打开门");
                nearestDoor.Interactive();
            }
        }

        public void OpenAllDoor()
        {
            for (int i = 0; i < doors.Count; i++)
            {
                if (doors[i] != null && doors[i].isOpen == false)
                {
                    doors[i].Interactive();
                }
            }
        }

        public DoorProp GetNearestDoor(AIBase ai)
        {

            float min = float.MaxValue;
            for (int i = 0; i < doors.Count; i++)
            {
                if (doors[i] != null)
                {
                    // Distance here is measured from the AI's view transform, not from the player.
                    float distance = Vector3.Distance(doors[i].transform.position, ai.view.transform.position);
                    if (distance < min)
                    {
                        min = distance;
                        nearestDoor = doors[i];
                    }
                }
            }
            // Uses a Timer(10) here, where OpenDoorNearPlayer uses 20, before the obstacle is
            // re-enabled.
            var obstacle = nearestDoor.GetComponent<UnityEngine.AI.NavMeshObstacle>();
            obstacle.enabled = false;
            var timer = new Timer(10);
            timer.OnComplete += () => { obstacle.enabled = true; };
            timer.Start();

            return nearestDoor;
        }

        void OnTriggerEnter(Collider collider)
        {
            if (collider.tag == "Player")
            {
                Player.player.role.room = this;
            }
        }
        void OnTriggerExit(Collider collider)
        {
            if (collider.tag == "Player")
            {
                Player.player.role.room = null;
            }
        }

        /// <summary>
        /// Restores the room when it is null while the player stays inside. For example, leaving an
        /// overlapping room's trigger clears the room even though the player is still in this one.
        /// </summary>
        void OnTriggerStay(Collider collider)
        {
            if (collider.tag == "Player")
            {
                if (Player.player.role.room == null)
                {
                    Player.player.role.room = this;
                }
            }
        }
    }
}
