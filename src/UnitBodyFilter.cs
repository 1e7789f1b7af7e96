/// <summary>
/// NONE is 0, then three car classes, LITE_CAR to HEAVY_CAR, numbered 1 to 3.
/// </summary>
public enum UnitBodyFilter
{
  NONE,
  LITE_CAR,
  MEDIUM_CAR,
  HEAVY_CAR,
}
