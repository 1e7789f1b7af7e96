/// <summary>
/// One local notification: its delay in hours, texts and icon colour.
/// </summary>
[System.Serializable]
public class NotificationsRepresentationData
{
    public int Id;
    public float Time;
    public string Title;
    public string Text;
    public float Colorr;
    public float Colorg;
    public float Colorb;
}
