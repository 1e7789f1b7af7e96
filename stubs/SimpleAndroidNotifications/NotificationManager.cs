// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): keeps scheduled notifications; nothing is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>A notification kept by NotificationManager.</summary>
    public sealed class ScheduledNotification
    {
        public int id;
        public TimeSpan delay;
        public string title;
        public string message;
        public Color smallIconColor;
        public NotificationIcon smallIcon;
    }

    /// <summary>
    /// Keeps what is scheduled in scheduledNotifications; CancelAll empties it. PlayerLoop.reset clears it.
    /// </summary>
    public static class NotificationManager
    {
        private static readonly List<ScheduledNotification> s_scheduled = new List<ScheduledNotification>();
        private static int s_lastId;

        static NotificationManager()
        {
            PlayerLoop.addResetHook(() =>
            {
                s_scheduled.Clear();
                s_lastId = 0;
            });
        }

        public static IList<ScheduledNotification> scheduledNotifications { get { return s_scheduled; } }

        /// <summary>Schedules a notification and returns its id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            ScheduledNotification n = new ScheduledNotification
            {
                id = ++s_lastId,
                delay = delay,
                title = title,
                message = message,
                smallIconColor = smallIconColor,
                smallIcon = smallIcon,
            };
            s_scheduled.Add(n);
            return n.id;
        }

        public static void CancelAll()
        {
            s_scheduled.Clear();
        }
    }
}
