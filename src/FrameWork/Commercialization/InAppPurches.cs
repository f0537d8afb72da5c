/*
 * Splits goods into two contracts over IGoodObject. IGameGood is bought with a PurchaseType and
 * count through BuyGood, which returns a bool. IGameIap is bought through BuyIap with a string
 * callback, has BuyCallBack for the success flag, and raises onBuySuccess with a string.
 */
namespace FrameWork.Commercialization
{
    using System;
    public interface IGameGood : IGoodObject
    {
        string goodsID { get; }

        Purchase[] purchases { get; }

        bool BuyGood(PurchaseType type, int count);
    }

    public interface IGameIap : IGoodObject
    {
        string iapID { get; }

        Currency currency { get; }

        float IapPrice { get; }
        //折扣
        float dicount { get; }

        string sku { get; }

        void BuyIap(int count, Action<string> callBack);

        void BuyCallBack(bool isSuccess);

        event Action<string> onBuySuccess;

    }
}
