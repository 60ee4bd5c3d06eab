// Stand-in for Plugin.FirebasePushNotification: no push service here. Subscribed topics are kept
// in memory; the host raises an opened notification (RaiseNotificationOpened) or a token refresh
// (RaiseTokenRefresh), so that the app's own handlers run.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    /// <summary>
    /// OnNotificationReceived, OnNotificationAction and OnNotificationDeleted are never raised
    /// here, unlike the real plugin, where arriving, acted-on and dismissed notifications raise
    /// them; only RaiseNotificationOpened and RaiseTokenRefresh fire anything, and Subscribe only
    /// fills the topic list.
    /// </summary>
    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data) => Data = data;

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data) => Data = data;

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token) => Token = token;

        public string Token { get; }
    }

    public interface IFirebasePushNotification
    {
        string[] SubscribedTopics { get; }

        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;

        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationDeleted;

        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        void Subscribe(string[] topics);

        void ClearAllNotifications();

        /// <summary>Host hook: a notification with this data was opened by the user.</summary>
        void RaiseNotificationOpened(IDictionary<string, object> data);

        /// <summary>Host hook: the device got a new push token.</summary>
        void RaiseTokenRefresh(string token);
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationManager();
    }

    sealed class FirebasePushNotificationManager : IFirebasePushNotification
    {
        readonly List<string> topics = new List<string>();

        public string[] SubscribedTopics
        {
            get
            {
                lock (topics)
                    return topics.ToArray();
            }
        }

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationDeleted;

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        public void Subscribe(string[] newTopics)
        {
            lock (topics)
                foreach (var topic in newTopics ?? Array.Empty<string>())
                    if (!string.IsNullOrEmpty(topic) && !topics.Contains(topic))
                        topics.Add(topic);
        }

        /// <summary>
        /// Does nothing here, unlike the real plugin, which removes the app's shown notifications.
        /// </summary>
        public void ClearAllNotifications()
        {
        }

        public void RaiseNotificationOpened(IDictionary<string, object> data) =>
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data ?? new Dictionary<string, object>()));

        public void RaiseTokenRefresh(string token) =>
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
    }
}
