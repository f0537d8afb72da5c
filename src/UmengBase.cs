/// <summary>
/// Lazily created singleton for analytics calls: GetInstance builds one UmengAndroid, caches it in
/// a static field and returns it. The virtual event, level and prop methods here only write a log
/// line unless a subclass overrides them.
/// </summary>
public class UmengBase
{
    private static UmengBase _instance;
    public static UmengBase GetInstance()
    {
        if (_instance == null)
        {
            // Runs only while the cache is null, so every later call returns this same object.
            _instance = new UmengAndroid();
        }
        return _instance;
    }

    /// <summary>
    /// This base version ignores all of its arguments, including the optional strMap.
    /// </summary>
    public virtual void EventObject(string eventID, System.Collections.Generic.Dictionary<string, string> strMap = null) { FrameWork.GameDebug.Log("UmengBase EventObject---------------------------"); }
    public virtual void StartLevel(string level) { FrameWork.GameDebug.Log("UmengBase StartLevel---------------------------"); }

    public virtual void FailLevel(string level) { FrameWork.GameDebug.Log("UmengBase FailLevel---------------------------"); }

    public virtual void FinishLevel(string level) { FrameWork.GameDebug.Log("UmengBase FinishLevel---------------------------"); }

    public virtual void PropConsume(string productId, int number, double price) { FrameWork.GameDebug.Log("UmengBase PropConsume---------------------------"); }
}
