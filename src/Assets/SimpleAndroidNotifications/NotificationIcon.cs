/*
 * Declares six notification icon choices, Bell through Star, numbered 0 to 5.
 */
namespace Assets.SimpleAndroidNotifications
{
  public enum NotificationIcon
  {
    Bell,
    Clock,
    Event,
    Heart,
    Message,
    Star,
  }
}
