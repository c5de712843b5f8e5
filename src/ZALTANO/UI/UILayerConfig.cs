/*
 * Maps UI resource paths to the UILayer each view is placed on, in one static dictionary that
 * callers look up by path. In every entry the folder segment after "UI/" names the same layer as
 * the value; for example, "UI/TOP_UI_UP/Guide" maps to UILayer.TOP_UI_UP, so adding a view means
 * keeping that pairing. Lookups use the default case-sensitive ordinal string comparer, so a path
 * must match a key exactly, including case and slashes.
 */
using System.Collections.Generic;

namespace ZALTANO.UI
{
    /// <summary>
    /// Layers is static, so it is read through the type with no instance. Readonly fixes only the
    /// reference, so entries can still be added or replaced at runtime. The collection initializer
    /// calls Add once per entry, so a repeated key would throw when the type is first initialized
    /// and leave the class unusable; each path must appear only once.
    /// </summary>
    public class UILayerConfig : NormalSingleton<UILayerConfig>
    {
        //配置层级
        public static readonly Dictionary<string, UILayer> Layers = new Dictionary<string, UILayer>()
        {
            { "UI/BASE_UI/MainView", UILayer.BASE_UI },
            { "UI/BASE_UI/GameView", UILayer.BASE_UI },

            { "UI/MIDDLE_UI/SignInView", UILayer.MIDDLE_UI },
            { "UI/MIDDLE_UI/TurnTableView", UILayer.MIDDLE_UI },
            { "UI/TOP_UI/RewardView", UILayer.TOP_UI },
            { "UI/MIDDLE_UI/UserInfoView", UILayer.MIDDLE_UI },
            { "UI/MIDDLE_UI/TiXianView", UILayer.MIDDLE_UI },
            { "UI/MIDDLE_UI/ShareView", UILayer.MIDDLE_UI },
            { "UI/MIDDLE_UI/FullServiceRecordingView", UILayer.MIDDLE_UI },
            { "UI/MIDDLE_UI/DailyTaskView", UILayer.MIDDLE_UI },
            { "UI/TOP_UI/PersonalRecordingView", UILayer.TOP_UI },
            { "UI/TOP_UI/ADTipView", UILayer.TOP_UI },
            { "UI/MIDDLE_UI/DailyRecordView", UILayer.MIDDLE_UI },
            { "UI/MIDDLE_UI/FoodStallView", UILayer.MIDDLE_UI },
            { "UI/TOP_UI_UP/RulerView", UILayer.TOP_UI_UP },
            { "UI/TIP_UI/GreTipView", UILayer.TIP_UI },
            { "UI/TOP_UI_UP/AD_TipView", UILayer.TOP_UI_UP },
            { "UI/TOP_UI/FeedingView", UILayer.TOP_UI },
            { "UI/TOP_UI/CommonADView", UILayer.TOP_UI },
            { "UI/MIDDLE_UI/TJHCView", UILayer.MIDDLE_UI },
            { "UI/MIDDLE_UI/ChipView", UILayer.MIDDLE_UI },
            { "UI/TOP_UI/ExtraTurnTableView", UILayer.TOP_UI },
            { "UI/MIDDLE_UI/PiggyBankView", UILayer.MIDDLE_UI },
            
            { "UI/TIP_UP_UI/PrivacyAgreementView", UILayer.TIP_UP_UI },
            { "UI/TOP_UI_UP/APView", UILayer.TOP_UI_UP },
            { "UI/TOP_UI_UP/AutoOpenView", UILayer.TOP_UI_UP },
            { "UI/TOP_UI/ChipRewardView", UILayer.TOP_UI },
            { "UI/MIDDLE_UI/GameLoading", UILayer.MIDDLE_UI },
            { "UI/MIDDLE_UI/GameLoadingView", UILayer.MIDDLE_UI },
            { "UI/TOP_UI/TurnRewardView", UILayer.TOP_UI },
            
            { "UI/TOP_UI/TurnTableRewardView", UILayer.TOP_UI },
            { "UI/TIP_UI/PromptRefreshView", UILayer.TIP_UI },
            { "UI/TIP_UP_UI/AbnormalView", UILayer.TIP_UP_UI },
            { "UI/TOP_UI_UP/S2CMSGView", UILayer.TOP_UI_UP },
            { "UI/TIP_UP_UI/TipsClickAdView", UILayer.TIP_UP_UI },
            { "UI/TOP_UI_UP/S2CMSGTongYongView", UILayer.TOP_UI_UP },
            { "UI/TOP_UI_UP/Guide", UILayer.TOP_UI_UP },
            { "UI/MIDDLE_UI/GuideTJHCRewardView", UILayer.MIDDLE_UI },
            { "UI/TOP_UI/GuideEndView", UILayer.TOP_UI },
            { "UI/TOP_UI/StallADView", UILayer.TOP_UI },
            { "UI/TOP_UI_UP/SMRZQUITView", UILayer.TOP_UI_UP },
            { "UI/TOP_UI_UP/SMRZView", UILayer.TOP_UI_UP },
        };
    }
}
