using UnityEngine;

/// <summary>
/// Класс хранит настройки игры.
/// </summary>
public class GameSettings
{

    /// <summary>
    /// Иногда нужно обновить информацию, но возможно другая сцена использует некое состояние?
    /// Просто положим обновлять в начале сцены(класса) и запретим после обновления(важно в случае, если юзер может сменить состояние внутри UI)
    /// </summary>
    public static bool isMustUpdateUnitsUpgradeState    = true;

    /// <summary>
    /// Иногда нужно обновить информацию, но возможно другая сцена использует некое состояние?
    /// Просто положим обновлять в начале сцены(класса) и запретим после обновления(важно в случае, если юзер может сменить состояние внутри UI)
    /// </summary>
    public static bool isMustUpdateUnitsRepaireState    = true;

    /// <summary>
    /// DEV key для идентификации приложения.
    /// </summary>
    public static string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

    /// <summary>
    /// ITunes ID приложения в AppStore.
    /// </summary>
    public static string APP_ID = string.Empty;

    /// <summary>
    /// Идентификатор приложения в Google Play, например, "com.appsflyer.testapp". 
    /// Используется при инициализациии AppsFlyer SDK
    /// </summary>
    public static string ANDROID_PACKAGE_NAME = "YOUR_ANDROID_PACKAGE_NAME";

    /// <summary>
    /// No comment in the code says what this value is for; it is empty unless set elsewhere.
    /// </summary>
    public static string GCM_PROJECT_NUMBER = string.Empty;

    /// <summary>
    /// API-ключ для Amplitude SDK.
    /// </summary>
    public static string AMPLITUDE_API_KEY = "YOUR_AMPLITUDE_API_KEY";
}
