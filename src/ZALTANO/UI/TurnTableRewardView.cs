/*
 * Chip turntable popup. InitChild adds a chip item for each non-null entry in GameManager's chip
 * data and places it on the wheel. When EVENT_GAME_OPENCHIPTURN delivers a RewardVideoCheckBack,
 * the target slot is chosen from its TJHC amount or else from its piece data, and the wheel starts
 * after 0.8 seconds. ShowReward, set as the wheel's CompleteFun, shows the chip reward one second
 * after it is called. Hide resets the wheel's rotation once the hide animation has run.
 */
using ZALTANO.Message;
using ZALTANO.UI;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/TurnTableRewardView",0)]
    public class TurnTableRewardView : ViewBase
    {
        Transform turnTableTrans;
        TurnTable turnTable;
        List<TurnTableChipItem> chips = new List<TurnTableChipItem>();
        Dictionary<string, string>[] _chipItemDatas;//传的碎片数据
        float _tjhcNum;
        /// <summary>
        /// Width passed to LoadImg for every chip.
        /// </summary>
        const float chip_constWigth = 88f;
        protected override void InitChild()
        {
            turnTableTrans = Util.Get("bg/turnTableBG").RectTrans;
            turnTable = new TurnTable(turnTableTrans);
            for (int i = 0; i < GameManager.Inst.chipDicDatas.Length; i++)
            {
                if (GameManager.Inst.chipDicDatas[i] != null)
                {
                    int chipId = int.Parse(GameManager.Inst.chipDicDatas[i]["id"]);
                    // Slot names start at 1, so data index 0 goes to chip1; a null entry leaves
                    // its slot without a chip item.
                    TurnTableChipItem chip = turnTableTrans.Find(string.Format("chip{0}", i + 1)).AddComponent<TurnTableChipItem>();
                    chips.Add(chip);
                    chip.Init();
                    chip.LoadImg(i, chip_constWigth, chipId);
                }
            }

            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_OPENCHIPTURN, turnTableCallBack);
        }
        public override void Show()
        {
            base.Show();
            // Timing is set again on every Show: 0.3 acceleration, 0.1 minimum and 0.8 rotate
            // delay.
            turnTable.SetAcceleateTime(0.3f);
            turnTable.SetMinTime(0.1f);
            turnTable.SetRotate_DailyTime(0.8f);
        }

        public override void Hide()
        {
            base.Hide();
            AwaitAni().WrapErrors();
        }

        async Task AwaitAni()
        {
            await WaitForSecondsUtil.WaitForTaskDailyTime(UIAnimationMgr.HideAni.AnimationDuration);
            turnTable.ResetTurnTableObjRotate();
        }

        void turnTableCallBack(object[] obj)
        {
            // -1 means no slot has been chosen yet.
            int index = -1;
            RewardVideoCheckBack rw = obj[0] as RewardVideoCheckBack;
            _chipItemDatas = rw.PieceData;
            _tjhcNum = rw.TJHC;
            turnTable.rewardVideoCheckBackData = rw;
            // The reward and ShowReward are handed to the wheel before it spins.
            turnTable.CompleteFun = ShowReward;

            if (_tjhcNum != 0)
            {
                //中奖区取 天降横财
                CheckTJHC(out index);
            }

            // CheckTJHC always sets a slot of 0 or 6, so CheckChip runs only when the TJHC amount
            // is exactly 0; for example 3 gives slot 0 and skips the chips.
            if (index == -1)
            {
                //取碎片
                CheckChip(out index);
            }
            
            //转盘结束后
            StartRotate(index).WrapErrors();
        }

        async Task StartRotate(int index)
        {
            await WaitForSecondsUtil.WaitForTaskDailyTime(0.8f);
            // The chosen slot is passed to StartMove together with 8 and 10.
            turnTable.StartMove(index, 8, 10);
            AudioManager.Inst.PlayOnce(GameAudio.ChipTable.ToString());
        }

        void ShowReward(RewardVideoCheckBack obj)
        {
            DailyTimeShowReward(obj).WrapErrors();
        }

        async Task DailyTimeShowReward(RewardVideoCheckBack data)
        {
            await WaitForSecondsUtil.WaitForTaskDailyTime(1f);
            GameViewTool.Inst.ShowChipReward(data);
        }

        void ShowChipReward()
        {
        }

        /// <summary>
        /// 检测碎片，检测对应的data.
        /// </summary>
        void CheckChip(out int index)
        {
            // Returns on the first non-null entry, so only that entry's category decides the slot;
            // if every entry is null the slot is 0.
            int temp = 0;
            // _chipItemDatas must be non-null because its Length is read.
            for (int i = 0; i < _chipItemDatas.Length; i++)
            {
                if (_chipItemDatas[i] != null && temp == 0)
                {
                    index = CheckChipDays(_chipItemDatas[i]["category"]);
                    temp++;
                    return;
                }
            }

            index = 0;
        }

        int CheckChipDays(string str)
        {
            // Maps a category to a slot: 3day gives 1, 7day gives 3, 15day gives 5 and 30day gives
            // 7; any other string returns -1, which is passed on as the slot.
            switch (str)
            {
                case "3day":
                    return 1;
                case "7day":
                    return 3;
                case "15day":
                    return 5;
                case "30day":
                    return 7;
                default:
                    return -1;
            }
        }
        void CheckTJHC(out int index)
        {
            // Only amounts strictly above 5 select slot 6; for example 5.5 gives 6 and 5 gives 0.
            if (_tjhcNum > 5)
            {
                index = 6;
                return;
            }
            index = 0;
        }
    }
}
