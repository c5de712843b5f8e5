/// <summary>
/// Shared enums used across the game for debug levels, path and load locations, rewards and
/// currencies, audio cues, ad and event kinds, FSM states and triggers, UI message ids and network
/// protocol commands. Most members take implicit values starting at 0. Several enums set explicit
/// numbers instead, so their values are neither contiguous nor tied to declaration order.
/// </summary>
public enum DebugType{
    LOG,
    WARNING,
    ERROR,
}

public enum PathType {
	StreamingPath,
	PersistentPath,
	DataPath
}

public enum TipsType {
    error,
    Tip,
    warning
}

public enum AIType {
    Nor,
    Pro
}

public enum DevelopType {
    Test,
    Debug,
    Release
}

public enum EncryptionType {
	AES,
	DES
}

public enum MovePathType
{
    None,
    Path1,
    Path2,
    Path3,
    Path4,
    Path5,
    Path6,
    /// <summary>
    /// PathCount is 7, one past Path6, while DaWeiWangPath (8) and EpicPath (9) are declared after
    /// it.
    /// </summary>
    PathCount,
    DaWeiWangPath,
    EpicPath
}
public enum GuidMaskType{
    Circle,
    Box,
}

public enum NodeType{
    Normally,
    Stall,
}

/// <summary>
/// SpecialPathType and ResLoadLocation are separate types, and ResLoadLocation adds a fourth
/// member, Catch (3).
/// </summary>
public enum SpecialPathType { Resources, Persistent, StreamingAssets };

public enum ResLoadLocation { Resource, Streaming, Persistent, Catch }

public enum ValidUser
{
    OPSINGIN,
    OPCHIP,
    OPTURNTABLE,
    OPBANK,
    SHOWOVER
}
/// <summary>
/// VoidUser reuses names from ValidUser with different values. For example, OPTURNTABLE is 2 in
/// ValidUser but 1 in VoidUser, so converting between the two through int does not keep the names.
/// </summary>
public enum VoidUser
{
    OPSINGIN,
    OPTURNTABLE,
	SHOWOVER,
}

public enum RewardType
{
    Red,
    Diamond,
    VideoRewardData,
    FreeR_D,
}

public enum AddRewardType
{
    Exp,
    Diamond,
}

public enum NotNetWorkType{
    Not_AD,
    Not_WIFI,
}

public enum CurrType
{
    /// <summary>
    /// Values are declared in descending order from 5 down to 0. Exp is 0, so it is the default
    /// value of a CurrType field.
    /// </summary>
    TxPoxRed = 5,
    PoxRed = 4,
    TJHC = 3,
    Red = 2,
    Dia = 1,
    Exp = 0
}

public enum BubbleType
{
    Red,
    AdRed,
    Exp,
    Dia
}

public enum GetConfigType
{
    NONE,
    FAIL,
    GET
}

public enum OAIDSdkErrorCode
{
    /// <summary>
    /// Codes run consecutively from 1008610 to 1008615, so an int result can be cast straight to
    /// this enum.
    /// </summary>
    INIT_ERROR_BEGIN = 1008610,
    INIT_ERROR_MANUFACTURER_NOSUPPORT = 1008611,
    INIT_ERROR_DEVICE_NOSUPPORT = 1008612,
    INIT_ERROR_LOAD_CONFIGFILE = 1008613,
    INIT_ERROR_RESULT_DELAY = 1008614,
    INIT_HELPER_CALL_ERROR = 1008615
}

public enum UIAduio
{
    UI_BtnClick,
    UI_GameReward,
    CloseBtn
}

public enum GameAudio
{
    Null,
    Reward_Over,
    PaoPao,
    GrowUp,
    TurnTable,
    RewardRed,
    NorTable,
    ChipTable,
    DWWBubble,
    FarmNewCows,
    IconFly,
    QuickEat,
    ResourcesUI,
    Checkout
}

public enum BGAudio
{
	BGM
}

public enum BannerHeightType{
    /// <summary>
    /// The explicit values 100, 300 and 500 are what a cast to int returns. The ordinal positions
    /// 0, 1 and 2 are not used.
    /// </summary>
    Short = 100,
    Mid=300,
    Long=500,
}

public enum FingerType
{
    UP,
    DOWN,
    LEFT,
    RIGHT
}

public enum VideoRewardCallBackType
{
    LuckyWheel,
    DailyBonus,
    Common,
    Guide,
    Stall_Up
}

public enum LoadingUpdateStatus
{
    None,
    WaitRelease,
    WaitLoad,
    Loaded,
    Fail
}

public enum FSMStateID
{
    None,
    Default,
    Standing,
    Patrolling,
    Eating
}

public enum FSMTriggerID
{
    NoHealth,
    StandToEat,
    StandToPatrol,
    EatToStand,
    PatrolToStand
}

public enum Dir {
    UP,
    DOWM,
    LEFT,
    RIGHT
}

