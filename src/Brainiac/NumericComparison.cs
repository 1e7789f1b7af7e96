/*
 * Five numeric comparison operators; Equal is 0 and therefore the default.
 */
namespace Brainiac
{
  public enum NumericComparison
  {
    Equal,
    Less,
    LessThanOrEqual,
    Greater,
    GreaterThanOrEqual,
  }
}
