namespace FrameWork
{
    public class PositionInfoRecorder
    {
    }
}
