/// <summary>
/// Plain pair of an Id and an Amount; as a struct it is copied on assignment.
/// </summary>
public struct PartRequirementData
{
  public int Id;
  public int Amount;
}
