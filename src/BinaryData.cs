/*
 * Persists objects to files with BinaryFormatter. SaveData writes one serialized object per path,
 * ReadData deserializes it and casts it to the caller's type, and DeleteData removes the file. A
 * file saved from one type should be read back as that same type, because the cast to T throws on
 * a mismatch.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class BinaryData : IData
{
    /// <summary>
    /// 删除游戏缓存数据
    /// </summary>
    /// <param name="path"></param>
    public void DeleteData(string path)
    {
        // A missing path is skipped, so deleting twice does nothing the second time.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// 读取人物数据(不解密) 返回 传进来的类
    /// </summary>
    /// <param name="path"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public T ReadData<T>(string path, T t)
    {
        FileStream fs = null;
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Open throws if the file is missing, and nothing here catches it. The incoming t
        // only fixes the type and is replaced by the deserialized value.
        using (fs = File.Open(path, FileMode.Open))
            t = (T)bf.Deserialize(fs);
        fs.Close();
        return t;
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    /// <param name="path"></param>
    /// <param name="t"></param>
    public void SaveData<T>(string path, T t)
    {
        // FileMode.Create below truncates an existing file, so a shorter save leaves no old bytes
        // behind.
        if (!File.Exists(path))
        {
            File.Create(path).Close();
        }
        try
        {
            FileStream fs = null;
            BinaryFormatter bf = new BinaryFormatter();
            //打开文件
            using (fs = File.Open(path, FileMode.Create))
                //保存序列化数据
                bf.Serialize(fs, t);
            //关闭文件
            fs.Close();
            Debug.Log("成功存储 path: " + path);
        }
        catch (System.Exception e)
        {
            // Failures such as an unserializable type are logged and swallowed, so the caller gets
            // no sign that nothing was written.
            Debug.LogError("存储失败----" + e.Message);
        }
    }

    public void SaveDicData<TKey, TValue>(string path, Dictionary<TKey, TValue> dic)
    {

    }
}
