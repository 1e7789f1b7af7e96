/*
 * Declares GeneralType, fifteen values with implicit integers 0 to 14 in listed order.
 */
namespace Analytics
{
  public enum GeneralType
  {
    LAUNCH,
    TUTORIAL,
    GAME,
    CURRENCY,
    RESOURCE,
    SHOP,
    CHEST,
    CONVOY,
    MISSION,
    LEVEL,
    DEFENSE_LOG,
    PVP,
    PROGRESSION,
    VEHICLE_UNLOCKED,
    ITEMS,
  }
}
