// Stand-in for the AppsFlyer SDK: keeps the dev key and app id; nothing is sent.
/// <summary>
/// Tests read devKey and appId. PlayerLoop.reset clears them.
/// </summary>
public static class AppsFlyer
{
    static AppsFlyer()
    {
        UnityEngine.PlayerLoop.addResetHook(() =>
        {
            devKey = null;
            appId = null;
        });
    }

    public static string devKey { get; private set; }
    public static string appId { get; private set; }

    public static void setAppsFlyerKey(string key)
    {
        devKey = key;
    }

    public static void setAppID(string appId)
    {
        AppsFlyer.appId = appId;
    }

    public static void init(string devKey)
    {
        AppsFlyer.devKey = devKey;
    }

    public static void loadConversionData(string callbackObject)
    {
    }
}
