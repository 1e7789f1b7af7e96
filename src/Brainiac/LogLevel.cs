/*
 * Levels rise from Info at 0 to Error at 2, so a test like level >= Warning selects Warning and
 * Error.
 */
namespace Brainiac
{
  public enum LogLevel
  {
    Info,
    Warning,
    Error,
  }
}
