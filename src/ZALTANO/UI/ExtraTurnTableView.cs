/*
 * Spins a turntable for a reward received in an EVENT_GAME_OPENCHIPTURN message. GetData picks the
 * slot to land on from the reward's TJHC amount or from its first piece's category, then starts
 * the spin after a 0.8 s wait. When the turntable finishes it calls ShowReward, which waits 1 s
 * and hands the same reward to GameViewTool.ShowChipReward. Show sets the turntable's
 * acceleration, minimum time, coefficient and delay each time the view opens.
 */
using Fram;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.Message;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/ExtraTurnTableView", 0)]
    public class ExtraTurnTableView : ViewBase
    {
        private Image table;
        private Transform tran;
        private TurnTable turnTable;
        private int item;
        private Dictionary<string, string>[] _chipItemDatas;
        private float _tjhcNum;
        RewardVideoCheckBack reward;
        protected override void InitChild()
        {
            table = Util.Get("parent/table").Img;
            tran = table.transform;
            turnTable = new TurnTable(tran);

            MessageManager.Inst.AddListener(EventMsgID.EVENT_GAME_OPENCHIPTURN, GetData);
        }

        private void GetData(object[] obj)
        {
            int reRunIndex = -1;
            reward = obj[0] as RewardVideoCheckBack;
            _chipItemDatas = reward.PieceData;
            _tjhcNum = reward.TJHC;
            turnTable.rewardVideoCheckBackData = reward;
            turnTable.CompleteFun = ShowReward;

            // A nonzero TJHC decides the slot on its own, because CheckTJHC never returns -1; for
            // example, TJHC 3 gives slot 0 and the pieces are not consulted. The first piece's
            // category chooses the slot only when TJHC is 0.
            if (_tjhcNum != 0)
            {
                CheckTJHC(out reRunIndex);
            }
            if (reRunIndex == -1)
            {
                CheckChip(out reRunIndex);
            }
            StartRotate(reRunIndex).WrapErrors();
        }

        async Task StartRotate(int index)
        {
            await WaitForSecondsUtil.WaitForTaskDailyTime(0.8f);
            turnTable.StartMove(index, 8, 10);
        }

        public override void Show()
        {
            base.Show();
            turnTable.SetAcceleateTime(0.3f);
            turnTable.SetMinTime(0.1f);
            turnTable.SetRotate_Coefficient(2.0f);
            turnTable.SetRotate_DailyTime(0.8f);
        }

        private void ShowReward(RewardVideoCheckBack obj)
        {
            DailyTimeShowReward(obj).WrapErrors();
        }

        private async Task DailyTimeShowReward(RewardVideoCheckBack data)
        {
            await WaitForSecondsUtil.WaitForTaskDailyTime(1.0f);
            GameViewTool.Inst.ShowChipReward<RewardVideoCheckBack>(data);
        }
        void TurnOverCallBak()
        {
            UIManager.Inst.ShowViewWithListener("UI/TOP_UI/ChipRewardView", EventMsgID.EVENT_GAME_CHIPTURNTABLE);
        }

        void CheckChip(out int index)
        {
            int chipIndex = 0;
            for(int i=0;i< _chipItemDatas.Length;i++)
            {
                if (_chipItemDatas[i] != null&&chipIndex==0)
                {
                    // Only the first non-null piece is used. For example, category "15day" gives
                    // slot 5 and an unknown category gives -1; with no pieces at all the slot is
                    // 0.
                    index = CheckChipDays(_chipItemDatas[i]["category"]);
                    chipIndex++;
                    return;
                }
            }
            index = 0;
        }
        int CheckChipDays(string str)
        {
            switch(str)
            {
                case "3day":
                    return 1;
                case "7day":
                    return 3;
                case "15day":
                    return 5;
                case "30day":
                    return 7;
            }
            return -1;
        }
        void CheckTJHC(out int index)
        {
            // More than 5 TJHC lands on slot 6, and 5 or less lands on slot 0.
            if (_tjhcNum > 5)
            {
                index = 6;
            }
            else
            {
                index = 0;
            }
        }
    }
}
