/*
 * Toggles the player into or out of the cabinet on each interaction. Whether this is an entry
 * depends on whether the backpack controller's hideProp already points at this cabinet. The
 * coroutine opens the door, waits one tween duration, moves the player in or out, then closes the
 * door over another duration.
 */
using System.Collections;
using DG.Tweening;
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    /// <summary>
    /// Hide spot in a cabinet: the door opens, the player steps in or out, and the door closes.
    /// </summary>
    public class CabinetProp : HideProp
    {
        public Transform door;
        public Vector3 openValue;
        public Vector3 closeValue;
        public float duration = 0.3f;

        public override void Interactive()
        {
            BattleBackpackCtrl backpack = Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>();
            // hide is true when no prop or a different prop is recorded. This method writes
            // hideProp only on entry and never clears it when leaving.
            bool hide = backpack.hideProp != this;
            if (hide)
            {
                backpack.hideProp = this;
                Player.player.role.HidePropView = this;
            }
            // The interaction UI is hidden on entry and shown again on leaving.
            showInteractionUI = !hide;
            StartCoroutine(PassDoor(hide));
        }

        private IEnumerator PassDoor(bool hide)
        {
            OpenDoor();
            // Waiting exactly duration lets the opening tween finish before the player is moved.
            yield return new WaitForSeconds(duration);
            if (hide)
            {
                Player.player.role.Hide(this);
            }
            else
            {
                Player.player.role.OutHidePoint(this);
            }
            CloseDoor();
        }

        public void OpenDoor()
        {
            door.DOLocalRotate(openValue, duration);
        }

        public void CloseDoor()
        {
            door.DOLocalRotate(closeValue, duration);
        }
    }
}
