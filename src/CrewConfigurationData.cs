/// <summary>
/// The crew type configuration values that stats are computed from (see CrewUnion).
/// </summary>
public class CrewConfigurationData
{
    public float FirePeriod;
    public int RepairHPValue;
}
