/*
 * HTTP client singleton. It offers generic JSON GETs, texture downloads, and a QR flow that parses
 * an HTML page and saves the image as a PNG. Game server calls go through GetServerData. Url2Json
 * splits the GET url, stores its base in urlGet2Post, and DES-encrypts the parameters as JSON.
 * PostArgs then posts them through a pooled HttpRoutine. Url2Json must run before urlGet2Post is
 * read.
 */
using Fram;
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using ZALTANO.UI;
using ZALTANO;
using System.IO;
using ZALTANO.Encryption;
using LitJson;

public class HttpManager : MonoSingletonAutoAdd<HttpManager>, IDisposable
{
    // 暂时走http
   
    private string urlGet2Post;
    // web服务器基地址，一个ip，可以带端口

    /// <summary>
    /// 账号web服务器ip
    /// </summary>
    private string m_WebAccountUrl;
    /// <summary>
    /// Used in place of m_WebAccountUrl when m_IsTest is true.
    /// </summary>
    private string m_TestWebAccountUrl;
    
    private bool m_IsTest = false;
    public string RealWebAccountUrl
    {
        get
        {
            // RealIpAndPort holds only the host and an optional port, so the scheme and trailing
            // slash are added here.
            return "http://" + RealIpAndPort + "/";
        }
    }
    
    public string RealIpAndPort
    {
        get
        {
            if (!m_IsTest)
            {
                return m_WebAccountUrl;
            }
            else
            {
                return m_TestWebAccountUrl;
            }
        }
    }
    
    public int Retry { get; set; } /* 重试次数 */

    public int RetryInterval { get; private set; } /* 重试间隔 */

    public void Dispose()
    {

    }

    private void Awake()
    {
        // Uri.Authority keeps the host and any non-default port, and drops the scheme and path.
        m_WebAccountUrl = new Uri(SAccount.BaseUrl).Authority;
        m_TestWebAccountUrl = SAccount.m_TestWebAccountUrl;
        Retry = Global.Inst.Retry;
        RetryInterval = Global.Inst.RetryInterval;
    }

    //这两个带有回调的可以直接直接用于获取config
    /// <summary>
    /// 通过url获取
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    /// <returns></returns>

    public IEnumerator GetRequest<T>(string url, Action<T> callback)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            yield return webRequest.SendWebRequest(); 

