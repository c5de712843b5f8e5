// Stand-in for the OAID (device identifier) plug-in: DeviceIDHelper asks the phone for its ids and the phone's reply
// reaches DeviceIDHelperObject on the "HuaWei" object, which hands them to the waiting callback.
using System;
using UnityEngine;

namespace Isphone
{
    public class DeviceIDHelper
    {
        public static readonly DeviceIDHelper inst = new DeviceIDHelper();
        internal Action<Exception, string[]> pending;

        public void getDeviceID(Action<Exception, string[]> callback)
        {
            pending = callback;
            new AndroidJavaClass("com.bun.miitmdid.DeviceID").CallStatic("getDeviceID");
        }
    }
}

public class DeviceIDHelperObject : MonoBehaviour
{
    public void OnDeviceID(string ids)
    {
        var cb = Isphone.DeviceIDHelper.inst.pending;
        Isphone.DeviceIDHelper.inst.pending = null;
        cb?.Invoke(null, ids.Split(','));
    }
}
