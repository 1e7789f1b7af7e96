/// <summary>
/// Explicit values pin SOFT to 0 and HARD to 1 whatever the member order.
/// </summary>
public enum CurrencyType
{
  SOFT = 0,
  HARD = 1,
}
