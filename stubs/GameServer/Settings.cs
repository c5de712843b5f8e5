// Stand-in for the game's server: its fixed settings, read from settings.json. Plain public
// fields, so a test can change any of them while the server runs.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GameServer
{
    public class Settings
    {
        /// <summary>The GameConfigSheet values; apk_url is replaced by this server's own download path.</summary>
        public GameConfig GameConfig;
        /// <summary>What a new user starts with; its daily counts are also what each new day restores.</summary>
        public User NewUser;
        public WithdrawTier[] WithdrawTiers;
        /// <summary>Game/RewardVideoCheck: per Type, the possible rewards; one is picked at random.</summary>
        public Dictionary<string, Reward[]> VideoRewards;
        /// <summary>Game/NormalGetRed: the red packet (in Red units, 10000 = 1 yuan) per Type.</summary>
        public Dictionary<string, int> NormalGetRed;
        /// <summary>Game/GameGuide: the tutorial red packet (Red and TxPotRed), once per user.</summary>
        public Reward GuideReward;
        /// <summary>data/GetJBPData: the four treasure-bowl piece rows.</summary>
        public JbpRow[] JbpRows;
        /// <summary>popUpContent sent with every reward check unless the user has one of their own; null = none.</summary>
        public Dictionary<string, string> RewardPopUpContent;

        public static Settings Load(string path)
        {
            return JsonConvert.DeserializeObject<Settings>(File.ReadAllText(path),
                new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }
    }

    /// <summary>The fields of the client's GameConfigSheet, under the same names.</summary>
    public class GameConfig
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
        /// <summary>1 = a forced update: the client shows msg and downloads apk_url.</summary>
        public int success;
        public string msg;
        public string apk_url;
        public int reward_ad_button_cycletime;
        /// <summary>1 = Game/RewardVideoCheck needs the Aliyun wtoken header.</summary>
        public int aliyun_protected_open;
        public int cShareOpen;
        public int cTopBannerRate;
        public int cUnValidTopBannerRate;
        public int cRegisterAliyunRiskOpen;
        public int cPrivacyOpen;
        /// <summary>Eating seconds per stall id (10001..10006).</summary>
        public Dictionary<string, int> cGrowTime;
    }

    /// <summary>One cash-out tier; amount is in fen (1/100 yuan; the client compares Red with amount * 100).</summary>
    public class WithdrawTier
    {
        public int id;
        public int amount;
        public int isTrue;
        public int levelLimit;
        public int needCheck;
        public int sort;
        public int txLimit;
        public int videoCountLimit;
        /// <summary>Withdrawals allowed per day at this tier.</summary>
        public int txCount;
    }

    public class Reward
    {
        public int Red;
        public int Diamond;
        public int Exp;
        public int PotRed;
        public int TxPotRed;
        public float TJHC;
        /// <summary>Treasure-bowl pieces per category ("3day", ...).</summary>
        public Dictionary<string, int> Pieces;
    }

    public class JbpRow
    {
        public int id;
        public string category;
        /// <summary>Seconds a row lasts from when it is issued to a user.</summary>
        public int timeLimit;
        public int piecesMax;
        /// <summary>The prize for a full set, in yuan.</summary>
        public int amount;
        /// <summary>Pieces a renewed row starts with when the old one had any.</summary>
        public int refreshPieces;
        /// <summary>Icon; a relative path is served by this server.</summary>
        public string url;
        public string title;
        public string content;
    }
}
