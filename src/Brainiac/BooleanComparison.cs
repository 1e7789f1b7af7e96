/*
 * Two boolean comparison modes; IsTrue is 0 and therefore the default value.
 */
namespace Brainiac
{
  public enum BooleanComparison
  {
    IsTrue,
    IsFalse,
  }
}
