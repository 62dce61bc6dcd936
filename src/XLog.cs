using Utility.Export;

/// <summary>
/// Entry to the logs: one shared log and one per class.
/// </summary>
public static class XLog
{
    private static IXLog s_log = new Logger("Game");

    public static IXLog Log
    {
        get
        {
            return s_log;
        }
    }

    public static IXLog GetLog<T>()
    {
        return new Logger(typeof(T).Name);
    }

    public static void Init()
    {
        s_log.Debug("log started");
    }

    public static void Close()
    {
        s_log.Debug("log closed");
    }
}
