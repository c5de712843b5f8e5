/*
 * Decides which chip pop-up to show after a reward video. ExtraReward waits until Global.Inst.sss
 * becomes true, then counts non-null PieceData rows and collects the categories of UpdatePiece
 * rows flagged PieceDataUpdated 1 into a PRefreshData. With pieces or TJHC and no upgrades, it
 * opens the turntable directly. With upgrades, it opens the upgrade view with a follow-up action
 * that opens the turntable, but only once the guide is over.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALTANO;
using System;
using Fram;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

public class ExtraRewardmgr
{
    /// <summary>
    /// Data handed to ShowChipPRefreshView: upgraded categories, an optional follow-up action and
    /// whether a turntable is involved.
    /// </summary>
    public struct PRefreshData
    {
        /// <summary>
        /// 筹码升级的标记
        /// </summary>
        public List<string> strs;
        /// <summary>
        /// 回调
        /// </summary>
        public Action actionP;
        /// <summary>
        /// 展示转盘
        /// </summary>
        public bool showTurn;
    }
    public static async Task ExtraReward(RewardVideoCheckBack reward)
    {
        // A null reward does nothing and does not wait.
        if (reward != null)
        {
            PRefreshData nPRefreshData = default;
            //清除本次竞技展示
            nPRefreshData.strs = new List<string>();
            nPRefreshData.actionP = null;
            nPRefreshData.showTurn = false;

            Debug.LogError(ZALTANO.NormalSingleton<Fram.Global>.Inst.sss);
           // Polls RewardPopupClosed through Unity's WaitUntil; nothing below runs until it
           // returns true.
           await new WaitUntil(RewardPopupClosed);
            if (reward.PieceData != null)
            {
                // Entered when PieceData has rows or TJHC is nonzero; a null PieceData skips
                // everything even when TJHC is set.
                if (reward.PieceData.Length != 0 || reward.TJHC != 0)
                {
                    int pieceCount = 0;
                    nPRefreshData.strs = new List<string>();
                    nPRefreshData.showTurn = true;
                    for (int i = 0; i < reward.PieceData.Length; i++)
                    {
                        if (reward.PieceData[i] != null)
                        {
                            pieceCount++;
                        }
                    }
                    if (reward.UpdatePiece != null && reward.UpdatePiece.Length > 0)
                    {
                        for (int i = 0; i < reward.UpdatePiece.Length; i++)
                        {
                            if (reward.UpdatePiece[i] != null && int.Parse(reward.UpdatePiece[i]["PieceDataUpdated"]) == 1)
                            {
                                nPRefreshData.strs.Add(reward.UpdatePiece[i]["category"]);
                            }

                        }
                    }

                    if (pieceCount != 0 || reward.TJHC != 0)
                    {

                        // Stored in the data for the upgrade view; the turntable opens directly
                        // only when there are no upgrades.
                        nPRefreshData.actionP = delegate
                        {
                            GameViewTool.Inst.ShowChipTurnTableView(reward);
                        };
                        if (nPRefreshData.strs.Count == 0)
                        {
                            //展示聚宝盆转盘界面
                            GameViewTool.Inst.ShowChipTurnTableView(reward);
                        }
                        else
                        {
                            // When IsGuideOver is false and there are upgrades, neither pop-up is
                            // shown.
                            if (GuideController.IsGuideOver())
                            {
                                GameViewTool.Inst.ShowChipPRefreshView(nPRefreshData);
                            }
                        }
                    }
                    else
                    {

                        // Reached when every PieceData row is null and TJHC is 0. Example: two
                        // null rows, TJHC 0 and one flagged UpdatePiece give a one-category
                        // upgrade view with no actionP and showTurn false.
                        nPRefreshData.strs = new List<string>();
                        nPRefreshData.showTurn = false;
                        nPRefreshData.actionP = null;
                        if (reward.UpdatePiece != null && reward.UpdatePiece.Length > 0)
                        {

                            for (int i = 0; i < reward.UpdatePiece.Length; i++)
                            {
                                if (reward.UpdatePiece[i] != null && int.Parse(reward.UpdatePiece[i]["PieceDataUpdated"]) == 1)
                                {
                                    nPRefreshData.strs.Add(reward.UpdatePiece[i]["category"]);
                                }

                            }

                            if (nPRefreshData.strs.Count!=0)
                            {
                                if (GuideController.IsGuideOver())
                                {
                                    GameViewTool.Inst.ShowChipPRefreshView(nPRefreshData);
                                }
                            }
                        }
                    }
                }
            }
        }
    } 
    private static bool RewardPopupClosed()
    {
        return ZALTANO.NormalSingleton<Fram.Global>.Inst.sss;
    }
}
