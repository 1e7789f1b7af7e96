/*
 * Declares EventType, twenty-two values numbered 0 to 21 in listed order, so reordering members
 * changes each underlying integer.
 */
namespace Analytics
{
  public enum EventType
  {
    TIME,
    STARTED,
    COMPLETED,
    PASSED,
    GAINED,
    SPENT,
    LACK,
    SHOWN,
    ADDED,
    REASON,
    OPENED,
    RECEIVED,
    FINISHED,
    REMOVE,
    FINISH,
    START,
    END,
    SUCCESS,
    SPENT_AFTER_IAP,
    CLICK,
    NEW,
    ACQUIRED,
  }
}
