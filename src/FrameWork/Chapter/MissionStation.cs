/*
 * Mission states start at 1, so a default zero value matches no member.
 */
namespace FrameWork.Chapter
{
    public enum MissionStation
    {
        Locked = 1,
        Running = 2,
        Complete = 3,
    }

}
