/*
 * Four node statuses; Failure is 0, so a default-initialized status reads as Failure, not None.
 */
namespace Brainiac
{
  public enum BehaviourNodeStatus
  {
    Failure,
    Success,
    Running,
    None,
  }
}
