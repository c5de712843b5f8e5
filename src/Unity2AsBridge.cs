/*
 * Gives Unity code access to Android Java objects through AndroidJavaObject. The application
 * object and the current activity are created once and cached in static fields. The bridge object
 * and the event-sending application object are created fresh on every call. The activity comes
 * from the static currentActivity field of UnityPlayer.
 */
using UnityEngine;
using static Unity2AsBridge;
using ZALTANO;

public class Unity2AsBridge
{

    static AndroidJavaObject myAppcatioin;
    static AndroidJavaObject context;
    static AndroidJavaObject contextN;
    public static AndroidJavaObject GetAppcation()
    {
        // The first call constructs the Java object, and later calls return the cached one.
        if (myAppcatioin == null)
        {

            myAppcatioin = new AndroidJavaObject("com.unity3d.player.MyApplication");
            return myAppcatioin;
        }
        else
        {
            return myAppcatioin;
        }
    }

    /// <summary>
    /// 获取Unty的activity,用于启动activity方法
    /// </summary>
    /// <returns>The unity act instance.</returns>
    public static AndroidJavaObject getUnityActInstanceN()
    {
        if (contextN == null)
        {

            AndroidJavaClass jc = null;
            AndroidJavaObject jo = null;
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            contextN = jo;
            // Only the class handle is disposed, while the activity object is kept in contextN for
            // reuse.
            jc.Dispose();
            return jo;
        }
        else
        {
            return contextN;
        }
    }

    /// <summary>
    /// 获取Unty的activity对象
    /// </summary>
    public static AndroidJavaObject getUnityActInstance()
    {
        // Same lookup as getUnityActInstanceN, but cached in its own field, context.
        if (context == null)
        {
            AndroidJavaClass jc = null;
            AndroidJavaObject jo = null;
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            context = jo;
            jc.Dispose();
            return jo;
        }
        else
        {
            return context;
        }
    }

    public static AndroidJavaObject GetUnityActInstanceWx()
    {

        return new AndroidJavaObject("com.YX.DBJ.WXBridge");
    }
    public static void SendUMEvent(string id, string key, string value)
    {
        // A new application object is built for each event, apart from the one cached by
        // GetAppcation. EventSend is called statically with the cached activity.
        AndroidJavaObject myAppcatioin = new AndroidJavaObject("com.unity3d.player.MyApplication");
        myAppcatioin.CallStatic("EventSend", getUnityActInstance(), id, key, value);
    }
}
