using SDK;

/// <summary>
/// Remote switches and the store page. The switches come from a remote service that is not here:
/// every switch answers off, so the store is never offered.
/// </summary>
public class CommonBase
{
    private static CommonBase _instance;

    public static CommonBase GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CommonBase();
        }
        return _instance;
    }

    public bool SwichState(E_SwichType type)
    {
        return false;
    }

    public void GotoMarket()
    {
        FrameWork.GameDebug.Log("GotoMarket");
    }
}
