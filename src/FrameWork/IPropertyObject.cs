/*
 * Exposes an owned count, a Spend call that returns a bool, and Earn.
 */
namespace FrameWork
{
    public interface IPropertyObject
    {
        int ownCount { get; }

        bool Spend(int cost);

        void Earn(int money);
    }
}
