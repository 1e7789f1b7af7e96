/*
 * Three update modes numbered 0 to 2; EveryFrame is the default.
 */
namespace Brainiac
{
  public enum UpdateMode
  {
    EveryFrame,
    AtInterval,
    Manual,
  }
}
