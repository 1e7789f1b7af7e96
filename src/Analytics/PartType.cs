/*
 * Declares Analytics.PartType, twenty values numbered 0 to 19 in listed order, with FIRST as 0 and
 * the default.
 */
namespace Analytics
{
  public enum PartType
  {
    FIRST,
    SESSION,
    STEP,
    LEVEL,
    HARD,
    SOFT,
    NEW,
    SCREEN,
    PURCHASE,
    VEHICLE,
    MISSION,
    DESTINATION,
    IAP,
    GAINED,
    BUTTON,
    COMPLETED,
    PVE,
    TUTORIAL,
    ITEM_REWARD,
    GATCHA_CHEST,
  }
}
