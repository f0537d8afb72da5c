/*
 * Tween styles with implicit values from None 0 to Scale 6.
 */
namespace FrameWork.UI
{
    public enum TweenerType
    {
        None,
        Fade,
        Left,
        Right,
        Up,
        Down,
        Scale
    }
}
