/*
 * Asks DeviceIDHelper for device ids and only logs them: each id is appended to a local string,
 * and an error is logged without stopping the loop.
 */
using Isphone;
using System;
using UnityEngine;

public class OAIDHelper : MonoSingleton<OAIDHelper>
{
    public void InitOaid()
    {
        string str = "";
        DeviceIDHelper.inst.getDeviceID((Exception err, string[] res) => {


            Debug.Log(str + "得到ID" + res.Length);
            if (err != null)
            {
                Debug.Log(err.Message + "\r\n错误");
            }
            for (int i = 0; i < res.Length; i++)
            {
                str += ("id: " + res[i] + "\r\n");
                Debug.Log(str + "得到ID");
            }
        });
    }

}
