/*
 * Holds the path strings that locate each view's prefab. BindPrefab attributes and
 * UIManager.ShowView calls use these constants, so each value must match where its prefab really
 * is. The segment after "UI/" groups the views into folders such as BASE_UI, MIDDLE_UI, TOP_UI,
 * TOP_UI_UP, TIP_UI and TIP_UP_UI.
 */
using UnityEngine;
namespace ZALTANO.UI
{
    /// <summary>
    /// UI路径
    /// </summary>
    public class UIPath
    {
        /// <summary>
        /// A shared prefix, though every constant below spells out the full path rather than
        /// building on it.
        /// </summary>
        public const string UIBase = "UI/";        
        /// <summary>
        /// Not the same as MAINVIEW: that one is the prefab bound to the MainView login class.
        /// </summary>
        public const string MAIN_VIEW = "UI/MAIN_VIEW";//基础UI
        public const string MAINVIEW = "UI/BASE_UI/MainView";
        public const string MAINVIEWTIPNONET = "UI/TIP_UI/MainViewTipNoNet";
        /// <summary>
        /// Bound to GameView through its BindPrefab attribute.
        /// </summary>
        public const string GAMEVIEW = "UI/BASE_UI/GameView";
        public const string TIPVIEW = "UI/TIP_UI/TipView";
        public const string REWARDVIEW = "UI/TOP_UI/RewardView";//红包
        public const string CHIPVIEW = "UI/MIDDLE_UI/ChipView";
        public const string AUTOOPENVIEW = "UI/TOP_UI_UP/AutoOpenView";//自动开箱
        public const string ABNORMALVIEW = "UI/TIP_UP_UI/AbnormalView";//挂机异常
        public const string VERUPDATEVIEW = "UI/TOP_UI_UP/VerUpdateView";//更新提示
        public const string SIGNINVIEW = "UI/MIDDLE_UI/SignInView";
        public const string TURNTABLEVIEW = "UI/MIDDLE_UI/TurnTableView";
        public const string USERINFOVIEW = "UI/MIDDLE_UI/UserInfoView";
        /// <summary>
        /// Opened by the red packet button in GameView.
        /// </summary>
        public const string TIXIANVIEW = "UI/MIDDLE_UI/TiXianView";
        public const string SHAREVIEW = "UI/MIDDLE_UI/ShareView";
        public const string FULLSERVICERECORDINGVIEW = "UI/MIDDLE_UI/FullServiceRecordingView";//全服记录页面
        /// <summary>
        /// Opened by GameView's task button.
        /// </summary>
        public const string DAILYTASKVIEW = "UI/MIDDLE_UI/DailyTaskView";//每日任务页面
        public const string PERSONALRECORDINGVIEW = "UI/TOP_UI/PersonalRecordingView";//个人记录页面
        public const string ADTIPVIEW = "UI/TOP_UI/ADTipView";
        public const string DAILYRECORDVIEW = "UI/MIDDLE_UI/DailyRecordView";//每日记录页面
        public const string FOODSTALLVIEW = "UI/MIDDLE_UI/FoodStallView";//食材摊页面
        public const string RULERVIEW = "UI/TOP_UI_UP/RulerView";//侧边规则
        public const string GRETIPVIEW = "UI/TIP_UI/GreTipView";//超红
        public const string AD_TIPVIEW = "UI/TOP_UI_UP/AD_TipView";
        public const string FEEDINGVIEW = "UI/TOP_UI/FeedingView";//喂猪
        public const string COMMONADVIEW = "UI/TOP_UI/CommonADView";//通用广告
        public const string TJHCVIEW = "UI/MIDDLE_UI/TJHCView";//投金蝗虫界面
        public const string EXTRATURNTABLEVIEW = "UI/TOP_UI/ExtraTurnTableView";//挖宝转盘界面
        public const string PIGGYBANKVIEW = "UI/MIDDLE_UI/PiggyBankView";//存储罐界面
        public const string PRIVACYAGREEMENTVIEW = "UI/TIP_UP_UI/PrivacyAgreementView";//用户协议界面
        public const string APVIEW = "UI/TOP_UI_UP/APView";//ap界面
        public const string CHIPREWARDVIEW = "UI/TOP_UI/ChipRewardView";//碎片奖励界面
        public const string GAMELOADING = "UI/MIDDLE_UI/GameLoading";//游戏验证登录页面
        public const string GAMELOADINGVIEW = "UI/MIDDLE_UI/GameLoadingView";//游戏界面加载页面
        /// <summary>
        /// Both this and TURNTABLEREWARDVIEW carry the same description, yet they point to
        /// different prefabs.
        /// </summary>
        public const string TURNREWARDVIEW = "UI/TOP_UI/TurnRewardView";//转盘结果页面
        public const string TURNTABLEREWARDVIEW = "UI/TOP_UI/TurnTableRewardView";//转盘结果页面
        public const string PROMPTREFRESHVIEW = "UI/TIP_UI/PromptRefreshView";
        public const string S2CMSGVIEW = "UI/TOP_UI_UP/S2CMSGView";//公告页面
        public const string S2CMSGTONGYONGVIEW = "UI/TOP_UI_UP/S2CMSGTongYongView";//通用公告页面
        public const string TIPSCLICKADVIEW = "UI/TIP_UP_UI/TipsClickAdView";
        public const string GUIDE = "UI/TOP_UI_UP/Guide";
        public const string GUIDETJHCREWARDVIEW = "UI/MIDDLE_UI/GuideTJHCRewardView";//雷霆一击激活框页面
        public const string GUIDEENDVIEW = "UI/TOP_UI/GuideEndView";
        /// <summary>
        /// Opened by GameView's invite button when cShareOpen is not 0.
        /// </summary>
        public const string INVITEREWARDVIEW = "UI/MIDDLE_UI/InviteRewardView";//邀请有礼页面
        public const string STALLADVIEW = "UI/TOP_UI/StallADView";//摊贩通用广告
        /// <summary>
        /// MainView opens this when the Adult field is 0, and SMRZVIEW below when it is -1.
        /// </summary>
        public const string SMRZQUITVIEW = "UI/TOP_UI_UP/SMRZQUITView";//退出页面界面
        public const string SMRZVIEW = "UI/TOP_UI_UP/SMRZView";
    }
}
