// Stand-in for the Plugin.FirebasePushNotification package, which no registry serves here.
// It keeps the topics the app subscribes to; no message reaches a real push service.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    /// <summary>
    /// Keeps subscribed topics in one shared in-memory list behind
    /// CrossFirebasePushNotification.Current: Subscribe adds each topic once and raises
    /// OnNotificationError for a null or empty one, and UnsubscribeAll empties the list.
    /// </summary>
    public class FirebasePushNotificationErrorEventArgs : EventArgs
    {
        public FirebasePushNotificationErrorEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    public delegate void FirebasePushNotificationErrorEventHandler(object source, FirebasePushNotificationErrorEventArgs e);

    public interface IFirebasePushNotification
    {
        IReadOnlyCollection<string> SubscribedTopics { get; }

        event FirebasePushNotificationErrorEventHandler OnNotificationError;

        void Subscribe(string topic);

        void UnsubscribeAll();
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new TopicPushNotification();

        class TopicPushNotification : IFirebasePushNotification
        {
            readonly List<string> _topics = new List<string>();

            public IReadOnlyCollection<string> SubscribedTopics => _topics.AsReadOnly();

            public event FirebasePushNotificationErrorEventHandler OnNotificationError;

            public void Subscribe(string topic)
            {
                if (string.IsNullOrEmpty(topic))
                {
                    OnNotificationError?.Invoke(this, new FirebasePushNotificationErrorEventArgs("Topic is empty"));
                    return;
                }
                if (!_topics.Contains(topic))
                {
                    _topics.Add(topic);
                }
            }

            public void UnsubscribeAll()
            {
                _topics.Clear();
            }
        }
    }
}
