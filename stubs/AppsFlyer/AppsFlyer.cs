// Stand-in for the AppsFlyer SDK: keeps the dev key, app id and conversion-data callback object name; nothing is sent.
/// <summary>
/// Tests read devKey, appId, callbackObjectName and isInitialized. PlayerLoop.reset clears them.
/// </summary>
public static class AppsFlyer
{
    static AppsFlyer()
    {
        UnityEngine.PlayerLoop.addResetHook(() =>
        {
            devKey = null;
            appId = null;
            callbackObjectName = null;
            isInitialized = false;
        });
    }

    public static string devKey { get; private set; }
    public static string appId { get; private set; }
    public static string callbackObjectName { get; private set; }
    public static bool isInitialized { get; private set; }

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
        isInitialized = true;
    }

    /// <summary>Names the GameObject that would receive the conversion-data callbacks.</summary>
    public static void loadConversionData(string callbackObject)
    {
        callbackObjectName = callbackObject;
    }
}
