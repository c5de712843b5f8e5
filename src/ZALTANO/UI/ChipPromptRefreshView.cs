/*
 * Fills a prompt with the reward tiers whose rewards were updated, and on close can run a
 * follow-up action. The EVENT_GAME_GET_PROMPTHIPREWARD message carries a PRefreshData whose strs
 * list holds tier keys such as "7day". PReCallBack turns each key into a day count and a fragment
 * count, writes the message and stores showTurn. Close is wired to both buttons: it hides the view
 * and runs actionP once if showTurn was set.
 */
using ZALTANO.Message;
using System.Collections.Generic;
using UnityEngine.UI;
using MessageManager = ZALTANO.Message.MessageManager;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UI/PromptRefreshView", 0)]
    public class ChipPromptRefreshView : ViewBase
    {
        Text msg;
        bool showTurn;
        ExtraRewardmgr.PRefreshData pRefreshData;
        Button close;
        Button qd;
        protected override void InitChild()
        {
            close = Util.Get("bg/close").Btn;
            qd = Util.Get("bg/rightBtn").Btn;
            msg = Util.Get("bg/msg").Text;
            ExtendUtil.ButtonAction(close, Close);
            ExtendUtil.ButtonAction(qd, Close);
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_GET_PROMPTHIPREWARD, PReCallBack);
        }

        void PReCallBack(object[] obj)
        {
            // Maps each tier key to its fragment count. Keys must be one of these four, because
            // any other key throws on lookup.
            Dictionary<string, string> chipRefreshChoice = new Dictionary<string, string>()
            {
                {"3day","2"},
                { "7day", "4" },
                { "15day","8" },
                {"30day","20" }
            };
            pRefreshData = (ExtraRewardmgr.PRefreshData)obj[0];
            switch (pRefreshData.strs.Count)
            {
                case 1:
                    {
                        // Removing the last three characters strips the "day" suffix, so "15day"
                        // becomes "15" and the map gives 8 fragments for it.
                        string day1 = pRefreshData.strs[0].Remove(pRefreshData.strs[0].Length - 3);
                        msg.text = string.Format("{0}天的奖励已更新，历史奖励碎片自动兑换为{1}个初始碎片奖励。集齐碎片，获得大奖", day1
                                                               , chipRefreshChoice[pRefreshData.strs[0]]);
                        break;
                    }
                case 2:
                    {
                        string day1 = pRefreshData.strs[0].Remove(pRefreshData.strs[0].Length - 3);
                        string day2 = pRefreshData.strs[1].Remove(pRefreshData.strs[1].Length - 3);
                        msg.text = string.Format("{0}天、{1}天的奖励已更新，历史奖励碎片自动兑换为{2}、{3}个初始碎片奖励。集齐碎片，获得大奖"
                                                 , day1
                                                 , day2
                                                 , chipRefreshChoice[pRefreshData.strs[0]]
                                                 , chipRefreshChoice[pRefreshData.strs[1]]);
                        break;
                    }
                case 3:
                    {
                        string day1 = pRefreshData.strs[0].Remove(pRefreshData.strs[0].Length - 3);
                        string day2 = pRefreshData.strs[1].Remove(pRefreshData.strs[1].Length - 3);
                        string day3 = pRefreshData.strs[2].Remove(pRefreshData.strs[2].Length - 3);
                        msg.text = string.Format("{0}天、{1}天、{2}天的奖励已更新，历史奖励碎片自动兑换为{3}、{4}、{5}个初始碎片奖励。集齐碎片，获得大奖"
                                                 , day1
                                                 , day2
                                                 , day3
                                                 , chipRefreshChoice[pRefreshData.strs[0]]
                                                 , chipRefreshChoice[pRefreshData.strs[1]]
                                                 , chipRefreshChoice[pRefreshData.strs[2]]);
                        break;
                    }
                // With all four tiers the text is fixed, so the order of strs does not matter. A
                // count of zero or above four leaves the previous text in place.
                case 4:
                    msg.text = "3天、7天、15天、30天的奖励已更新，历史奖励碎片分别自动兑换为2、4、8、20个初始碎片奖励。集齐碎片，获得大奖";
                    break;
                default:
                    break;
            }
            showTurn = pRefreshData.showTurn;
        }
        void Close()
        {
            NormalSingleton<UIManager>.Inst.HideView("UI/TIP_UI/PromptRefreshView");
            // Clearing showTurn after actionP runs stops a second close from running it again
            // until the next message sets it.
            if (showTurn) pRefreshData.actionP();
            showTurn = false;
        }
    }
}