public enum PatrolMode
{
    Once,
    Loop,
    PingPong
}


/// <summary>
/// NULL is an ordinary member with value 4. It is not a null reference.
/// </summary>
public enum CommonAdType{
    //大卫王*4 到蟹黄堡的转转页面
    DAWEIWANG,
    EPIC,
    //升级到下一级建筑
    STALLUP,
    //解锁下一个建筑
    STALLUNLOCK,
    NULL,
}

public enum sEventType 
{
    SignIn,
    LuckyWheel,
    GetCrab,
    GetGast,
    AutoPopUpWin,
    CommonGetCows,
    FarmNewCows,
    RewardGetCows,
    UIRewardVideo,
    StallLevelUp,
    CrabBubbleRewardVideo,
    CommonRedCrabBubble,
    CommonCrabBubble,
    GetDiamondRewardVideo,
    DailyTaskNormalReward,
    DailyTaskRewardVideo,
    SkipGrowth,
    GameGuide,
    FirstRewardVideo,
    PieceFirstVideo,
    CheckJBP,
    CheckTJHC,
    OnRewardAdClick,
    OnBannerAdShow,
    OnBannerAdClick,
    OnInterAdClick,
    OnInterAdShow,
    GetTxPotRed,
    ShareRegister,
    RewardStallLevelUp,
    RewardStallUnlock,
    RewardFarmNewCows,
}


public enum BtnState{
    To_Be_Continued,
    Collected,
    Completed,
}

public enum EventMsgID
{
    /// <summary>
    /// Members without an explicit value continue from the previous one: EVENT_PA_USER is 7,
    /// EVENT_LoginOut is 9 and EVENT_GAME_INVITEREWARD is 13. The numbering then jumps to 50, 100,
    /// 201 and 301.
    /// </summary>
    EVENT_GAME_PAUSE = 0,
    EVENT_GAME_CONTINUE = 1,
    UPDATE_LOADING_SCENE = 2,               //更新进度
    EVENT_GAME_TIP = 3,                    //tips
    EVENT_UPDATE_GAME = 4,                //更新游戏数据
    EVENT_AP = 5,                         //显示案件
    EVENT_ILLEGALUSER = 6,                //发送非法用户
    EVENT_PA_USER,                        //封号了
    EVENT_GAME_REFREUSER,                 //发送玩家信息
    EVENT_LoginOut,                       //退出登录
    EVENT_Tips,
    EVENT_TongYong,
    EVENT_GAME_InitShareImg,         //开始初始化分享图片
    EVENT_GAME_INVITEREWARD,        //领取了邀请好友的奖池 

    EVENT_GUIDE_FRESHTIPMSG = 50,
    EVENT_GUIDE_FRESHTIPTEXT = 51,




    EVENT_GAME_REFREUSERDATA = 100,   //刷新玩家数据
    EVENT_GAME_GET_REWARD = 101,      //领取奖池
    EVENT_GAME_SHOWSTALLDATA = 102,   //铺子数据发生变化
    EVENT_GAME_SENDSTALLDATA = 103,   //更新铺子数据
    EVENT_GAME_FEEDINGEVENT = 104,     //投喂

    EVENT_GAME_DWWUSEDEVENT = 105,   //大卫王数据
    EVENT_GAME_RECORDENENT=106,
    EVENT_GEME_REFRESHCHIP = 107,    //刷新捡螃蟹
    EVENT_GAEM_REFRESHPIGGYBANK = 108,//刷新存钱罐
    EVENT_GAME_REFRESHTASK = 109,       //刷新任务列表
    EVENT_GAME_CHIPTURNTABLE = 110,     //捡螃蟹转盘
    EVENT_GAME_OPENCHIPTURN = 111,



    EVENT_GAME_ChangePosFly = 201,
    EVENT_GAME_AutoOpenView = 202,     //自动打开界面


    EVENT_GAME_GET_PROMPTHIPREWARD = 203,//主动给予服务器红包
    EVENT_GAME_LOGINBTN = 204,  //改变登录按钮的图片

    EVENT_NOV_CREATCOW=301,                //生产奶牛

}

public enum Protocol
{
    LoginCMD = 100,
    OtherLoginCMD = 101,
    AsycPlayersCMD = 103,
    /// <summary>
    /// RegisterCMD (102) is declared after AsycPlayersCMD (103). Only the explicit numbers matter,
    /// not the declaration order.
    /// </summary>
    RegisterCMD = 102,
    LogOffCMD = 105,

    ChatCMD = 202,

    PlayerMoveCMD = 301,
    PlayerFireCMD = 302,
    HeadRotateCMD = 303,
    UserSkillCMD = 304,

    MessageCMD = 410,
}

/// <summary>
/// 日常任务里不是摊位的任务id
/// </summary>
public enum DailyTaskType
{
    /// <summary>
    /// The only member carries the explicit id 10007.
    /// </summary>
    SeeVideoReward = 10007,
}
