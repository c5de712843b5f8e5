/*
 * Holds the web server's endpoint addresses as static strings, each made of BaseUrl, a route and a
 * query key with an empty value. BaseUrl takes Global's ServerUrl when it is set, else a release
 * or a development host chosen by DevolopType. The endpoint fields are static initializers, so
 * they are built once, on first use of SAccount; Global's settings must be in place before then,
 * and changing them later alters BaseUrl but not the stored endpoints.
 */
using System;
using UnityEngine;
using Fram;
using UnityEngine.Networking;
using Object = UnityEngine.Object;
using LitJson;



// 定义web服务器的接口（地址）
[Serializable]
public class SAccount
{
    // web服务器测试基地址，一个ip，可以带端口

    public static string m_TestWebAccountUrl = "http://download.game.example/config/gameConfig.json?t=1619408262465?";

    public static string aliWtoken;
    /// <summary>
    /// Rewritten on every read of BaseUrl that has no override, so it holds the last host chosen.
    /// </summary>
    private static string baseUrl;
    /// <summary>
    /// Worked out anew on each read, unlike the endpoint strings below, which keep the value it had
    /// when they were built.
    /// </summary>
    public static string BaseUrl
    {
        get
        {
            // Any non-empty ServerUrl overrides both hosts.
            if (!string.IsNullOrEmpty(Global.Inst.ServerUrl))
            {
                return Global.Inst.ServerUrl;
            }
            // Release picks the release host; every other DevelopType, Debug included, picks the
            // development one.
            if (Global.Inst.DevolopType == DevelopType.Release)
            {
                baseUrl =
                    "https://api.game.example/";
            }
            else
            {
                // 打包内容
                baseUrl = "http://192.168.40.61:9777/";
            }
            return baseUrl;
        }
    }

    //账号注册
    public static string postUserInfoRegister = BaseUrl + "data/Register?verifyinfo=";

    //获取用户数据
    public static string postUserInfo = BaseUrl + "data/GetUserData?verifyinfo=";

    //提现页面获取用户数据
    public static string postUserInfoWithDraw = BaseUrl + "data/GetUserDataWithDraw?verifyinfo=";

    //获取游戏配置表
    public static string requestGameConfigurationSheet = BaseUrl + "config/GetGameConfig?time=";

    //游戏数据请求
    public static string requestGameData = BaseUrl + "data/GetGameData?verifyinfo=";

    //请求每日奖励(红包)配置表
    public static string requestDailyRewardConfigSheet = BaseUrl + "config/GetDailyRewardConfig?verifyinfo=";

    //请求每日奖励玩家是否领取数据
    public static string requestDailyBonusUserData = BaseUrl + "data/GetDailyRewardData?verifyinfo=";

    //领取红包
    public static string normalGetRed = BaseUrl + "Game/NormalGetRed?verifyinfo=";

    //领取资源
    public static string normalGetRes = BaseUrl + "Game/NormalGetRes?verifyinfo=";

    //请求提现配置表
    public static string requestTXConfigSheet = BaseUrl + "config/GetWithdrawConfig?verifyinfo=";

    //提现
    public static string withDrawal = BaseUrl + "Game/WithDrawal?verifyinfo=";

    //有奖转发
    public static string share = BaseUrl + "Game/Share?verifyinfo=";

    //可接视频劵
    public static string rewardVideoCheck = BaseUrl + "Game/RewardVideoCheck?verifyinfo=";

    //获取提现视频观看要求数量
    public static string getTXData = BaseUrl + "data/GetTXData?verifyinfo=";
    //我要提现最下面的数据【自己的数据】
    public static string getSelfTXData = BaseUrl + "data/GetSelfTXData?verifyinfo=";

    //上报事件点
    public static string record = BaseUrl + "Event/Record?verifyinfo=";

    //矫正网络时间
    public static string refreshOnlineTime = BaseUrl + "Data/RefreshOnlineTime?verifyinfo=";

    //数据上传
    public static string save = BaseUrl + "Data/Save?verifyinfo=";

    //2000引导动画网络数据
    public static string gameGuide2000 = BaseUrl + "Game/GameGuide?verifyinfo=";

    //勇者游戏一次视频
    public static string rewardVideoFirst = BaseUrl + "Game/RewardVideoFirst?verifyinfo=";
    // 获取配置表QRCode接口
    public static string getJBPData = BaseUrl + "data/GetJBPData?verifyinfo=";
    // 发送移入红包提现罐请求
    public static string MoveTxPotRed = BaseUrl + "Game/MoveTxPotRed?verifyinfo=";
    // 获取实名认证数据

    public static string getSMRZData = BaseUrl + "data/checkAdult?verifyinfo=";

}


public class SimulatorNameClass
{
    public static string SimulatorName = "Netease MuMu";
}
