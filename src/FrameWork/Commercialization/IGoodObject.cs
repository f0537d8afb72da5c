/*
 * Shared face of anything sellable: a name, icon, description and GetObjDirect taking a count.
 * PurchaseType's Gold and Diamond use the same numbers, 1 and 2, as PurchiseItemType.
 */
namespace FrameWork.Commercialization
{
    public enum PurchaseType
    {
        Gold = 1,
        Diamond = 2
    }

    public interface IGoodObject
    {
        string name { get; }

        UnityEngine.Sprite icon { get; }

        string describe { get; }

        void GetObjDirect(int count);
    }
}
