/*
 * Bridges to an Android Java notification class through Unity's JNI wrappers. Each method fetches
 * the current activity from UnityPlayer, obtains the Java class's singleton through its static
 * instance method, hands it the activity with setContext, then makes one call on it. The
 * constructor schedules notifications, while getSend and currentMessage read state back from the
 * Java side. Only the constructor checks for Android.
 */
using UnityEngine;

public class PushNotification
{
    public string[] strings;
    /// <summary>
    /// Every method reassigns both references, so they hold the objects from the latest call.
    /// </summary>
    private AndroidJavaObject playerActivityContext = null;
    private AndroidJavaObject notificationObject = null;

    public PushNotification(string[] notstrings, int timeIntervalSeconds)
    {
       


        // On other platforms the constructor sends nothing and leaves both references null.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                playerActivityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            using (AndroidJavaClass pjc = new AndroidJavaClass("com.prilavo.pushnotifications.PushNotifications"))
            {
                if (pjc != null )
                {
                    notificationObject = pjc.CallStatic<AndroidJavaObject>("instance");
                    notificationObject.Call("setContext", playerActivityContext);
                    // Forwards the message array and the interval in seconds unchanged to the Java
                    // SendNotification method.
                    notificationObject.Call("SendNotification", notstrings, timeIntervalSeconds);
                    

                }
            }
        }
    }


    public bool getSend()
    {
       

        // Returned as false unless the Java getSend call supplies a value.
        bool ret = false;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            playerActivityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        using (AndroidJavaClass pjc = new AndroidJavaClass("com.prilavo.pushnotifications.PushNotifications"))
        {
            if (pjc != null )
            {
                notificationObject = pjc.CallStatic<AndroidJavaObject>("instance");
                notificationObject.Call("setContext", playerActivityContext);
                ret = notificationObject.Call<bool>("getSend");
                

            }
        }


        return ret;
    }

    public string currentMessage()
    {


        // Returned as an empty string unless the Java currentMessage call replaces it.
        string ret = string.Empty ;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            playerActivityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        using (AndroidJavaClass pjc = new AndroidJavaClass("com.prilavo.pushnotifications.PushNotifications"))
        {
            if (pjc != null )
            {
                notificationObject = pjc.CallStatic<AndroidJavaObject>("instance");
                notificationObject.Call("setContext", playerActivityContext);
                ret = notificationObject.Call<string>("currentMessage");


            }
        }


        return ret;

    }
 
}
