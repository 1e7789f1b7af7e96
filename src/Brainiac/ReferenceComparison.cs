/*
 * Two reference tests; IsNull is 0 and therefore the default.
 */
namespace Brainiac
{
  public enum ReferenceComparison
  {
    IsNull,
    IsNotNull,
  }
}
