/*
 * Sets up AppsFlyer at startup: a named callback object is created first, then the SDK gets the
 * dev key and Android package ID and is initialized.
 */
using UnityEngine;

/// <summary>
/// Инициализация AppsFlyer SDK.
/// </summary>
public class AFInit : GameInit.GameInitializer
{
    public override void init()
    {
        var bumpCallBacksGo = new GameObject();
        bumpCallBacksGo.name = "BumpAppsFlyerTrackerCallbacks";
        bumpCallBacksGo.AddComponent<BumpAppsFlyerTrackerCallbacks>();
        AppsFlyer.setAppsFlyerKey(GameSettings.APPSFLYER_DEV_KEY);
        AppsFlyer.setAppID(GameSettings.ANDROID_PACKAGE_NAME);
        AppsFlyer.init(GameSettings.APPSFLYER_DEV_KEY);
        // This name must match the callback object's name set above.
        AppsFlyer.loadConversionData("BumpAppsFlyerTrackerCallbacks");
    }
}
