using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System.Linq;

public class LocalNotificationsHelper : MonoBehaviour {
    public static void cancelAll()
    {
#if UNITY_ANDROID
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
#elif UNITY_IOS
		NotificationServices.CancelAllLocalNotifications();		
#endif
    }

	public static void reschedule()
	{
		DataAssetsHolder dataAssetsHolder = Resources.Load<DataAssetsHolder>("DataAssetsHolder");
		NotificationsRepresentation asset = dataAssetsHolder.getNotificationsRepresentationAsset ();
		NotificationsRepresentationData dataFor24 = asset.dataArray.ToList ().Find (x => x.Id == 0);
		NotificationsRepresentationData dataFor24Plus2 = asset.dataArray.ToList ().Find (x => x.Id == 1);

        //Cancel all notifications
        cancelAll();

        #if UNITY_ANDROID
		NotificationManager.SendWithAppIcon(System.TimeSpan.FromHours(dataFor24.Time), 
																		dataFor24.Title, 
																		dataFor24.Text, 
																		new Color(dataFor24.Colorr, dataFor24.Colorg, dataFor24.Colorb), 
																		NotificationIcon.Message);
		NotificationManager.SendWithAppIcon(System.TimeSpan.FromHours(dataFor24Plus2.Time),
																		dataFor24Plus2.Title, 
																		dataFor24Plus2.Text, 
																		new Color(dataFor24Plus2.Colorr, dataFor24Plus2.Colorg, dataFor24Plus2.Colorb), 
																		NotificationIcon.Message);
        #endif
    }

    void Awake()
    {
        gameObject.name = "LocalNotificationsHelper";
        DontDestroyOnLoad(this);
    }
    void OnEnable()
    {
        unsubscribe();
        subscribe();
    }

    void OnDisable()
    {
        unsubscribe();
    }

    public void subscribe()
    {
        EventManager.Instance.AddListener<AnalyticsGameEvent.ApplicationChangePauseState>(onChangeState);
    }

    public void unsubscribe()
    {
        EventManager.Instance.RemoveListener<AnalyticsGameEvent.ApplicationChangePauseState>(onChangeState);
    }

    private void onChangeState(AnalyticsGameEvent.ApplicationChangePauseState e)
    {
        if (e.isPaused)
        {
            reschedule();
        }
    }




	
}
