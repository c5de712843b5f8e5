/*
 * Holds the app credentials and placement ids the ad classes read, plus the custom-data map that
 * TopOnInit.SetCustomData fills.
 */
using Fram;
using System.Collections.Generic;
using UnityEngine;
using ZALTANO;

public class TopOnID
{
    public static string AppId = "YOUR_TOPON_APP_ID";
    public static string AppKey = "YOUR_TOPON_APP_KEY";



    public static string RewardIDTopOn
    {
        get => GetRewardIDTopOn();
    }

    private static string GetRewardIDTopOn()
    {
        // Evaluated on every RewardIDTopOn read: the server PositionId when it is non-null,
        // otherwise the built-in id. sUserData must be non-null here.
        if (NormalSingleton<Global>.Inst.userData.sUserData.Valid == 0)
        {
            return NormalSingleton<Global>.Inst.userData.sUserData.PositionId == null ? "YOUR_REWARD_PLACEMENT_ID" : NormalSingleton<Global>.Inst.userData.sUserData.PositionId;
        }
        else
        {
            return NormalSingleton<Global>.Inst.userData.sUserData.PositionId == null ? "YOUR_REWARD_PLACEMENT_ID" : NormalSingleton<Global>.Inst.userData.sUserData.PositionId;
        }
    }

    /// <summary>
    /// BannerMgr looks these up with (int)BannerHeightType, so a type whose int value is not a key
    /// throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, string> bannerInfo = new Dictionary<int, string>()
    {
        {300,"YOUR_LONG_BANNER_PLACEMENT_ID" },//长
        {500,"YOUR_SHORT_BANNER_PLACEMENT_ID" }//短
    };

    public static string IntIDTopOn = "YOUR_INTERSTITIAL_PLACEMENT_ID";

    public static string QuanPingIDTopOn = "YOUR_FULLSCREEN_PLACEMENT_ID";

    public static Dictionary<string, string> customData = new Dictionary<string, string>()
            {
                { "quality","" },
                { "riskLevel",""}
            };
}
