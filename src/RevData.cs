/*
 * Holds a pending POST: callers set url, wWForm and httpSendDataCallBack first. GetToken stores
 * the received token in SAccount.aliWtoken, then sends that request through HttpManager.
 */
using UnityEngine;

public class RevData : ZALTANO.MonoSingleton<RevData>
{
    public string url;
    public ZALTANO.HttpSendDataCallBack httpSendDataCallBack;
    public WWWForm wWForm;
    void Start()
    {
        // Survives scene loads, so a token arriving later still finds the pending request.
        DontDestroyOnLoad(gameObject);
    }

    public void GetToken(string msg) 
    {
        Debug.Log("wtoken" + msg);
        SAccount.aliWtoken =msg;       
        ZALTANO.MonoSingletonAutoAdd<HttpManager>.Inst.PostArgs(url, wWForm, false, httpSendDataCallBack, true);
    }
}
