using UnityEngine;

/// <summary>
/// Asset holding the game's data assets, loaded from Resources as "DataAssetsHolder".
/// </summary>
public class DataAssetsHolder : ScriptableObject
{
    [SerializeField]
    private NotificationsRepresentation m_notificationsRepresentation = null;

    public NotificationsRepresentation getNotificationsRepresentationAsset()
    {
        return m_notificationsRepresentation;
    }
}
