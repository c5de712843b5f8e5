/*
 * Receives string messages from native code. A successful authorization goes to WXLogin, a failed
 * one shows a login-failure tip, and share callbacks are only logged.
 */
using UnityEngine;

public class ReceiveAndroidToUnityMsg : MonoBehaviour
{
    public void ReceiveAuthorizeMsg(string msg)
    {
        Debug.Log("DDS" + msg);
        MonoSingletonAutoAdd<WXLogin>.Inst.ShowAuthronzeMsg(msg);
    }

    public void ReceiveAuthorizeErrorMsg(string msg) 
    {
        Debug.Log("DDS" + msg);
        UIManager.Inst.ShowTip("登陆失败");
    }

    public void ReceiveShareCallBack(string msg) 
    {
        Debug.Log("DDS" + msg);
    }
   

}
