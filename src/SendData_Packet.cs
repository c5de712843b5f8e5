/*
 * Defines the request payload builders and the response shapes for the game server. UserCustom
 * writes by hand the compact JSON identity string that RequestWeb puts at the front of its
 * queries, reusing static StringBuilders from call to call. UserInfoJsonDic gathers login, device
 * and version fields into a dictionary and serializes it with LitJson, either in a long form
 * without user data or in a short form with the user and token IDs. The remaining classes extend
 * SDataBase with the fields that a reply is read into, each adding to the shared code and msg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Fram;
using ZALTANO;
using ZALTANO.Encryption;
using System.Linq;

/// <summary>
/// Empty marker base for the request payload builders.
/// </summary>
public abstract class JsonDic
{

}

public class UserCustom : JsonDic
{
    /// <summary>
    /// After the first call this holds the builder returned by SetID, so it refers to the same
    /// object as stringBuilder.
    /// </summary>
    private static System.Text.StringBuilder stringIDBuilder = new System.Text.StringBuilder();
    /// <summary>
    /// 获得ID
    /// </summary>
    /// <returns></returns>
    public static string GetUser_TokenID(bool time = false)
    {
        // The builder is cleared here and again inside SetID. ToString is taken right away because
        // the next call rewrites the shared builder.
        stringIDBuilder.Clear();
        stringIDBuilder = SetID(ClientUserAndToken.UserID, ClientUserAndToken.TokenID, time);
        return stringIDBuilder.ToString();
    }

    private static System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

    private static System.Text.StringBuilder SetID(string userID, string tokenID, bool time = false)
    {

        stringBuilder.Clear();
        // UserID is written without quotes, so it must be numeric text for the JSON to be valid,
        // while TokenID and game_ver are quoted. Example: UserID 42, TokenID ab and version 1.2
        // give {"UserID":42,"TokenID":"ab","game_ver":"1.2"}.
        stringBuilder.Append("{");
        stringBuilder.Append("\"UserID\":");
        stringBuilder.Append(userID);
        stringBuilder.Append(",\"TokenID\":\"");
        stringBuilder.Append(tokenID);

        stringBuilder.Append("\",\"game_ver\":\"");
        stringBuilder.Append(NormalSingleton<Global>.Inst.version_Game);
        if (time)
        {
            // The quote that closes game_ver is written as the start of this field, so the final
            // "} closes whichever value came last.
            stringBuilder.Append("\",\"GameTime\":\"");
            stringBuilder.Append(TimeUtil.GetTimeStamp());
        }
        stringBuilder.Append("\"}");
        return stringBuilder;
    }
}

public class UserInfoJsonDic : JsonDic
{
    /// <summary>
    /// Values are typed as IComparable so that strings and ints can share one dictionary before
    /// LitJson writes them.
    /// </summary>
    Dictionary<string, IComparable> userInfoPostDic;

    public string jsonDataStr;

    public UserInfoJsonDic(bool haveCdata)
    {
        userInfoPostDic = new Dictionary<string, IComparable>();
        // Without user data, the full registration payload is sent: login account fields, device
        // identifiers both raw and MD5-hashed, channel info and system details.
        if (!haveCdata)
        {
            userInfoPostDic.Add("openid", WXLoginInfoBD.Openid);
            userInfoPostDic.Add("unionid", WXLoginInfoBD.Unionid);
            userInfoPostDic.Add("nickname", WXLoginInfoBD.NickName);
            userInfoPostDic.Add("access_token", WXLoginInfoBD.Access_token);
            userInfoPostDic.Add("refresh_token", WXLoginInfoBD.Refresh_token);
            userInfoPostDic.Add("headurl", WXLoginInfoBD.WxHeadImgurl);



            userInfoPostDic.Add("OS", 1);
            userInfoPostDic.Add("promoter", 0);
            userInfoPostDic.Add("channel", NormalSingleton<Global>.Inst.channel);
            userInfoPostDic.Add("deviceno", PhoneConfig.Imei1);
            userInfoPostDic.Add("imei1", PhoneConfig.Imei1.Md5());
            userInfoPostDic.Add("imei2", PhoneConfig.Imei2.Md5());
            userInfoPostDic.Add("imei1_ori", PhoneConfig.Imei1);
            userInfoPostDic.Add("imei2_ori", PhoneConfig.Imei2);
            userInfoPostDic.Add("mac", PhoneConfig.Mac.Md5());
            userInfoPostDic.Add("mac_ori", PhoneConfig.Mac);
            userInfoPostDic.Add("meid", PhoneConfig.Meid);
            userInfoPostDic.Add("Fatherid", NormalSingleton<Global>.Inst.channelFatherid);
            // deviceToken is added only when the game config's cRegisterAliyunRiskOpen equals 1.
            if (NormalSingleton<Global>.Inst.gameConfig.cRegisterAliyunRiskOpen == 1)
            {
                userInfoPostDic.Add("deviceToken", NormalSingleton<Global>.Inst.GetAliSessionR());
            }
            userInfoPostDic.Add("oaid", PhoneConfig.Oaid);
            // Keeps the text before the first slash of SystemInfo.operatingSystem; for example,
            // "Android OS 10 / API-29" gives "Android OS 10 ". A string without a slash is kept
            // whole.
            userInfoPostDic.Add("op_ver", SystemInfo.operatingSystem.Split('/')[0]);
            userInfoPostDic.Add("game_ver", NormalSingleton<Global>.Inst.version_Game);
            userInfoPostDic.Add("device", SystemInfo.deviceName);
            userInfoPostDic.Add("device_model", SystemInfo.deviceModel);
            userInfoPostDic.Add("session", "zzz");
        }
        else
        {
            // With user data, only the IDs, raw device identifiers and versions are sent. Here mac
            // is sent unhashed, while the other branch sends the hash as mac and the raw value as
            // mac_ori.
            userInfoPostDic.Add("UserID", ClientUserAndToken.UserID);
            userInfoPostDic.Add("TokenID", ClientUserAndToken.TokenID);
            userInfoPostDic.Add("imei1_ori", PhoneConfig.Imei1);
            userInfoPostDic.Add("imei2_ori", PhoneConfig.Imei2);
            userInfoPostDic.Add("mac", PhoneConfig.Mac);
            userInfoPostDic.Add("oaid", PhoneConfig.Oaid);
            userInfoPostDic.Add("op_ver", SystemInfo.operatingSystem.Split('/')[0]);
            userInfoPostDic.Add("game_ver", NormalSingleton<Global>.Inst.version_Game);
            userInfoPostDic.Add("session", "zzz");
        }
        // Dictionary.Add throws on a repeated key, so each branch adds every key exactly once
        // before this serialization.
        jsonDataStr = JsonMapper.ToJson(userInfoPostDic);
    }

}

/// <summary>
/// Reply fields that every response class inherits.
/// </summary>
public class SDataBase
{
    public string code;
    public string msg;
}


#region 接受服务器数据签名

public class UserInfoSheet : SDataBase
{
    public string UserID;
    public string TokenID;
    public int RewardRedCount;
    public int CommonRedCount;
    public int CommonExpCount;
    public int DailyHTSYCount;
    public int CommonDiamondCount;
    public int Diamond;
    public int Exp;
    public int Red;
    public int TxRed;
    public int PotRed;
    public int TxPotRed;
    public int QueryTimes;
    public int LuckyWheelCount;
    public int LandCount;
    public int NewUserCount;
    public string ServerTime;
    public string LastLoginTime;
    public int Valid;
    public string PositionId;
    public int ShareUserCount;

    public int status;
    public Dictionary<string, string> popUpContent;
    public float TJHC;
    public string Channel;
    public int RiskLevel;
    public int quality;    
    public string customfield1;    
    public string customfield2;    
    public string customfield3;
    public int InterStatus;
    public int BannerStatus;
    public int checkJbpTjhcShowUser;
    public int checkPotShowUser;
    public int Adult;

}

/// <summary>
/// Game configuration reply. cGrowTime starts out as an empty dictionary.
/// </summary>
public class GameConfigSheet : SDataBase
{
    public int cVideoCD;
    public int cFarmBannerRate;
    public int cNormalSellInterADRate;
    public int cSuperSellInterADRate;
    public int cFeedMax;
    public int cPlantClickMoneyLimit;
    public int cPlantClickDiamondLimit;
    public int cPlantClickMoneyValue;
    public int cPlantClickDiamondValue;
    public int cVideoDiamond;
    public int cHideShowSplash;
    public string cAndroidCloseVersion;
    public float cWindow_Delay_UP;
    public float cWindow_Delay_UP1;
    public int success;
    public string apk_url;
    public int reward_ad_button_cycletime;
    public int aliyun_protected_open;
    public int cShareOpen;
    public int cTopBannerRate;
    public int cUnValidTopBannerRate;
    public int cRegisterAliyunRiskOpen;
    public int cPrivacyOpen;
    public Dictionary<string, int> cGrowTime = new Dictionary<string, int>();
    public int GetGrowTime(string ID)
    {

        // An ID that is not present returns -1. For example, with {"101":30}, GetGrowTime("101")
        // is 30 and GetGrowTime("102") is -1, so -1 marks an unknown ID.
        if (cGrowTime.ContainsKey(ID))
        {
            return cGrowTime[ID];
        }
        else
        {
            return -1;
        }
    }
}

public class DailyRewardSheet : SDataBase
{
    public Dictionary<string, float>[] data;
}

public class DailyRewardUserInfoSheet : SDataBase
{
    public Dictionary<string, float> data;
}

public class NormalGetRed : SDataBase
{
    public Dictionary<string, int> data;
    public Vector3 redStartPos;
}

public class NormalGetDiamond : SDataBase
{
    public int Success;
}

public class InviteUrl : SDataBase
{
    public string Url;
}

public class GetTXData : SDataBase
{
    public Dictionary<string, string>[] data;
}

public class GetSelfTXData : SDataBase
{
    public Dictionary<string, string>[] data;
}

public class WithDrawal : SDataBase
{
    public Dictionary<string, object> data;
}
/// <summary>
/// Reward-video check reply. Cb in RequestWeb reads Red and Diamond from it to change the
/// currencies.
/// </summary>
public class RewardVideoCheckBack : SDataBase
{
    public int Red;
    public int PotRed;
    public int Exp;
    public int Diamond;
    public float TJHC;
    public Dictionary<string, int> QueryData;
    public Dictionary<string, string>[] PieceData;
    public Dictionary<string, string>[] UpdatePiece;

    public int RewardRedCount;
    public Dictionary<string, string> popUpContent;

}
/// <summary>
/// Its skey is copied into RequestWeb.skey when the first reward-video request returns.
/// </summary>
public class RewardVideoFirst : SDataBase
{
    public string skey;
}

public class GetJBPDataCheckBack : SDataBase
{
    public Dictionary<string, string>[] PieceData;
    public Dictionary<string, string>[] UpdatePiece;

}


public class RequestGameGuide2000Back : SDataBase
{
    public int Red;
    public int TxPotRed;
}

#region  TX提现

public class TXConfigSheet : SDataBase
{
    public Dictionary<string, float>[] commonconfig;
    public int[] olreadytx;
    public string checkingid;

    public void CompareTo()
    {
        Utils.CompareTo(commonconfig, "sort");
    }
}

public class TX_Olready : SDataBase
{
    public Dictionary<string, float>[] TXData;
    public int[] olreadytx;
    public string Red;
    public string status;//11未满足 23成功 41审核中 42审核失败
    public Dictionary<string, string> popUpContent;
    public string[] checkingid;
}

#endregion

public class RecordUserEvent : SDataBase
{

}

/// <summary>
/// Online-refresh reply read by RequestWeb.CheckUserCallBack: three pairs of status and content,
/// for the user check, the login-out check and the common pop-up.
/// </summary>
public class RefreshOnLine : SDataBase
{
    public int status;
    public Dictionary<string, string> popUpContent;
    public int allowLoginStatus;
    public Dictionary<string, string> allowLoginContent;
    public int popCommonStatus;
    public Dictionary<string, string> popCommonContent;
}

/// <summary>
/// Click-event reply. Depending on the event, the ad callbacks read either the two ad flags or the
/// status and pop-up pair.
/// </summary>
public class RefreshClickEvent : SDataBase
{
    public int InterStatus;
    public int BannerStatus;

    public int status;
    public Dictionary<string, string> popUpContent;

}

#region
public class SMRZData : SDataBase
{
    public int Adult;
}

#endregion

#endregion
