/*
 * IData store that keeps one object per file as a single line of DES-encrypted JSON, serialized
 * with Newtonsoft. ReadData and SaveData use the same key, so the files round-trip.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using ZALTANO.Encryption;

public class JsonSaveData : IData
{
    public void DeleteData(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public T ReadData<T>(string path,T t=default(T))
    {
        using StreamReader sr = File.OpenText(path);
        // Only the first line is read. The file must exist, or File.OpenText throws.
        string jsonData = sr.ReadLine();
        if (jsonData != null)
        {
            jsonData = EncryptionTools.Inst.DESDecrypt(jsonData, "CHANGEME");
        }
        else
        {
            UnityEngine.Debug.LogError("Read Json Null!");
        }
       
        sr.Close();
        sr.Dispose();
        UnityEngine.Debug.LogError(" ReadJson **** " + jsonData);
        // If the file is empty, the fallback t is returned instead of deserializing.
        return jsonData == null ? t : JsonConvert.DeserializeObject<T>(jsonData);
    }

    public void SaveData<T>(string path, T t)
    {
        if (!File.Exists(path))
        {
            // Close releases the handle from File.Create before CreateText reopens the file.
            File.Create(path).Close();
        }

        try
        {
            string json = JsonConvert.SerializeObject(t);
            string encryptedJson = EncryptionTools.Inst.DESEncrypt(json, "CHANGEME", true);
            // CreateText overwrites any existing content.
            StreamWriter sw = new FileInfo(path).CreateText();
            sw.WriteLine(encryptedJson);
            sw.Close();
            sw.Dispose();

            Debug.Log("成功存储 path: " + path);
            Debug.Log("成功存储 json: " + json);
        }
        catch (System.Exception e)
        {
            // Failures are only logged; the caller is not told the save failed.
            Debug.LogError("存储失败----" + e.Message);
        }
    }
}
