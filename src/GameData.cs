using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigBase
{


}
//******用户数据******
public class UserData : ConfigBase
{
    /// <summary>
    /// 服务器数据
    /// </summary>
    public UserInfoSheet sUserData;
    /// <summary>
    /// Both sub-objects are created in the constructor, so a freshly built UserData never has null
    /// sUserData or cUserData.
    /// </summary>
    public CUserData cUserData;
    public int level =1;
    public UserData()
    {
        sUserData = new UserInfoSheet();
        cUserData = new CUserData();
    }
}
//******用户数据******
public class GUserData : ConfigBase
{
    public string data;//第几天
}

/// <summary>
/// 存储直接保存的数据
/// </summary>
public class CUserData : ConfigBase
{
    /// <summary>
    /// 小摊天数
    /// </summary>
    public FoodStall[] foodStallConfigs;
    /// <summary>
    /// 日常任务的状态
    /// </summary>
    public Dictionary<int, int> gDailyTaskReceiveArr = new Dictionary<int, int>();
    //日常任务
    public Dictionary<int, int> gDailyTaskProgressArr = new Dictionary<int, int>();
    /// <summary>
    /// Keyed by task id like the other daily task maps, but it holds float progress values.
    /// </summary>
    public Dictionary<int, float> gDailyTaskProgressClickArr = new Dictionary<int, float>();
    /// <summary>
    /// 成就进度
    /// </summary>
    public float TaskProgress;
    
    /// <summary>
    /// 日常小红包
    /// </summary>
    public int gDaySmallRed;
    /// <summary>
    /// 日常小经验
    /// </summary>
    public int gDaySmallExp;

    public int gDaySmallDiamond;
    /// <summary>
    /// 是否签到
    /// </summary>
    public string gSignInTime = "";
    /// <summary>
    /// Used together with gSignInTime, which starts as an empty string rather than null.
    /// </summary>
    public int gSignInDay;
    /// <summary>
    /// 主线
    /// </summary>
    public int gMainTaskProgress;    //主线进度
    /// <summary>
    /// Defaults to 0. Along with the other day counters, its reset depends on callers.
    /// </summary>
    public int todayLogined = 0;
    public int gDayVideoCount;//日观看视频数量
    public string LoginTime;//开始游戏时间
    public int gSpawnCount;
    public string gExitLoginTime;//退出时间
    public int cFeedMax;
}
public class FoodStallsDatas  
{
    public FoodStall[] foodStallConfigs;

}
//******小吃摊配置表******
public class FoodStallConfig:ConfigBase
{
    public int ID;
    /// <summary>
    /// 名字
    /// </summary>
    public string stallName;
    /// <summary>
    /// 小燕签显示图 数字
    /// </summary>
    public int stallID;
    /// <summary>
    /// 解锁等级
    /// </summary>
    public int unlockLevel;
    /// <summary>
    /// 描述
    /// </summary>
    public string des;
}
//json解析类型
class FoodStallsConfigSheet
{
    public FoodStallConfig[] foodStallConfigs;
}

//******玩家等级配置表******
[System.Serializable]
public class LevelModel : ConfigBase
{
    public List<LevelData> levelDatas = new List<LevelData>();
}

[System.Serializable]
public class LevelData
{
    public int level;
    public float exp;
    /// <summary>
    /// totalExp is stored next to the per-level exp, and the shown code does not check that the two
    /// stay consistent.
    /// </summary>
    public float totalExp;
}
//******小吃摊等级配置表******
[System.Serializable]
public class StallLevelExpData : ConfigBase
{
    public List<StallLevelData> levelExpDatas = new List<StallLevelData>();
}
[System.Serializable]
public class StallLevelData 
{
    public int level;
    public float exp;
    public float totalExp;
}
