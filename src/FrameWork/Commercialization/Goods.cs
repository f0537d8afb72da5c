/*
 * Purchase item kinds start at 1, leaving 0 unnamed. Currency has RMB as its only member, and
 * GoodType numbers free, in-game-money and RMB goods from 0.
 */
namespace FrameWork.Commercialization
{
    public enum PurchiseItemType
    {
        Gold = 1,
        Diamond = 2,
        GiftPackage = 3,
        Vip = 4,
    }

    public enum Currency
    {
        RMB
    }

    public enum GoodType
    {
        Free = 0,
        GameMoney = 1,
        RMB = 2,
    }
}
