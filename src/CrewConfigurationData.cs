/// <summary>
/// The crew type configuration values that stats are computed from (see CrewUnion).
/// </summary>
[System.Serializable]
public class CrewConfigurationData
{
    public float FirePeriod;
    public int RepairHPValue;
}
