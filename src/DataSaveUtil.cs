/*
 * Moves the player's CUserData between memory and the server, and resets daily data once per
 * calendar day. Saving turns the data into JSON, applies the fixed-key DES pass and then the keyed
 * DES pass, and posts the result. Loading fetches by user token, undoes the two passes in reverse
 * order, and installs the result in Global and the food stall config. Both save methods do nothing
 * until the guide is over and the stall configs exist. The two network methods also need
 * Global.Inst.RequestWeb.
 */
using ZALTANO;
using UnityEngine;
using UnityEngine.Networking;
using 	ZALTANO.Encryption;
using 	ZALTANO.JsonUtil;
using 	System.IO;
using ZALTANO.Message;
using System;

public class DataSaveUtil
{
    /// <summary>
    /// 本地保存数据
    /// </summary>
    public static void SaveLocalGameData() {
        if (!GuideController.IsGuideOver()) {
            return;
        }
        if (Global.Inst.userData.cUserData.foodStallConfigs == null) {
            return;
        }
        // The local save writes nothing itself; it only dispatches the refresh-user event.
        MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GAME_REFREUSER);
    }
    /// <summary>
    /// 上传云端数据
    /// </summary>
    public static void SaveGameData()
    {
        if (!Global.Inst.RequestWeb) {
            return;
        }
        if (!GuideController.IsGuideOver()) {
            return;
        }
        if (Global.Inst.userData.cUserData.foodStallConfigs == null) {
            return;
        }
        string str = JsonReaderUtil.DataToJson_Newtonsoft(Global.Inst.userData.cUserData);
        Debug.LogError("存数据   "+str);
        //加密
        str = EncryptionTools.Inst.FixedKeyDESEncrypt(str);
        str = EncryptionTools.Inst.DESEncrypt(str, "CHANGEME", true);
        RequestWeb.RequsetSave(str, PostCallBack);
    }
        private static void PostCallBack(HttpCallBackArgs args)
        {
            Debug.Log("存储数据返回："+args.Value);
        }
    /// <summary>
    /// 获取云端数据
    /// </summary>
    public static void GetGameData()
    {
        if (!Global.Inst.RequestWeb) {
            return;
        }
        // The endpoint has the user's token appended, and the reply is handled by GetCallBackFun.
        HttpManager.Inst.GetServerData(SAccount.requestGameData + UserCustom.GetUser_TokenID(false), GetCallBackFun, false);
    }

    internal static bool HaveData()
    {
        // True only when the data file exists and has at least one byte.
        return File.Exists(Paths.DataPath) && new FileInfo(Paths.DataPath).Length > 0;
    }


    private static void GetCallBackFun(HttpCallBackArgs args)
    {
        // An empty reply counts as no cloud save, so the stalls are built from local config
        // instead.
        if (args.Value != string.Empty)
        {
            Debug.LogError("返回的用户数据  " + args.Value);
            string str = args.Json2T<GUserData>().data;
            //解密
            str = EncryptionTools.Inst.DESDecrypt(str, "CHANGEME");
            str = EncryptionTools.Inst.FixedKeyDESDecrypt(str);
            Debug.LogError("返回的用户数据解密后  " + str);
            CUserData cUserData = JsonReaderUtil.JsonToDataClass_Newtonsoft<CUserData>(str);
            Global.Inst.userData.cUserData = cUserData;
            //存数据进配置表
            DataManager.Inst.foodStallsData.InitConfigData(Global.Inst.userData.cUserData.foodStallConfigs);
            //判断是否是第二天，第二天清理当天数据
            DataSaveUtil.ClearThatDayData();
            DataSaveUtil.SaveLocalGameData();
            // DATA_KEY is set to 1 on both branches once loading is done.
            DataManager.Inst.SaveIntValue("DATA_KEY", 1);
        }
        else {
            DataSaveUtil.ClearThatDayData();
            FoodStall[] foodStalls=DataManager.Inst.foodStallsData.InitLocalConfigData();
            DataManager.Inst.foodStallsData.InitConfigData(foodStalls);
            DataManager.Inst.SaveIntValue("DATA_KEY", 1);
        }
    }


    /// <summary>
    /// 设置登录时间
    /// 判断是否今天第一次登录，清理当天数据
    /// </summary>
    public static bool SetLoginTime() {
        var currentTime = DateTime.Now;
        var loadTimeStamp = TimeUtil.StampToDateTime(Global.Inst.userData.cUserData.LoginTime);
        // A stored stamp on a different day than now triggers the reset. The new stamp is written
        // at once, so a second call on the same day returns false.
        if (!TimeUtil.IsOneDay(currentTime, loadTimeStamp))
        {
            Debug.Log("清理当天数据");
            Global.Inst.userData.cUserData.LoginTime = TimeUtil.GetTimeStamp(currentTime).ToString();
            return true;
                
        }
        return false;
    }
    /// <summary>
    /// 清理当天所有数据
    /// </summary>
    public static void ClearThatDayData() {
        // Because SetLoginTime updates the stamp, this reset runs at most once per day. It
        // restores the feed cap, advances daily tasks, clears todayLogined and saves both ways.
        if (DataSaveUtil.SetLoginTime()) {
            Global.Inst.userData.cUserData.cFeedMax = Global.Inst.gameConfig.cFeedMax;
            DailyTaskManager.Inst.ToNextDay();
            Global.Inst.userData.cUserData.todayLogined = 0;
            DataSaveUtil.SaveGameData();
            DataSaveUtil.SaveLocalGameData();
        }
        
    }
}
