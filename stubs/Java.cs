// Stand-ins of the Java classes that the game reaches through the Android bridge, under their
// Java names: Unity's player activity and the push notification plugin, which keeps its one
// scheduled notification in memory instead of handing it to Android.
using System;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly object currentActivity = new object();
    }
}

namespace com.prilavo.pushnotifications
{
    public class PushNotifications
    {
        static readonly PushNotifications single = new PushNotifications();
        string message;
        DateTime due;

        public static PushNotifications instance() { return single; }

        /// <summary>Android needs the activity to post with; the stand-in does not.</summary>
        public void setContext(object activity) { }

        /// <summary>Schedules one of the messages, picked at random, that many seconds on.</summary>
        public void SendNotification(string[] messages, int seconds)
        {
            message = messages[UnityEngine.Random.Range(0, messages.Length)];
            due = DateTime.Now.AddSeconds(seconds);
        }

        public bool getSend() { return message != null && DateTime.Now >= due; }
        public string currentMessage() { return message ?? ""; }
    }
}
