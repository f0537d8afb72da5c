/*
 * Hair types with implicit values from None 0 to Women_Hair_A03 9, so inserting a member renumbers
 * every member after it.
 */
namespace FrameWork
{
    /// <summary>
    /// 头发类型
    /// </summary>
    public enum HeadGoodID
    {
        None,
        Man_Hair_A01,
        Man_Hair_A02,
        Man_Hair_A03,
        Man_Hair_B01,
        Man_Hair_C01,
        Man_Hair_C02,
        Women_Hair_A01,
        Women_Hair_A02,
        Women_Hair_A03
    }
}
