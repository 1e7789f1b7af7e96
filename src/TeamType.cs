/// <summary>
/// Two sides, ATTACK as 0 and the default, DEFENSE as 1.
/// </summary>
public enum TeamType
{
  ATTACK,
  DEFENSE,
}
