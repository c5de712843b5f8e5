// Stand-in for the Android phone the game runs on: AndroidJavaObject/AndroidJavaClass answer the Java calls the
// game makes (the activity, the channel, MAC, OAID, the Aliyun signer, WeChat authorisation and sharing, the APK
// installer), and the phone's replies reach the game's objects by name on a later frame, as UnitySendMessage does.
// AndroidDevice holds what the phone is and what it was asked to do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static string Model = "Redmi Note 9";
        public static string Name = "phone";
        public static string OperatingSystem = "Android OS 11 / API-30";
        public static string Channel = "official";
        public static string FatherId = "";
        public static string Mac = "02:00:00:00:00:00";
        public static string Oaid = "oaid-0001";
        /// <summary>The code the WeChat app hands back when the player authorises the login; null when the player refuses.</summary>
        public static string WxCode = "wxcode-0001";
        /// <summary>The name of the first scene's object that receives the OAID (LaunchGame).</summary>
        public static string LaunchObject = "LaunchGame";
        public static string InstalledApk;
        public static readonly List<string> Calls = new List<string>();
        public static readonly List<(string scene, string path)> Shares = new List<(string, string)>();

        internal static void Reply(string obj, string method, string message) =>
            Engine.Post(() =>
            {
                var go = GameObject.Find(obj);
                if (go == null) Debug.LogWarning("UnitySendMessage: no object " + obj);
                else go.SendMessage(method, message);
            });

        internal static object Answer(string cls, string method, object[] args)
        {
            Calls.Add(cls + "." + method);
            switch (cls + "." + method)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
                case "com.unity3d.player.UnityPlayerActivity.getApplicationContext": return new AndroidJavaObject("com.unity3d.player.MyApplication");
                case "com.unity3d.player.MyApplication.GetC": return Channel;
                case "com.unity3d.player.MyApplication.GetFather": return FatherId;
                case "com.unity3d.player.MyApplication.GetOaid": Reply(LaunchObject, "GetUMOaid", Oaid); return null;
                case "com.unity3d.player.MyApplication.EventSend": return null;
                case "com.YX.DBJ.WXBridge.getMacAddress": return Mac;
                case "com.YX.DBJ.WXBridge.Initsdk": return null;
                case "com.YX.DBJ.WXBridge.getSession": return Md5("session" + Mac);
                case "com.YX.DBJ.WXBridge.vmpSign":
                    Reply("AliSDK", "GetToken", Md5((byte[])args[0]));
                    return (byte)0;
                case "com.YX.DBJ.WXBridge.regToWx": return null;
                case "com.YX.DBJ.WXBridge.AuthronizeWX":
                    if (WxCode != null) Reply("DDS_MSG", "ReceiveAuthorizeMsg", WxCode);
                    else Reply("DDS_MSG", "ReceiveAuthorizeErrorMsg", "-4");
                    return null;
                case "com.YX.DBJ.WXBridge.SharePic":
                    Shares.Add(((string)args[0], (string)args[1]));
                    Reply("DDS_MSG", "ReceiveShareCallBack", "0");
                    return null;
                case "com.zaltano.unityinstall.UnityInstall.InstallApk":
                    InstalledApk = (string)args[1];
                    return null;
                case "com.UnityBridge.<init>": return null;
                case "com.bun.miitmdid.DeviceID.getDeviceID":
                    Reply("HuaWei", "OnDeviceID", Oaid);
                    Reply("HuaWei", "GetIdResult", Oaid);
                    return null;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + method + " in " + cls);
        }

        static string Md5(string s) => Md5(Encoding.UTF8.GetBytes(s));
        static string Md5(byte[] b) => string.Concat(MD5.HashData(b).Select(x => x.ToString("x2")));
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        /// <summary>
        /// No Java object is made and the arguments are dropped; only com.UnityBridge is answered,
        /// whereas Unity runs the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (className == "com.UnityBridge") AndroidDevice.Answer(className, "<init>", args);
        }

        public void Call(string methodName, params object[] args) => AndroidDevice.Answer(className, methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)AndroidDevice.Answer(className, methodName, args);
        public void CallStatic(string methodName, params object[] args) => AndroidDevice.Answer(className, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)AndroidDevice.Answer(className, methodName, args);
        /// <summary>
        /// The field name is answered like a method and logged in Calls; Unity reads the Java
        /// static field.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)AndroidDevice.Answer(className, fieldName, new object[0]);
        /// <summary>
        /// Releases nothing; in Unity Dispose frees the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
