/*
 * Values are distinct powers of two from 2 to 32, so they can be combined bitwise; no member
 * equals 0, the default value.
 */
namespace Brainiac
{
  public enum Breakpoint
  {
    None = 2,
    OnEnter = 4,
    OnExit = 8,
    OnSuccess = 16, // 0x00000010
    OnFailure = 32, // 0x00000020
  }
}
