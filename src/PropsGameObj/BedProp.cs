using FrameWork;
using FrameWork.Battle;

namespace PropsGameObj
{
    /// <summary>
    /// Hide spot under a bed: the first interaction hides the player, the next one (the hide
    /// button) brings the player out.
    /// </summary>
    public class BedProp : HideProp
    {
        public override void Interactive()
        {
            BattleBackpackCtrl backpack = Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>();
            if (backpack.hideProp == this)
            {
                Player.player.role.OutHidePoint(this);
                showInteractionUI = true;
                return;
            }
            backpack.hideProp = this;
            Player.player.role.HidePropView = this;
            showInteractionUI = false;
            Player.player.role.Hide(this);
        }
    }
}
