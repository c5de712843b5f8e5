/*
 * Central access point for saved game data, backed by two stores. The constructor picks
 * JsonSaveData as the IData file store, creates the food-stall data, and subscribes SaveUserData
 * to a message, so user data is written to Paths.DataPath whenever that message fires. Small
 * values and JSON text go to PlayerPrefs through thin wrappers. DelData clears both stores, and
 * LoadGameData hands initialization to the stall data.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using LitJson;
using Spine;
using ZALTANO.JsonUtil;
using ZALTANO;
using Fram;
using ZALTANO.Message;

public class DataManager : NormalSingleton<DataManager>, IInit
{
    private IData data;
    public IData Data { get { return data; } }
    public FoodStallsData foodStallsData { get; private set; }

    public DataManager()
    {
        data = new JsonSaveData();
        foodStallsData = new FoodStallsData();
        // Because this is registered in the constructor, saving on EVENT_GAME_REFREUSER is active
        // as soon as the singleton is first built. SaveUserData ignores the message's object[]
        // argument.
        NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_REFREUSER, SaveUserData); //存储监听
    }

    public void LoadGameData()
    {
        foodStallsData.InitData();
    }

    #region Json??
    /// <summary>
    /// 保存Json资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="t"></param>
    public void SavaJsonData<T>(string key, T t)
    {
        // The JSON text is kept as a PlayerPrefs string under key, apart from the file at
        // Paths.DataPath. GetStringValue with the same key returns it.
        string str = JsonReaderUtil.DataToJson_Newtonsoft(t);
        SaveStringValue(key, str);
    }

    /// <summary>
    /// 删除数据
    /// </summary>
    /// <param name="obj"></param>
    public void DelData(object[] obj)
    {
        data.DeleteData(Paths.DataPath);
        // DeleteAll clears every PlayerPrefs key, including the int, float, string and JSON values
        // stored by the methods in this class.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// 保存人物数据
    /// </summary>
    /// <param name="obj"></param>
    private void SaveUserData(object[] obj)
    {
        // Only the cUserData part of the global user data is written.
        data.SaveData(Paths.DataPath, NormalSingleton<Global>.Inst.userData.cUserData);
    }

    public void SaveAllData()
    {

    }
    #endregion

    #region 临时数值存储
    public int GetIntValue(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public float GetFloatValue(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public string GetStringValue(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public void SaveIntValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    internal void SaveStallData(FoodStall m_FoodStall)
    {
        foodStallsData.SetFoodStall(m_FoodStall);
    }

    public void SaveStringValue(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public void SaveFloatValue(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public void Init()
    {
    }
    #endregion
}
