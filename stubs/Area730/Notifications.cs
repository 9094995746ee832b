// Stand-in for Area730 Android local notifications (Area730.Notifications): scheduled notifications are kept
// in notifications.json (id, texts, delay, when it would fire); cancelAll empties that list.
using System;
using System.Text.Json.Nodes;
using SdkStandIns;
using UnityEngine;

namespace Area730.Notifications
{
    public class Notification
    {
        internal int Id;
        internal string Title;
        internal string Body;
        internal string Ticker;
        internal TimeSpan Delay;
        internal bool AutoCancel = true;
        internal string SmallIcon;
        internal string LargeIcon;
    }

    public class NotificationBuilder
    {
        private readonly Notification _notification;

        public NotificationBuilder(int id, string title, string body)
        {
            _notification = new Notification { Id = id, Title = title, Body = body };
        }

        public NotificationBuilder setAutoCancel(bool autoCancel)
        {
            _notification.AutoCancel = autoCancel;
            return this;
        }

        public NotificationBuilder setTicker(string ticker)
        {
            _notification.Ticker = ticker;
            return this;
        }

        public NotificationBuilder setDelay(TimeSpan delay)
        {
            _notification.Delay = delay;
            return this;
        }

        public NotificationBuilder setSmallIcon(string icon)
        {
            _notification.SmallIcon = icon;
            return this;
        }

        public NotificationBuilder setLargeIcon(string icon)
        {
            _notification.LargeIcon = icon;
            return this;
        }

        public Notification build()
        {
            return _notification;
        }
    }

    public static class AndroidNotifications
    {
        private const string File = "notifications.json";

        // A notification with the id of a scheduled one replaces it, as on Android.
        public static void scheduleNotification(Notification notification)
        {
            Debug.Log("[Notifications] schedule " + notification.Id + " in " + notification.Delay + ": " + notification.Body);
            var root = SdkStore.Load(File);
            var list = SdkStore.List(root, "scheduled");
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i]["id"].GetValue<int>() == notification.Id)
                {
                    list.RemoveAt(i);
                }
            }
            // fireAt is UTC now plus Delay, but nothing reads it later and no notification is ever
            // posted, whereas the Android plugin shows the notification when it comes due.
            DateTime now = DateTime.UtcNow;
            list.Add(new JsonObject
            {
                ["id"] = notification.Id,
                ["title"] = notification.Title,
                ["body"] = notification.Body,
                ["ticker"] = notification.Ticker,
                ["delaySeconds"] = (long)notification.Delay.TotalSeconds,
                ["autoCancel"] = notification.AutoCancel,
                ["smallIcon"] = notification.SmallIcon,
                ["largeIcon"] = notification.LargeIcon,
                ["scheduledAt"] = now.ToString("o"),
                ["fireAt"] = (now + notification.Delay).ToString("o")
            });
            SdkStore.Save(File, root);
        }

        public static void cancelAll()
        {
            Debug.Log("[Notifications] cancelAll");
            var root = SdkStore.Load(File);
            root["scheduled"] = new JsonArray();
            SdkStore.Save(File, root);
        }

        // Removes shown notifications from the tray; none are ever shown here.
        public static void clearAll()
        {
            Debug.Log("[Notifications] clearAll");
        }
    }
}
