// Stand-in for the game's server: one player's state, kept in memory. Plain public fields, so a
// test can read or set any of them (under no lock of its own: set them between requests).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class User
    {
        /// <summary>Numeric text: the client writes it unquoted into its JSON.</summary>
        public string UserID;
        public string TokenID;

        // From the WeChat sign-in and the device, as sent to data/Register.
        public string openid;
        public string unionid;
        public string nickname;
        public string headurl;
        public string Channel;
        public Dictionary<string, string> Device = new Dictionary<string, string>();

        // Currencies. Red is in 1/10000 yuan.
        public int Red;
        public int Diamond;
        public int Exp;
        public int PotRed;
        public int TxPotRed;
        /// <summary>Red withdrawn so far.</summary>
        public int TxRed;
        public float TJHC;

        // Daily counts, restored from Settings.NewUser when the server's local date changes.
        public int RewardRedCount;
        public int CommonRedCount;
        public int CommonExpCount;
        public int CommonDiamondCount;
        public int DailyHTSYCount;
        public int QueryTimes;
        public int LuckyWheelCount;
        public int LandCount;
        /// <summary>Reward videos granted today.</summary>
        public int VideoCount;
        /// <summary>Local date of the last daily reset.</summary>
        public DateTime Day;

        // Account state the client branches on.
        /// <summary>1 adult, 0 minor (must quit), -1 real-name check needed.</summary>
        public int Adult;
        public int Valid;
        /// <summary>Where the tutorial resumes: 2 after its first reward video, 3 after a cash-out, 4 after its chip video.</summary>
        public int NewUserCount;
        public int ShareUserCount;
        public string PositionId;
        public int RiskLevel;
        public int quality;
        public string customfield1;
        public string customfield2;
        public string customfield3;
        public int InterStatus;
        public int BannerStatus;
        public int checkJbpTjhcShowUser;
        public int checkPotShowUser;

        // Notices: status/popUpContent go with logins, records and online refreshes.
        /// <summary>0 normal; 1-4 an abnormal state (GM warning, rank reset, left the game, WeChat app switch) with
        /// popUpContent "content"; any other: a tip with popUpContent "title", "content", "button" and "isExit" ("1" quits).</summary>
        public int status;
        public Dictionary<string, string> popUpContent;
        /// <summary>Not 0: a user with Valid 0 may not play; allowLoginContent "title" and "content".</summary>
        public int allowLoginStatus;
        public Dictionary<string, string> allowLoginContent;
        /// <summary>Not 0: a notice; popCommonContent "title", "subtitle", "content" and "button".</summary>
        public int popCommonStatus;
        public Dictionary<string, string> popCommonContent;
        /// <summary>popUpContent for reward checks; null falls back to Settings.RewardPopUpContent.</summary>
        public Dictionary<string, string> RewardPopUpContent;

        /// <summary>The save string of Data/Save, kept as sent; null = nothing saved.</summary>
        public string GameData;
        public bool GuideRewarded;
        /// <summary>Unix seconds.</summary>
        public long RegisterTime;
        public long LastLoginTime;
        public long LastOnlineTime;

        public List<Chip> Chips = new List<Chip>();
        public List<Withdrawal> Withdrawals = new List<Withdrawal>();
        /// <summary>Reward-video keys issued and not yet used, oldest first.</summary>
        public List<string> Skeys = new List<string>();
        /// <summary>Event/Record counts per Type.</summary>
        public Dictionary<string, int> Events = new Dictionary<string, int>();
    }

    /// <summary>A user's treasure-bowl row, matched to Settings.JbpRows by id.</summary>
    public class Chip
    {
        public int id;
        public int pieces;
        /// <summary>Unix seconds when this row was issued; restTime counts down from it.</summary>
        public long issued;
        /// <summary>Renewed since the client last heard (UpdatePiece PieceDataUpdated = 1).</summary>
        public bool updated;
        /// <summary>Listed by data/GetJBPData at restTime 0; the next request renews it.</summary>
        public bool shownRunOut;
    }

    public class Withdrawal
    {
        /// <summary>Tier id.</summary>
        public int id;
        /// <summary>In fen (1/100 yuan), as the tier's amount.</summary>
        public int amount;
        /// <summary>Unix seconds.</summary>
        public long optime;
        /// <summary>41 under review, 23 paid, 42 refused.</summary>
        public int status = 41;
    }
}
