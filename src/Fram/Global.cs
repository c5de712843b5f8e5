/*
 * One shared holder for launch settings, server configuration and runtime flags. Its constructor
 * loads the local save into userData.cUserData when one exists, and the properties derive state
 * from other singletons on each read: new-user status from the stored user ID, scene readiness
 * from GameController, and the cameras. ServerUrl and DevolopType decide the base address SAccount
 * builds its endpoints from.
 */
using AnyThinkAds.Api;
using Spine.Unity;
using UnityEngine;
using ZALTANO;

namespace Fram
{
    /// <summary>
    /// 全局配置和运行状态
    /// </summary>
    public class Global : NormalSingleton<Global>
    {
        /// <summary>
        /// 本次请求的DES密钥
        /// </summary>
        public static string HttpDESKEY;

        /// <summary>
        /// Created by the field initializer, so it exists before the constructor body writes
        /// cUserData.
        /// </summary>
        public UserData userData = new UserData();

        /// <summary>
        /// 有本地存档就先读入，打开游戏界面时（引导判断、招揽次数）已要用到
        /// </summary>
        public Global()
        {
            if (DataSaveUtil.HaveData())
            {
                userData.cUserData = NormalSingleton<DataManager>.Inst.Data.ReadData<CUserData>(Paths.DataPath);
            }
        }

        /// <summary>
        /// 服务器配置，拿到之前用默认值
        /// </summary>
        public GameConfigSheet gameConfig = new GameConfigSheet();

        public DevelopType DevolopType;

        public bool ShowFPS;
        public bool NotGuide;
        public bool RequestWeb;
        public bool LoadEncryptionData;
        public int Retry;
        public int RetryInterval;

        /// <summary>
        /// 服务器地址，设置后代替SAccount里的地址
        /// </summary>
        public string ServerUrl;

        /// <summary>
        /// 微信接口地址，设置后代替api.weixin.qq.com
        /// </summary>
        public string WxApiUrl;

        /// <summary>
        /// 二维码接口地址，设置后代替cli.im
        /// </summary>
        public string QrCodeUrl;

        public bool musicOn;
        public bool soundOn;

        public string version_Game;
        public string channel;
        public string channelFatherid;
        public string getPermission;

        public int rewardRedCount;
        public bool isHaveBanner;

        /// <summary>
        /// 奖励弹窗关闭，等待中的额外奖励可以继续
        /// </summary>
        public bool sss;

        /// <summary>
        /// 分享图片已生成
        /// </summary>
        public bool isReady;

        public SkeletonDataAsset[] skeletonDatas;

        /// <summary>
        /// 没有本地账号（新用户）
        /// </summary>
        public bool IsNotHaveClientData
        {
            // A null or empty stored user ID counts as a new user.
            get { return string.IsNullOrEmpty(ClientUserAndToken.UserID); }
        }

        /// <summary>
        /// 游戏场景的摊位和顾客已初始化
        /// </summary>
        public bool IsInitAnimals
        {
            // True only once GameController exists and its stall array is set.
            get { return GameController.Inst != null && GameController.Inst.gameStalls != null; }
        }

        public Camera Camera
        {
            get { return Camera.main; }
        }

        public Camera UICamera
        {
            // The canvas's world camera, or the main camera when that is null.
            get { return UIManager.Inst.Canvas.worldCamera ?? Camera.main; }
        }

        /// <summary>
        /// 登录后把渠道告诉TopOn
        /// </summary>
        public void SetChannelTopOn()
        {
            // The server's channel wins when it is non-empty; the local channel is the fallback.
            ATSDKAPI.setChannel(string.IsNullOrEmpty(userData.sUserData.Channel) ? channel : userData.sUserData.Channel);
        }

        /// <summary>
        /// 阿里云风控设备token
        /// </summary>
        public string GetAliSessionR()
        {
            // The token is whatever the static Java method getSession returns through the bridge.
            return Unity2AsBridge.GetUnityActInstanceWx().CallStatic<string>("getSession");
        }
    }
}
