// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): keeps scheduled notifications; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>A notification kept by NotificationManager: when it would show, its title and text.</summary>
    public sealed class ScheduledNotification
    {
        public TimeSpan delay;
        public string title;
        public string message;
    }

    /// <summary>
    /// Keeps what is scheduled in scheduledNotifications; CancelAll empties it. PlayerLoop.reset clears it.
    /// </summary>
    public static class NotificationManager
    {
        private static readonly List<ScheduledNotification> s_scheduled = new List<ScheduledNotification>();

        static NotificationManager()
        {
            PlayerLoop.addResetHook(() => s_scheduled.Clear());
        }

        public static IList<ScheduledNotification> scheduledNotifications { get { return s_scheduled; } }

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            s_scheduled.Add(new ScheduledNotification { delay = delay, title = title, message = message });
        }

        public static void CancelAll()
        {
            s_scheduled.Clear();
        }
    }
}
