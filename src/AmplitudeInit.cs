using UnityEngine;

/// <summary>
/// Инициализация Amplitude SDK.
/// </summary>
public class AmplitudeInit : GameInit.GameInitializer
{

    public override void init()
    {
        // Always make sure to get the SDK instance by using Amplitude.Instance instead of the constructor.
        Amplitude amplitude = Amplitude.Instance;

        // This will turn on Unity debug logging, useful for development.
        amplitude.logging = true;

        // This option will enable tracking of sessions automatically.
        // Sessions will be tracked as events so it is required to also have
        // events enabled. For more information about sessions see:
        // https://amplitude.zendesk.com/hc/en-us/articles/115002323627-Tracking-Session-Events#Start-Session
        amplitude.trackSessionEvents(true);

        // initialize SDK with your API token
        amplitude.init(GameSettings.AMPLITUDE_API_KEY);

        // These counts are refreshed before the observer components are created below, so they
        // start from current values.
        GameAnalyticsController.updateUnlockedCrewCount();
        GameAnalyticsController.updateUnlockedVehiclesCount();
        GameAnalyticsController.updateConvoySetup();


        // All three analytics components share one object so they are created together.
        GameObject analyticsObserverGo = new GameObject();
        analyticsObserverGo.name = "AnalyticsObserver";
        analyticsObserverGo.AddComponent<GameAnalyticsController>();
        analyticsObserverGo.AddComponent<SessionAnalyticsObserver>();
        analyticsObserverGo.AddComponent<AnalyticsGeneralParamsCollector>();



        //Проверяем был ли запущен скрипт в первый раз.
        AnalyticsData ad = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
        // An empty Uuid is taken as a first launch; firstTimeLaunch runs only in that case.
        if (ad.Uuid == string.Empty)
        {
            GameAnalyticsController.firstTimeLaunch();
        }
    }


}
