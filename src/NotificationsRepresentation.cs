/// <summary>
/// The local notifications the game schedules, one entry per notification id.
/// </summary>
[System.Serializable]
public class NotificationsRepresentation
{
    public NotificationsRepresentationData[] dataArray;
}
