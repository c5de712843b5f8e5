/*
 * Opens popup views through UIManager.ShowViewWithListener, which shows the prefab at a fixed
 * Resources path, creating it on first use, and then dispatches one EventMsgID with the given
 * arguments to the listeners that view registered. ShowReward unpacks several payload types into
 * one flat, positional argument list for the reward view. The Check*Status methods turn a server
 * status code into a popup and return a bool that tells the caller whether play must stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZALTANO.Message;
using ZALTANO.Message.Payload.Common;

namespace ZALTANO
{
    /// <summary>
    /// 打开各种弹窗
    /// </summary>
    public class GameViewTool : NormalSingleton<GameViewTool>
    {
        /// <summary>
        /// 看广告的弹窗，升级和解锁摊位用StallADView
        /// </summary>
        public void ShowActionADView(sEventType e, VideoRewardCallBackType t = VideoRewardCallBackType.Common, Action callback = null, Action close = null, CommonAdType ad = CommonAdType.NULL)
        {
            // Only the two stall ad types open StallADView; every other CommonAdType, including
            // the default NULL, opens CommonADView.
            string path = ad == CommonAdType.STALLUP || ad == CommonAdType.STALLUNLOCK ? "UI/TOP_UI/StallADView" : "UI/TOP_UI/CommonADView";
            // The listening view reads the arguments by position, so the order e, t, then the ad
            // type as an int must match what it expects.
            UIManager.Inst.ShowViewWithListener(path, EventMsgID.EVENT_GAME_RECORDENENT, callback, close, e, t, (int)ad);
        }

        /// <summary>
        /// 奖励弹窗：[回调数据, 起点, 红包, 经验, 钻石, 存钱罐, 天降横财, 碎片, 碎片升级]
        /// </summary>
        public void ShowReward<T>(T data, RewardType type)
        {
            // Fields the chosen case does not fill keep these zero or null defaults; a RewardType
            // not handled by the switch sends only zeros.
            RewardVideoCheckBack reward = null;
            Vector3 startPos = Vector3.zero;
            int red = 0, exp = 0, dia = 0, potRed = 0;
            float tjhc = 0;
            switch (type)
            {
                case RewardType.Red:
                    // The as cast yields null when data is not a NormalGetRed, and the next line
                    // then throws, so the type argument must match the payload.
                    NormalGetRed normalGetRed = data as NormalGetRed;
                    startPos = normalGetRed.redStartPos;
                    // A missing "Red" key leaves red at 0, because TryGetValue writes the default
                    // value when it fails.
                    normalGetRed.data.TryGetValue("Red", out red);
                    break;
                case RewardType.Diamond:
                    AddRewardGetDiamond addReward = data as AddRewardGetDiamond;
                    startPos = addReward.startPos;
                    exp = addReward.addExp;
                    dia = addReward.addDiamond;
                    break;
                case RewardType.VideoRewardData:
                    reward = data as RewardVideoCheckBack;
                    red = reward.Red;
                    exp = reward.Exp;
                    dia = reward.Diamond;
                    potRed = reward.PotRed;
                    tjhc = reward.TJHC;
                    break;
                case RewardType.FreeR_D:
                    // Convert.ToInt32 accepts a boxed number or a numeric string, so for example
                    // "30" gives 30.
                    red = Convert.ToInt32(data);
                    break;
            }
            // Piece data is only taken from a VideoRewardData payload; for every other type both
            // piece arguments are null.
            UIManager.Inst.ShowViewWithListener("UI/TOP_UI/RewardView", EventMsgID.EVENT_GAME_GET_REWARD, reward, startPos, red, exp, dia, potRed, tjhc,
                reward == null ? null : reward.PieceData, reward == null ? null : reward.UpdatePiece);
        }

        public void ShowChipReward<T>(T data)
        {
            UIManager.Inst.ShowViewWithListener("UI/TOP_UI/ChipRewardView", EventMsgID.EVENT_GAME_CHIPTURNTABLE, data);
        }

        public void ShowChipPRefreshView(ExtraRewardmgr.PRefreshData data)
        {
            UIManager.Inst.ShowViewWithListener("UI/TIP_UI/PromptRefreshView", EventMsgID.EVENT_GAME_GET_PROMPTHIPREWARD, data);
        }

        public void ShowChipTurnTableView(RewardVideoCheckBack data)
        {
            UIManager.Inst.ShowViewWithListener("UI/TOP_UI/TurnTableRewardView", EventMsgID.EVENT_GAME_OPENCHIPTURN, data);
        }

        public void ShowPA_View(string msg, Action action)
        {
            UIManager.Inst.ShowViewWithListener("UI/TIP_UP_UI/PrivacyAgreementView", EventMsgID.EVENT_PA_USER, msg, action);
        }

        public void ShowAutoView(Action action)
        {
            UIManager.Inst.ShowViewWithListener("UI/TOP_UI_UP/AutoOpenView", EventMsgID.EVENT_GAME_AutoOpenView, action);
        }

        /// <summary>
        /// 账号状态：0正常，1-4挂机异常(HiddenErrorType+1)，其他为服务器提示。返回true时不能继续游戏
        /// </summary>
        public bool CheckUserStatus(int status, Dictionary<string, string> popUp)
        {
            // Status 0 means a normal account: no popup is shown and the caller may continue.
            if (status == 0)
            {
                return false;
            }
            // HiddenErrorType has four members, so statuses 1 to 4 land here and are passed as the
            // enum index; for example status 3 becomes index 2, LeftOutGame.
            if (status <= Enum.GetValues(typeof(HiddenErrorType)).Length)
            {
                UIManager.Inst.ShowViewWithListener("UI/TIP_UP_UI/AbnormalView", EventMsgID.EVENT_ILLEGALUSER, status - 1, popUp);
                return true;
            }
            // popUp must contain an "isExit" key or the indexer throws KeyNotFoundException; only
            // the value "1" tells the caller to stop.
            UIManager.Inst.ShowViewWithListener("UI/TIP_UP_UI/TipsClickAdView", EventMsgID.EVENT_Tips, popUp);
            return popUp["isExit"] == "1";
        }

        /// <summary>
        /// 不允许登录的公告，30秒后自动退出
        /// </summary>
        public bool CheckLoginOutStatus(int status, Dictionary<string, string> content)
        {
            // Any nonzero status shows the notice and always returns true.
            if (status == 0)
            {
                return false;
            }
            UIManager.Inst.ShowViewWithListener("UI/TOP_UI_UP/S2CMSGView", EventMsgID.EVENT_LoginOut, status, content);
            return true;
        }

        /// <summary>
        /// 通用公告
        /// </summary>
        public bool CheckCommonStatus(int status, Dictionary<string, string> content)
        {
            // Same contract as CheckLoginOutStatus: a nonzero status shows the general notice and
            // always returns true.
            if (status == 0)
            {
                return false;
            }
            UIManager.Inst.ShowViewWithListener("UI/TOP_UI_UP/S2CMSGTongYongView", EventMsgID.EVENT_TongYong, status, content);
            return true;
        }
    }
}
