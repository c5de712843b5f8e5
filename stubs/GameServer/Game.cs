// Stand-in for the game's server: the encrypted game endpoints. Each answer is computed from the
// request, Settings and the users kept in memory; Answer runs under the server's one lock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        string Answer(string path, JObject req, string hex, string wtoken)
        {
            switch (path)
            {
                case "config/getgameconfig": return GameConfigReply();
                case "config/getwithdrawconfig": return Protocol.First(new { commonconfig = Tiers() });
                case "data/register": return Register(req);
            }
            User u = Verify(req);
            if (u == null) return Protocol.Refuse("unknown user or wrong token");
            NewDay(u);
            switch (path)
            {
                case "data/getuserdata": return Login(u, u.LastLoginTime);
                case "data/getuserdatawithdraw": return WithdrawInfo(u);
                case "data/checkadult": return CheckAdult(u, req);
                case "data/getgamedata":
                    // Nothing saved: an empty body, which the client takes as "start a new game".
                    return string.IsNullOrEmpty(u.GameData) ? "" : Protocol.Whole(u.GameData);
                case "data/save":
                    {
                        string data = Str(req, "data");
                        if (string.IsNullOrEmpty(data)) return Protocol.Refuse("no data");
                        u.GameData = data;
                        return Protocol.Ok();
                    }
                case "data/getselftxdata":
                    return Protocol.Whole(u.Withdrawals.OrderByDescending(w => w.optime).Select(w => new Dictionary<string, string>
                    {
                        ["id"] = w.id.ToString(),
                        ["amount"] = w.amount.ToString(),
                        ["optime"] = TimeText(w.optime),
                        ["status"] = w.status.ToString(),
                    }).ToArray());
                case "data/gettxdata":
                    return Protocol.Whole(users.Values.SelectMany(x => x.Withdrawals.Select(w => (x, w)))
                        .OrderByDescending(p => p.w.optime).Take(100).Select(p => new Dictionary<string, string>
                        {
                            ["ID"] = p.x.UserID,
                            ["nickname"] = p.x.nickname ?? "",
                            ["url"] = p.x.headurl ?? "",
                            ["amount"] = p.w.amount.ToString(),
                            ["Time"] = TimeText(p.w.optime),
                        }).ToArray());
                case "data/refreshonlinetime":
                    u.LastOnlineTime = Protocol.Now();
                    return Protocol.First(new
                    {
                        u.status, u.popUpContent, u.allowLoginStatus, u.allowLoginContent, u.popCommonStatus, u.popCommonContent,
                    });
                case "data/getjbpdata":
                    {
                        RefreshChips(u, true);
                        Dictionary<string, string>[] rows = ChipRows(u);
                        foreach (Chip c in u.Chips) c.shownRunOut = rows.Any(r => r["id"] == c.id.ToString() && r["restTime"] == "0");
                        return Protocol.First(new { PieceData = rows, UpdatePiece = UpdateRows(u) });
                    }
                case "game/normalgetred": return NormalGetRed(u, req);
                case "game/normalgetres": return NormalGetRes(u, req);
                case "game/withdrawal": return Withdraw(u, req);
                case "game/share": return Protocol.First(new { Url = Url + "invite/" + u.UserID });
                case "game/rewardvideofirst":
                    {
                        string skey = Protocol.RandomHex(16);
                        u.Skeys.Add(skey);
                        if (u.Skeys.Count > 20) u.Skeys.RemoveAt(0);
                        return Protocol.First(new { skey });
                    }
                case "game/rewardvideocheck": return RewardVideoCheck(u, req, hex, wtoken);
                case "game/gameguide":
                    {
                        int red = 0, pot = 0;
                        if (!u.GuideRewarded && Settings.GuideReward != null)
                        {
                            red = Settings.GuideReward.Red;
                            pot = Settings.GuideReward.TxPotRed;
                            u.Red += red;
                            u.TxPotRed += pot;
                            u.GuideRewarded = true;
                        }
                        return Protocol.First(new { Red = red, TxPotRed = pot });
                    }
                case "game/movetxpotred":
                    {
                        if (u.TxPotRed <= 0) return Protocol.Refuse("存钱罐里没有可提取的红包");
                        int moved = u.TxPotRed;
                        u.Red += moved;
                        u.TxPotRed = 0;
                        return Protocol.First(new { Red = moved, TxPotRed = 0 });
                    }
                case "event/record":
                    {
                        string type = Str(req, "Type") ?? "";
                        u.Events[type] = (u.Events.TryGetValue(type, out int n) ? n : 0) + 1;
                        return Protocol.First(new { u.InterStatus, u.BannerStatus, u.status, u.popUpContent });
                    }
            }
            return Protocol.Refuse("unknown endpoint");
        }

        string GameConfigReply()
        {
            JObject c = JObject.FromObject(Settings.GameConfig);
            c["apk_url"] = Settings.GameConfig.success == 1 ? Url + "download/game.apk" : "";
            return Protocol.First(c);
        }

        string Register(JObject req)
        {
            JObject vi = req["verifyinfo"] as JObject;
            string openid = Str(vi, "openid");
            if (string.IsNullOrEmpty(openid)) return Protocol.Refuse("no openid");
            long now = Protocol.Now();
            User u = users.Values.FirstOrDefault(x => x.openid == openid);
            long lastLogin = now;
            if (u == null)
            {
                u = JsonConvert.DeserializeObject<User>(JsonConvert.SerializeObject(Settings.NewUser));
                u.UserID = (nextUserId++).ToString();
                u.openid = openid;
                u.RegisterTime = now;
                u.Day = DateTime.Today;
                users.Add(u.UserID, u);
            }
            else
            {
                // The same WeChat account on a fresh install: the same user, a new token.
                lastLogin = u.LastLoginTime;
                NewDay(u);
            }
            u.TokenID = Protocol.RandomHex(16);
            u.unionid = Str(vi, "unionid");
            u.nickname = Str(vi, "nickname");
            u.headurl = Str(vi, "headurl");
            u.Channel = Str(vi, "channel");
            foreach (JProperty p in vi.Properties())
            {
                if (p.Name is "openid" or "unionid" or "nickname" or "headurl" or "access_token" or "refresh_token") continue;
                u.Device[p.Name] = p.Value.ToString();
            }
            return Login(u, lastLogin);
        }

        /// <summary>The UserInfoSheet record; lastLogin is the login before this one (unix seconds).</summary>
        string Login(User u, long lastLogin)
        {
            long now = Protocol.Now();
            u.LastLoginTime = now;
            return Protocol.First(new
            {
                u.UserID, u.TokenID,
                u.RewardRedCount, u.CommonRedCount, u.CommonExpCount, u.DailyHTSYCount, u.CommonDiamondCount,
                u.Diamond, u.Exp, u.Red, u.TxRed, u.PotRed, u.TxPotRed,
                u.QueryTimes, u.LuckyWheelCount, u.LandCount, u.NewUserCount,
                ServerTime = now.ToString(),
                LastLoginTime = (lastLogin > 0 ? lastLogin : now).ToString(),
                u.Valid, u.PositionId, u.ShareUserCount, u.status, u.popUpContent, u.TJHC, u.Channel,
                u.RiskLevel, u.quality, u.customfield1, u.customfield2, u.customfield3,
                u.InterStatus, u.BannerStatus, u.checkJbpTjhcShowUser, u.checkPotShowUser, u.Adult,
            });
        }

        User Verify(JObject req)
        {
            JObject vi = req["verifyinfo"] as JObject;
            string id = Str(vi, "UserID");
            string token = Str(vi, "TokenID");
            if (id == null || token == null || !users.TryGetValue(id, out User u)) return null;
            return u.TokenID == token ? u : null;
        }

        /// <summary>On the first request of a new local day: restore the daily counts, and today's pot becomes yesterday's.</summary>
        void NewDay(User u)
        {
            DateTime today = DateTime.Today;
            if (u.Day == today) return;
            User d = Settings.NewUser;
            u.RewardRedCount = d.RewardRedCount;
            u.CommonRedCount = d.CommonRedCount;
            u.CommonExpCount = d.CommonExpCount;
            u.CommonDiamondCount = d.CommonDiamondCount;
            u.DailyHTSYCount = d.DailyHTSYCount;
            u.QueryTimes = d.QueryTimes;
            u.LuckyWheelCount = d.LuckyWheelCount;
            u.LandCount = d.LandCount;
            u.VideoCount = 0;
            u.TxPotRed += u.PotRed;
            u.PotRed = 0;
            u.Day = today;
        }

        string CheckAdult(User u, JObject req)
        {
            u.Adult = AdultFromId(Str(req, "realName"), Str(req, "IDcode"), DateTime.Today);
            return Protocol.First(new { u.Adult });
        }

        /// <summary>1 adult, 0 minor, -1 no match: an 18-character mainland ID with a valid check digit and birth date.</summary>
        static int AdultFromId(string name, string id, DateTime today)
        {
            if (string.IsNullOrWhiteSpace(name) || id == null || id.Length != 18) return -1;
            int[] weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
            int sum = 0;
            for (int i = 0; i < 17; i++)
            {
                if (id[i] < '0' || id[i] > '9') return -1;
                sum += (id[i] - '0') * weights[i];
            }
            if (char.ToUpperInvariant(id[17]) != "10X98765432"[sum % 11]) return -1;
            if (!DateTime.TryParseExact(id.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime birth)
                || birth > today || birth.Year < 1900)
                return -1;
            int age = today.Year - birth.Year;
            if (birth > today.AddYears(-age)) age--;
            return age >= 18 ? 1 : 0;
        }

        /// <summary>
        /// A checkout request carries only its Type: one customer leaves, and the client's Character.CharacterOut adds
        /// 10 exp for that itself (the reply leaves it out), so the user is credited the same.
        /// </summary>
        const int CheckoutExp = 10;

        string NormalGetRed(User u, JObject req)
        {
            string type = Str(req, "Type");
            if (type == null || Settings.NormalGetRed == null || !Settings.NormalGetRed.TryGetValue(type, out int red))
                return Protocol.Refuse("no red packet for Type " + type);
            if (u.CommonRedCount <= 0) return Protocol.Refuse("今日红包次数已用完");
            u.CommonRedCount--;
            u.Red += red;
            if (type == "CommonGetCows") u.Exp += CheckoutExp;
            return Protocol.Whole(new Dictionary<string, int> { ["Red"] = red });
        }

        /// <summary>ResType 0 exp, 1 diamond. A spend (Num &lt; 0) fails when it would go below zero; a grant uses up a daily count.</summary>
        string NormalGetRes(User u, JObject req)
        {
            if (!int.TryParse(Str(req, "ResType"), out int resType) || resType < 0 || resType > 1
                || !int.TryParse(Str(req, "Num"), out int num))
                return Protocol.Refuse("bad ResType or Num");
            bool ok;
            if (num < 0)
                ok = (resType == 0 ? u.Exp : u.Diamond) + num >= 0;
            else if (num == 0)
                ok = true;
            else if (resType == 0)
            {
                ok = u.CommonExpCount > 0;
                if (ok) u.CommonExpCount--;
            }
            else
            {
                ok = u.CommonDiamondCount > 0;
                if (ok) u.CommonDiamondCount--;
            }
            if (ok)
            {
                if (resType == 0) u.Exp += num;
                else u.Diamond += num;
            }
            return Protocol.First(new { Success = ok ? 1 : 0 });
        }

        WithdrawTier[] Tiers()
        {
            return Settings.WithdrawTiers ?? new WithdrawTier[0];
        }

        int TodayCount(User u, int tierId)
        {
            DateTime today = DateTime.Today;
            return u.Withdrawals.Count(w => w.id == tierId && DateTimeOffset.FromUnixTimeSeconds(w.optime).LocalDateTime.Date == today);
        }

        string WithdrawInfo(User u)
        {
            return Protocol.First(new
            {
                Red = u.Red.ToString(),
                status = u.status.ToString(),
                u.popUpContent,
                TXData = Tiers().Select(t => new { t.id, Times = TodayCount(u, t.id) }).ToArray(),
                checkingid = u.Withdrawals.Where(w => w.status == 41).Select(w => w.id.ToString()).Distinct().ToArray(),
            });
        }

        string Withdraw(User u, JObject req)
        {
            if (!int.TryParse(Str(req, "WithDrawalID"), out int id)) return Protocol.Refuse("bad WithDrawalID");
            WithdrawTier t = Tiers().FirstOrDefault(x => x.id == id);
            bool ok = false;
            string msg;
            if (t == null)
                msg = "没有这个提现档位";
            else if (u.Red < t.amount * 100)
                msg = "红包数量不足以提现";
            else if (TodayCount(u, id) >= t.txCount)
                msg = string.Format(CultureInfo.InvariantCulture, "当日{0:0.00}元的提现次数已用完", t.amount / 100.0);
            else
            {
                ok = true;
                u.Red -= t.amount * 100;
                u.TxRed += t.amount * 100;
                u.Withdrawals.Add(new Withdrawal { id = id, amount = t.amount, optime = Protocol.Now() });
                u.NewUserCount = Math.Max(u.NewUserCount, 3);
                msg = "提现申请已提交，请等待审核";
            }
            return Protocol.Whole(new Dictionary<string, object> { ["msg"] = msg, ["success"] = ok });
        }

        string RewardVideoCheck(User u, JObject req, string hex, string wtoken)
        {
            if (Settings.GameConfig.aliyun_protected_open == 1 && wtoken != Protocol.Md5Hex("body=" + hex))
                return Protocol.Refuse("风控校验失败");
            string type = Str(req, "Type");
            if (type == null || Settings.VideoRewards == null || !Settings.VideoRewards.TryGetValue(type, out Reward[] rewards)
                || rewards == null || rewards.Length == 0)
                return Protocol.Refuse("no reward for Type " + type);
            string skey = Str(req, "skey");
            if (skey == null || !u.Skeys.Contains(skey)) return Protocol.Refuse("skey not issued or already used");
            if (u.RewardRedCount <= 0) return Protocol.Refuse("今日激励视频观看次数已达上限");
            if (type == "LuckyWheel" && u.LuckyWheelCount <= 0) return Protocol.Refuse("今日转盘次数已用完");
            if (type == "GetCrab" && u.DailyHTSYCount <= 0) return Protocol.Refuse("今日投喂次数已用完");

            u.Skeys.Remove(skey);
            u.RewardRedCount--;
            u.VideoCount++;
            if (type == "LuckyWheel") u.LuckyWheelCount--;
            if (type == "GetCrab") u.DailyHTSYCount--;
            // The tutorial's two videos mark where it resumes.
            if (type == "FirstRewardVideo") u.NewUserCount = Math.Max(u.NewUserCount, 2);
            if (type == "PieceFirstVideo") u.NewUserCount = Math.Max(u.NewUserCount, 4);

            Reward r = rewards[Random.Shared.Next(rewards.Length)];
            u.Red += r.Red;
            u.Diamond += r.Diamond;
            u.Exp += r.Exp + (type == "RewardGetCows" ? CheckoutExp : 0);
            u.PotRed += r.PotRed;
            float tjhc = Math.Min(u.TJHC + r.TJHC, 19999f) - u.TJHC;
            u.TJHC += tjhc;

            RefreshChips(u);
            List<Dictionary<string, string>> pieces = new List<Dictionary<string, string>>();
            if (r.Pieces != null)
            {
                foreach (KeyValuePair<string, int> kv in r.Pieces)
                {
                    JbpRow row = (Settings.JbpRows ?? new JbpRow[0]).FirstOrDefault(x => x.category == kv.Key);
                    if (row == null) continue;
                    Chip c = u.Chips.First(x => x.id == row.id);
                    int add = Math.Min(kv.Value, row.piecesMax - c.pieces);
                    if (add <= 0) continue;
                    c.pieces += add;
                    pieces.Add(ChipRow(row, c, add));
                }
            }
            return Protocol.First(new
            {
                r.Red, r.PotRed, r.Exp, r.Diamond,
                TJHC = tjhc,
                PieceData = pieces.ToArray(),
                UpdatePiece = UpdateRows(u),
                u.RewardRedCount,
                popUpContent = u.RewardPopUpContent ?? Settings.RewardPopUpContent,
            });
        }

        /// <summary>
        /// Gives the user one chip per settings row and renews a row whose time has run out; a listing renews it only
        /// after it has been listed once at restTime 0 (the client asks again when a row reaches 0).
        /// </summary>
        void RefreshChips(User u, bool listing = false)
        {
            long now = Protocol.Now();
            foreach (JbpRow row in Settings.JbpRows ?? new JbpRow[0])
            {
                Chip c = u.Chips.FirstOrDefault(x => x.id == row.id);
                if (c == null)
                {
                    u.Chips.Add(new Chip { id = row.id, issued = now });
                }
                else if (now - c.issued >= row.timeLimit && (!listing || c.shownRunOut))
                {
                    // Old pieces turn into the row's starting pieces, as the client's notice says.
                    c.pieces = c.pieces > 0 ? Math.Min(row.refreshPieces, row.piecesMax) : 0;
                    c.issued = now;
                    c.updated = true;
                }
            }
        }

        Dictionary<string, string>[] ChipRows(User u)
        {
            return (Settings.JbpRows ?? new JbpRow[0]).Select(row =>
            {
                Chip c = u.Chips.First(x => x.id == row.id);
                return ChipRow(row, c, c.pieces);
            }).ToArray();
        }

        Dictionary<string, string> ChipRow(JbpRow row, Chip c, int pieces)
        {
            long rest = Math.Max(0, row.timeLimit - (Protocol.Now() - c.issued));
            string url = row.url ?? "";
            if (url.Length > 0 && !url.Contains("://")) url = Url + url.TrimStart('/');
            return new Dictionary<string, string>
            {
                ["id"] = row.id.ToString(),
                ["restTime"] = rest.ToString(),
                ["timeLimit"] = row.timeLimit.ToString(),
                ["pieces"] = pieces.ToString(),
                ["piecesMax"] = row.piecesMax.ToString(),
                ["category"] = row.category ?? "",
                ["url"] = url,
                ["title"] = row.title ?? "",
                ["amount"] = row.amount.ToString(),
                ["content"] = row.content ?? "",
            };
        }

        /// <summary>One row per category: PieceDataUpdated "1" once after a renewal, else "0".</summary>
        Dictionary<string, string>[] UpdateRows(User u)
        {
            return (Settings.JbpRows ?? new JbpRow[0]).Select(row =>
            {
                Chip c = u.Chips.FirstOrDefault(x => x.id == row.id);
                bool updated = c != null && c.updated;
                if (updated) c.updated = false;
                return new Dictionary<string, string>
                {
                    ["category"] = row.category ?? "",
                    ["PieceDataUpdated"] = updated ? "1" : "0",
                };
            }).ToArray();
        }

        static string TimeText(long unixSeconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(unixSeconds).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>A request value as text (numbers too), or null when absent.</summary>
        static string Str(JObject o, string name)
        {
            return o?[name] is JValue v && v.Value != null ? v.ToString(CultureInfo.InvariantCulture) : null;
        }
    }
}