            // On a network or HTTP error, the no-network tip view is shown and callback is not
            // called.
            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.Log("DDS: GetRequest error" + webRequest.error);
                NormalSingleton<UIManager>.Inst.ShowView("UI/TIP_UI/MainViewTipNoNet");
            }
            else
            {

                string httpRes = webRequest.downloadHandler.text;
                Debug.Log("DDS: GetRequest" + httpRes);
                // The body is parsed with JsonUtility into T before being handed to callback.
                T t = JsonUtility.FromJson<T>(httpRes);

                callback(t);
            }
        }
    }

    //这两个带有回调的可以直接直接用于获取config
    /// <summary>
    /// 通过url获取
    /// </summary>
    /// <param name="url"></param>
    /// <param name="callback"></param>
    /// <returns></returns>

    public IEnumerator GetTexture(string url, Action<Texture> callback)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            DownloadHandlerTexture tex = new DownloadHandlerTexture(true);
            webRequest.downloadHandler = tex;
            yield return webRequest.SendWebRequest();

            // The callback runs only when there was no network error and a texture was decoded.
            if (!webRequest.isNetworkError && tex.texture != null)
            {
                callback(tex.texture);
            }
        }
    }

    #region 二维码请求
    //二维码接口地址，设置了就用设置的
    private static string QrCodeUrl
    {
        // Global.Inst.QrCodeUrl wins when non-empty; the default ends in a slash so the api path
        // can be appended.
        get { return string.IsNullOrEmpty(Global.Inst.QrCodeUrl) ? "https://cli.im/" : Global.Inst.QrCodeUrl; }
    }

    public void StartInitErWeiMa()
    {
        StartCoroutine(LoadErWeiMa());
    }

    string result;
    IEnumerator LoadErWeiMa()
    {
        // Asks the QR service to encode ClientUserAndToken.ShareUrl; the response is an HTML page,
        // not the image.
        using (UnityWebRequest webRequest = UnityWebRequest.Get(QrCodeUrl + "api/qrcode/code?text=" + ClientUserAndToken.ShareUrl))
        {
            yield return webRequest.SendWebRequest();

            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.Log("DDS: GetRequest error" + webRequest.error);
                yield break;
            }
            else
            {
                // Takes the text from 12 characters past the first "<img src=" match (9 for the
                // marker, 3 more) to the end. The next line cuts it at the following double quote
                // to get the image address.
                string imgText = webRequest.downloadHandler.text.Substring(webRequest.downloadHandler.text.IndexOf("<img src=") + 12, webRequest.downloadHandler.text.Length - (webRequest.downloadHandler.text.IndexOf("<img src=") + 12));
                result = imgText.Substring(0, imgText.IndexOf("\""));
            }
        }
        MonoBehaviour.print("-->" + result + "----<");
        // Reached only on success, because the error branch leaves with yield break.
        StartCoroutine(DownLoadErWeiMaImg(result));
    }

    IEnumerator DownLoadErWeiMaImg(string imgUrl)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(imgUrl))
        {
            DownloadHandlerTexture tex = new DownloadHandlerTexture(true);
            webRequest.downloadHandler = tex;
            yield return webRequest.SendWebRequest();
            if (webRequest.isNetworkError || webRequest.isHttpError || tex.texture == null)
            {
                yield break;
            }
            Texture2D texture2D = tex.texture;
            texture2D.Apply();
            var pix = texture2D.EncodeToPNG();
            File.WriteAllBytes(Application.persistentDataPath + "/WxShareImg.png", pix);
            // Set only after the PNG is written to persistentDataPath/WxShareImg.png; a request
            // error or missing texture leaves it untouched.
            Global.Inst.isReady = true;
            Debug.Log("生成二维码");
        }
    }

    #endregion
    public void GetServerData(string url, HttpSendDataCallBack callBack = null, bool needHead = false)
    {
        // Does nothing unless Global.Inst.RequestWeb is true.
        if (!Global.Inst.RequestWeb) return;  // 判断是否会穿WEB，
        NetWorkUtil.CheckNet();

        WWWForm wWWForm = new WWWForm();
        // In every branch, Url2Json runs before urlGet2Post is read, because that call is what
        // sets urlGet2Post from url.
        if (Global.Inst.gameConfig.aliyun_protected_open == 1)
        {
            // With the flag at 1 and needHead, no POST is sent here. The url, form and callback
            // are stored on RevData.Inst, and the UTF-8 bytes of "body=" plus the encrypted JSON
            // go to vmpSign.
            if (needHead)
            {
                string json = Url2Json(url);
                wWWForm.AddField("body", json);
                RevData.Inst.url = urlGet2Post;
                RevData.Inst.wWForm = wWWForm;
                RevData.Inst.httpSendDataCallBack = callBack;
                string qstr = "body=" + json;
                byte[] bs = System.Text.Encoding.UTF8.GetBytes(qstr);
                Unity2AsBridge.GetUnityActInstanceWx().CallStatic<byte>("vmpSign", bs);
            }
            else
            {
                wWWForm.AddField("body", Url2Json(url));
                PostArgs(urlGet2Post, wWWForm, needHead: needHead, callBack: callBack);
            }
        }
        else
        {
            // Posts the same encrypted body as the unsigned branch above.
            wWWForm.AddField("body", Url2Json(url));
            PostArgs(urlGet2Post, wWWForm, needHead: needHead, callBack: callBack);
        }


    }

    //这个带有回调的用于发送服务器请求
    /// <summary>
    /// 通过GET方式发送Http请求
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public IEnumerator GetIE(string url, bool loadingCircle = false, HttpSendDataCallBack callBack = null, bool needHead = true)
    {
        HttpRoutine httpRoutine = MonoSingletonAutoAdd<PoolManager>.Inst.DequeueClassObject<HttpRoutine>();
        httpRoutine.Init(this);
        if (loadingCircle)
        {
        }
        else
        {
           
            // With loadingCircle false, the GET is handed to the pooled HttpRoutine and awaited.
            yield return httpRoutine.GetIE(url, callBack, needHead);
        }
    }

    /// <summary>
    /// 通过POST方式发送Http请求
    /// </summary>
    /// <param name="url"></param>
    /// <param name="wWWForm"></param>
    public void PostArgs(string url, WWWForm wWWForm, bool loadingCircle = false, HttpSendDataCallBack callBack = null, bool needHead = false)
    {
        HttpRoutine httpRoutine = MonoSingletonAutoAdd<PoolManager>.Inst.DequeueClassObject<HttpRoutine>();
        httpRoutine.Init(this);
        if (loadingCircle)
        {
            // With loadingCircle true, the callback is wrapped null-safely and true is passed in
            // place of needHead.
            httpRoutine.Post(url, wWWForm, (ret) =>
            {
                callBack?.Invoke(ret);
            }, true);

        }
        else
        {


            httpRoutine.Post(url, wWWForm, callBack, needHead);
        }
       
    }

    /// <summary>
    /// 把get方式的url改为post方式的url，并转成json
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string Url2Json(string str)
    {
        // Each call makes a new key and stores it in the shared Global.HttpDESKEY, so the key
        // matches the most recent conversion.
        Global.HttpDESKEY = RandomSystemUtil.CreateRKey();
        // 切割URL
        string[] full = str.Split('?');

        // 获取参数部分

        string getStr = full[1];

        // 拿到完整的url中域名
        urlGet2Post = str.Split('?')[0];


        // Expects url to contain '?' followed by key=value pairs separated by '&'.
        Dictionary<string, string> testJson = new Dictionary<string, string>();
        //如果在get方式的url?后只跟了一组参数，则直接添加一对大括号包裹的json即可
        //如：http://www.xxx.com?uid=576&pname=abc，那么json字符串为{"uid":576,"pname":"abc"}
        if (getStr.Contains("&"))
        {
            //如果在get方式的url?后跟了多组参数，则切割参数添加大括号包裹的json，并拼接参数
            // 如 http://www.baidu.com?uid=576&pname=abc&password=654
            // 转换后 {“uid”“576”“pname”：“abc”，"password:"654""}

            string[] strTemp = getStr.Split('&');
            //添加一对大括号
            string first = strTemp[0];
            // Pairs after the first go into the dictionary. A repeated key makes Add throw, and a
            // value containing '=' keeps only the text before it.
            for (int i = 1; i < strTemp.Length; i++)
            {
                string[] reSplit = strTemp[i].Split('=');

                testJson.Add(reSplit[0], reSplit[1]);
            }

            // 获取到url?后的的第一对数据
            first = "\"" + first.Split('=')[0] + "\":" + first.Split('=')[1];


            // LitJson gives {"b":"x"}; changing '{' to ',' and dropping '}' leaves ,"b":"x" to
            // append. Example: a=1&b=x becomes {"a":1,"b":"x"}, with only the first value
            // unquoted.
            string end = JsonMapper.ToJson(testJson).Replace('{', ',');
            end = end.Replace("}", string.Empty); //  第一个大括号的左边
            //拼接params参数字符串
            string finalJsonStr = "{" + first + end + "}";
            Debug.Log(finalJsonStr + "转换后得");

            // 发送时进行DES加密
            finalJsonStr = EncryptionTools.Inst.DESEncrypt(finalJsonStr, Global.HttpDESKEY, false);

            return finalJsonStr;
        }
        else
        {
            //添加一对大括号
            string first = getStr;

            // A single pair such as a=1 becomes {"a":1}, with the value unquoted.
            first = "{" + "\"" + first.Split('=')[0] + "\":" + first.Split('=')[1] + "}";


            Debug.Log(first + "转换后得");
            // 发送时进行DES加密
            first = EncryptionTools.Inst.DESEncrypt(first,Global.HttpDESKEY, false);
            return first;
        }
    }

}
