/*
 * Creates an unnamed GameObject that holds LocalNotificationsHelper during startup initialization.
 */
using UnityEngine;

/// <summary>
/// Инициализация локальных уведомлений.
/// </summary>
public class LocalNotificationsInit : GameInit.GameInitializer
{

    public override void init()
    {
        GameObject nObserverGO = new GameObject();
        nObserverGO.AddComponent<LocalNotificationsHelper>();
    }
}
