/*
 * Eight memory value kinds numbered 0 to 7; Boolean is the default.
 */
namespace Brainiac
{
  public enum MemoryType
  {
    Boolean,
    Integer,
    Float,
    String,
    Vector2,
    Vector3,
    GameObject,
    Asset,
  }
}
