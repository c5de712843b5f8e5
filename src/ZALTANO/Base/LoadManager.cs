/*
 * Thin wrappers over Unity Resources loading, the local save path and Newtonsoft JSON conversion.
 * AesDecryptor_Base64 throws on every call, so any path that asks for encrypted data fails at
 * once.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZALTANO
{
    /// <summary>
    /// Resources资源加载
    /// </summary>
    public class LoadManager : NormalSingleton<LoadManager>
    {
        public T Load<T>(string path) where T : Object
        {
            // Resources.Load returns null when nothing of type T exists at the path.
            return Resources.Load<T>(path);
        }
    }

    public static class FileUtils
    {
        /// <summary>
        /// 读取Resources下的文本
        /// </summary>
        public static string LoadTextFileByResourses(string path)
        {
            // A missing TextAsset makes .text throw NullReferenceException.
            return LoadManager.Inst.Load<TextAsset>(path).text;
        }
    }

    public static class Paths
    {
        /// <summary>
        /// 本地存档路径
        /// </summary>
        public static string DataPath
        {
            // persistentDataPath is Unity's writable per-platform folder; the path is rebuilt on
            // each access.
            get { return Path.Combine(Application.persistentDataPath, "GameData.json"); }
        }
    }

    public static class AESEncrypt
    {
        /// <summary>
        /// 本版本的Data资源是明文，不带AES解密
        /// </summary>
        public static string AesDecryptor_Base64(string data, string key)
        {
            throw new NotSupportedException("Data资源是明文，请关闭LoadEncryptionData");
        }
    }
}

namespace ZALTANO.JsonUtil
{
    public static class JsonReaderUtil
    {
        public static string DataToJson_Newtonsoft(object data)
        {
            return JsonConvert.SerializeObject(data);
        }

        public static T JsonToDataClass_Newtonsoft<T>(this string json)
        {
            // Extension method on string; the JSON text "null" gives default(T).
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
