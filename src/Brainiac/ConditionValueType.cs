/*
 * Five condition value kinds; Boolean is 0 and so the default.
 */
namespace Brainiac
{
  public enum ConditionValueType
  {
    Boolean,
    Integer,
    Float,
    GameObject,
    UnityObject,
  }
}
