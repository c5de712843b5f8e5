/*
 * Sends GET or POST requests with UnityWebRequest, retries on network errors, and wraps the
 * DES-decrypted reply in HttpCallBackArgs. Send reads the Global DES key once before the first
 * attempt, so the key put in the header and the key used for decryption stay the same even if
 * Global changes meanwhile. After the final attempt the routine puts itself back in PoolManager's
 * class pool and then invokes the callback. Post starts the coroutine on the owning HttpManager,
 * while GetIE returns the enumerator for the caller to run; both need Init first, because Send
 * reads owner's retry settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using ZALTANO.Encryption;

namespace ZALTANO
{
    public delegate void HttpSendDataCallBack(HttpCallBackArgs args);

    /// <summary>
    /// 服务器返回：{"code":"0","msg":"","data":[{...}]}，整体用请求的DES密钥加密
    /// </summary>
    public class HttpCallBackArgs
    {
        /// <summary>
        /// 网络或http错误，或服务器拒绝
        /// </summary>
        public bool HasError;

        /// <summary>
        /// 服务器返回错误码
        /// </summary>
        public bool HasDataError;

        /// <summary>
        /// 不是可用的json或返回错误码
        /// </summary>
        public bool ErrorJson;

        /// <summary>
        /// 解密后的返回内容
        /// </summary>
        public string Value = string.Empty;

        /// <summary>
        /// Holds the first element of the "data" array; it stays null when data is missing, is not
        /// an array, is empty, or when parsing failed.
        /// </summary>
        private JToken first;

        public HttpCallBackArgs(UnityWebRequest request, string key)
        {
            HasError = request.isNetworkError || request.isHttpError;
            // Only a successful request with a body is decrypted; otherwise Value stays empty, and
            // parsing it below fails and sets HasDataError.
            if (!HasError && !string.IsNullOrEmpty(request.downloadHandler.text))
            {
                Value = NormalSingleton<EncryptionTools>.Inst.DESDecrypt(request.downloadHandler.text, key);
            }
            try
            {
                JObject json = JObject.Parse(Value);
                // For example {"code":"0"} gives false; any other code, or a missing code (null is
                // not "0"), counts as a data error and is folded into HasError too.
                HasDataError = json.Value<string>("code") != "0";
                HasError |= HasDataError;
                first = (json["data"] as JArray)?.First;
            }
            catch (Exception)
            {
                // A reply that is not JSON lands here, which sets HasDataError without setting
                // HasError.
                HasDataError = true;
            }
            ErrorJson = HasError || HasDataError;
        }

        /// <summary>
        /// Deserializes the whole decrypted body, not only the first data element.
        /// </summary>
        public T Json2T<T>()
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Value);
        }

        public T Json2TFirst<T>()
        {
            return first == null ? default(T) : first.ToObject<T>();
        }

        public string ValueFirst
        {
            get { return first == null ? string.Empty : first.ToString(); }
        }
    }

    /// <summary>
    /// 一次http请求，失败按HttpManager的次数和间隔重试
    /// </summary>
    public class HttpRoutine
    {
        private HttpManager owner;

        public void Init(HttpManager owner)
        {
            this.owner = owner;
        }

        public IEnumerator GetIE(string url, HttpSendDataCallBack callBack, bool needHead)
        {
            return Send(() => UnityWebRequest.Get(url), callBack, needHead);
        }

        public void Post(string url, WWWForm form, HttpSendDataCallBack callBack, bool needHead)
        {
            owner.StartCoroutine(Send(() => UnityWebRequest.Post(url, form), callBack, needHead));
        }

        private IEnumerator Send(Func<UnityWebRequest> create, HttpSendDataCallBack callBack, bool needHead)
        {
            //请求的密钥，之后的请求会改掉Global里的
            string key = Fram.Global.HttpDESKEY;
            // Copied for each request, so every request gets the full retry budget.
            int retry = owner.Retry;
            while (true)
            {
                using (UnityWebRequest request = create())
                {
                    request.SetRequestHeader("key", key);
                    if (needHead)
                    {
                        request.SetRequestHeader("wtoken", SAccount.aliWtoken);
                    }
                    yield return request.SendWebRequest();
                    // Only network errors are retried; HTTP errors and bad replies go straight to
                    // the callback. With Retry 3 the post-decrement allows 3 retries, 4 attempts
                    // in all.
                    if (request.isNetworkError && retry-- > 0)
                    {
                        // Shows the no-network image; nothing in this routine hides it again.
                        UIManager.Inst.StartNoNetImg.SetActive(true);
                        yield return new WaitForSeconds(owner.RetryInterval);
                        continue;
                    }
                    HttpCallBackArgs args = new HttpCallBackArgs(request, key);
                    // The routine is back in the pool before the callback runs, so it must not be
                    // used after this point.
                    MonoSingletonAutoAdd<PoolManager>.Inst.EnqueueClassObject(this);
                    callBack?.Invoke(args);
                    yield break;
                }
            }
        }
    }
}
