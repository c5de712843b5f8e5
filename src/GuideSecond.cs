/*
 * Drives a scripted tutorial: each handler registered with GuideCenter opens or hides a UI view
 * for its step, then starts a delayed task that moves the guide pointer to the next button through
 * GuideController.SetGuideBtnPos. After the withdrawal step, three user-data flags pick the next
 * branch: the GuideTJHCRewardView/JBP/TJHC steps, the piggy bank step, or the end marker. The
 * reward step plays a video ad, and its callback shows the reward plus four chip popups in turn
 * before pointing at the popup's close button. Boolean fields record which views this guide
 * opened, and later steps hide a view only when its flag is set.
 */
using DG.Tweening;
using Fram;
using ZALTANO;
using ZALTANO.UI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class GuideSecond : IGuide
{
    /// <summary>
    /// Fetched once in the constructor; FindJBP, FindTJHC and FindBank read their target buttons
    /// from this cached view.
    /// </summary>
    GameView gameView;
    ChipRewardView rewardView;
    /// <summary>
    /// Captured at each chip step from 1 to 4 and re-enabled at step 5, so step 5 depends on an
    /// earlier step having set it.
    /// </summary>
    GameObject chipRewardBtn;
    /// <summary>
    /// Set only when ClickGaoji got the ad to play; CloseGaoji hides ChipRewardView only in that
    /// case.
    /// </summary>
    bool IsReward;
    /// <summary>
    /// IStjhc and Isbank work the same way for TJHCView and PiggyBankView, set by TJHCopen and
    /// BankOpen and read by TJHCclose and GEtPoxRed.
    /// </summary>
    bool IStjhc;
    bool Isbank;
    public GuideSecond()
    {
        gameView = UIManager.Inst.GetViwePrefab("UI/BASE_UI/GameView").GetComponent<GameView>();
    }
    /// <summary>
    /// Maps each guide ID to its handler; each handler starts the pointer task that leads to the
    /// next ID's button, which gives the order of the steps.
    /// </summary>
    public void RegisterGuide(GuideCenter center)
    {
        center.AddGuide(GuideID.GUIDE_CLICK_GAOJI, ClickGaoji);
        center.AddGuide(GuideID.GUIDE_CLOSE_REWARDGJ, CloseGaoji);
        center.AddGuide(GuideID.GUIDE_CLOSE_TIXIAN, CloseTiXian);
        center.AddGuide(GuideID.GUIDE_OPEN_JBP, JBPOpen);
        center.AddGuide(GuideID.GUIDE_CLOSE_RULER, CloseJBPruler);
        center.AddGuide(GuideID.GUIDE_CLICK_CLOSEJBP, JBPClose);
        center.AddGuide(GuideID.GUIDE_OPEN_TJHC, TJHCopen);
        center.AddGuide(GuideID.GUIDE_CLOSE_TJHC, TJHCclose);
        center.AddGuide(GuideID.GUIDE_OPEN_BANK, BankOpen);
        center.AddGuide(GuideID.GUIDE_CLICK_BANK, GEtPoxRed);
        center.AddGuide(GuideID.GUIDE_OVER, CloseEndTip);
    }
    /// <summary>
    /// Final step: hands off to DesGuide and always reports success.
    /// </summary>
    bool CloseEndTip(string guideMsg)
    {
        GuideController.Inst.DesGuide();
        return true;
    }
    bool CloseTiXian(string guideMsg)
    {
        // TiXianView is hidden only when startover is set on the controller.
        if (GuideController.Inst.startover)
        {
            UIManager.Inst.HideView("UI/MIDDLE_UI/TiXianView");
        }
        // checkJbpTjhcShowUser 1 goes to the reward view. With 0, pot 1 and Valid 1 it goes to the
        // bank button with index 17. With 0 and pot 1 but Valid 0, or with 0 and pot 0, it jumps
        // to the end with index 19. Any other combination, such as checkJbpTjhcShowUser 2, does
        // nothing here.
        if (Global.Inst.userData.sUserData.checkJbpTjhcShowUser == 1)
        {
            //高寄兑换界面
            UIManager.Inst.ShowView("UI/MIDDLE_UI/GuideTJHCRewardView");
            Gaoji().WrapErrors();
        }
        else if (Global.Inst.userData.sUserData.checkJbpTjhcShowUser == 0
                 && Global.Inst.userData.sUserData.checkPotShowUser == 1 && Global.Inst.userData.sUserData.Valid == 1)
        {
            //小猪银行界面
            GuideView.Inst.index = 17;
            FindBank().WrapErrors();
        }
        else if (Global.Inst.userData.sUserData.checkJbpTjhcShowUser == 0
                 && Global.Inst.userData.sUserData.checkPotShowUser == 1 && Global.Inst.userData.sUserData.Valid == 0)
        {
            GuideView.Inst.index = 19;
            GuideController.Inst.GuideEndShow(false);
            GetClose().WrapErrors();
        }
        else if (Global.Inst.userData.sUserData.checkJbpTjhcShowUser == 0
                 && Global.Inst.userData.sUserData.checkPotShowUser == 0)
        {
            GuideView.Inst.index = 19;
            GuideController.Inst.GuideEndShow(false);
            GetClose().WrapErrors();
        }
        return true;
    }
    /// <summary>
    /// 点击高寄兑换奖励东西
    /// </summary>
    /// <param name="guideMsg"></param>
    /// <returns></returns>
    bool ClickGaoji(string guideMsg)
    {
        // Succeeds only when PlayAD accepts the request; the reward itself arrives later through
        // RewardVideoCheckBackFun.
        if (ADMgr.PlayAD(sEventType.PieceFirstVideo, VideoRewardCallBackType.Guide, RewardVideoCheckBackFun))
        {
            Debug.Log($"{GetType()}:Step GuideView.Inst.index  {GuideView.Inst.index}");
            UIManager.Inst.HideView("UI/MIDDLE_UI/GuideTJHCRewardView");
            IsReward = true; 
            return true;
        }
        else
        {
            // When the ad does not play, the pointer stays on the reward button, the step returns
            // false, and IsReward stays unset.
            GuideTJHCRewardView guideRewardView = UIManager.Inst.GetViwePrefab<GuideTJHCRewardView>("UI/MIDDLE_UI/GuideTJHCRewardView");
            RectTransform rect = guideRewardView.RewardBtn.GetComponent<RectTransform>();
            GuideController.Inst.SetGuideBtnPos(rect);
            return false;
        }
    }
    private void RewardVideoCheckBackFun(RewardVideoCheckBack videoReward)
    {
        DailyShowReward(videoReward).WrapErrors();
    }
    /// <summary>
    /// Shows a short popup sequence: currency first, then the TJHC amount, then one popup per chip.
    /// It reads chips[0] through chips[3], so PieceData needs at least four entries; with three,
    /// chips[3] throws.
    /// </summary>
    private async Task DailyShowReward(RewardVideoCheckBack videoReward)
    {
        // A copy holding only Red, Exp and Diamond, with TJHC 0 and one-slot piece arrays, so step
        // 0 shows the currency part alone.
        RewardVideoCheckBack reward = new RewardVideoCheckBack();
        reward.Red = videoReward.Red;
        reward.Exp = videoReward.Exp;
        reward.Diamond = videoReward.Diamond;
        reward.PieceData = new Dictionary<string, string>[1];
        reward.UpdatePiece = new Dictionary<string, string>[1];
        reward.TJHC = 0;

        var chips = videoReward.PieceData;
        float tjhc = videoReward.TJHC;
        await DailyShowRewardChip(0, reward);
        // Each awaited step blocks the next one, so popups never overlap. Steps 0 to 4 each take
        // 2.5 s, and DailyClose adds 2 s before the pointer moves.
        await DailyShowRewardChip(1, tjhc, chips.Length);
        await DailyShowRewardChip(2, chips[0], chips.Length);
        await DailyShowRewardChip(3, chips[1], chips.Length);
        await DailyShowRewardChip(4, chips[2], chips.Length);
        await DailyShowRewardChip(5, chips[3], chips.Length);
        DailyClose(2).WrapErrors();
    }
    /// <summary>
    /// data is positional: at step 0 it is the reward object; at steps 1 to 5, data[1] is the chip
    /// count, used to size PieceData.
    /// </summary>
    private async Task DailyShowRewardChip(int step, params object[] data)
    {
        RewardVideoCheckBack chipReward = new RewardVideoCheckBack();
        switch (step)
        {
            case 0:
                GameViewTool.Inst.ShowReward(data[0], RewardType.VideoRewardData);
                break;
            case 1:
                // Parsed through ToString because the value was boxed as an object in the params
                // array.
                chipReward.TJHC = float.Parse(data[0].ToString());
                chipReward.PieceData = new Dictionary<string, string>[int.Parse(data[1].ToString())];
                GameViewTool.Inst.ShowChipReward(chipReward);
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                // Only slot 0 is filled. For a chip count of 4, the array has four slots and three
                // stay null.
                chipReward.PieceData = new Dictionary<string, string>[int.Parse(data[1].ToString())];
                chipReward.PieceData[0] = data[0] as Dictionary<string, string>;
                GameViewTool.Inst.ShowChipReward(chipReward);
                break;
        }
        // Step 0 closes RewardView after 2.5 s. Steps 1 to 4 hide the close button, wait, then
        // hide ChipRewardView. Step 5 leaves the last popup open with its close button shown.
        if (step == 0)
        {
            await WaitForSecondsUtil.WaitForTaskDailyTime(2.5f);
            UIManager.Inst.HideView("UI/TOP_UI/RewardView");
        }
        else if (step != 5)
        {
            chipRewardBtn = UIManager.Inst.GetViwePrefab<ChipRewardView>("UI/TOP_UI/ChipRewardView").close.gameObject;
            chipRewardBtn.gameObject.SetActive(false);

            await WaitForSecondsUtil.WaitForTaskDailyTime(2.5f);
            UIManager.Inst.HideView("UI/TOP_UI/ChipRewardView");
        }
        else
        {
            chipRewardBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Waits before reading ChipRewardView so the step 5 popup is in place, then points the guide
    /// at its close button for the GUIDE_CLOSE_REWARDGJ step.
    /// </summary>
    private async Task DailyClose(int time)
    {
        await new WaitForSeconds(time);
        rewardView = UIManager.Inst.GetViwePrefab("UI/TOP_UI/ChipRewardView").GetComponent<ChipRewardView>();
        RectTransform rect = rewardView.close.GetComponent<RectTransform>();
        GuideController.Inst.SetGuideBtnPos(rect);
    }
    /// <summary>
    /// 关闭碎片兑换界面
    /// </summary>
    /// <param name="guideMsg"></param>
    /// <returns></returns>
    bool CloseGaoji(string guideMsg)
    {
        // Hides the chip popup only if the ad path ran; either way the pointer then moves to the
        // JBP entry on GameView.
        if (IsReward)
        {
            UIManager.Inst.HideView("UI/TOP_UI/ChipRewardView");
        }
        FindJBP().WrapErrors();
        return true;
    }
    /// <summary>
    /// 打开JBPview界面
    /// </summary>
    /// <param name="guideMsg"></param>
    /// <returns></returns>
    bool JBPOpen(string guideMsg)
    {
        UIManager.Inst.ShowView("UI/MIDDLE_UI/ChipView");
        FindRuler().WrapErrors();
        return true;
    }
    /// <summary>
    /// 关闭JBP rulerview 界面
    /// </summary>
    /// <param name="guideMsg"></param>
    /// <returns></returns>
    bool CloseJBPruler(string guideMsg)
    {
        UIManager.Inst.HideView("UI/TOP_UI_UP/RulerView");
        FindJBPClose().WrapErrors();
        return true;
    }
    /// <summary>
    /// 关闭jbp界面
    /// </summary>
    /// <param name="guideMsg"></param>
    /// <returns></returns>
    bool JBPClose(string guideMsg)
    {
        UIManager.Inst.HideView("UI/MIDDLE_UI/ChipView");
        FindTJHC().WrapErrors();
        return true;
    }
    /// <summary>
    /// 打开tjhc界面
    /// </summary>
    /// <param name="guideMsg"></param>
    /// <returns></returns>
    bool TJHCopen(string guideMsg)
    {
        UIManager.Inst.ShowView("UI/MIDDLE_UI/TJHCView");
        IStjhc = true;
        FindCloseTJHC().WrapErrors();
        return true;
    }
    /// <summary>
    /// 关闭tjhc界面
    /// </summary>
    /// <param name="guideMsg"></param>
    /// <returns></returns>
    bool TJHCclose(string guideMsg)
    {
        if (IStjhc)
        {
            UIManager.Inst.HideView("UI/MIDDLE_UI/TJHCView");
        }
        // Either flag at 0 skips the bank steps and ends the guide at index 19; both at 1 lead to
        // the bank button.
        if (Global.Inst.userData.sUserData.checkPotShowUser == 0 || Global.Inst.userData.sUserData.Valid == 0)
        {
            GuideView.Inst.index = 19;
            GuideController.Inst.GuideEndShow(false);
            GetClose().WrapErrors();
        }
        else
        {
            FindBank().WrapErrors();
        }
        return true;
    }
    /// <summary>
    /// 打开小猪银行界面
    /// </summary>
    /// <param name="guideMsg"></param>
    /// <returns></returns>
    bool BankOpen(string guideMsg)
    {
        UIManager.Inst.ShowView("UI/MIDDLE_UI/PiggyBankView");
        Isbank = true;
        FindPos().WrapErrors();
        return true;
    }
    bool GEtPoxRed(string guideMsg)
    {
        // Started without awaiting, so InitData runs in parallel with GetPoxRed and the pointer
        // move.
        PiggyBankMgr.Inst.InitData().WrapErrors();
        if (Isbank)
        {
            UIManager.Inst.GetViwePrefab("UI/MIDDLE_UI/PiggyBankView").GetComponent<PiggyBankView>().GetPoxRed();
        }
        GuideController.Inst.GuideEndShow(false);
        GetClose().WrapErrors();
        return true;
    }
    /// <summary>
    /// Waits one second, then points at the controller's GOBtn; every path that ends the guide
    /// calls this after GuideEndShow(false).
    /// </summary>
    async Task GetClose()
    {
        await new WaitForSeconds(1);
        RectTransform rect = (RectTransform)GuideController.Inst.GOBtn.transform;
        GuideController.Inst.SetGuideBtnPos(rect);
    }
    async Task Gaoji()
    {
        await new WaitForSeconds(1);
        RectTransform rect = (RectTransform)UIManager.Inst.GetViwePrefab("UI/MIDDLE_UI/GuideTJHCRewardView")
                  .GetComponent<GuideTJHCRewardView>().RewardBtn.gameObject.transform;
        GuideController.Inst.SetGuideBtnPos(rect);
    }
    async Task FindJBP()
    {
        await new WaitForSeconds(1);
        RectTransform rect = (RectTransform)gameView.chipPos.gameObject.transform;
        GuideController.Inst.SetGuideBtnPos(rect);
    }
    async Task FindRuler()
    {
        // Opens RulerView after 0.5 s and waits a further 3 s before pointing at its Close button,
        // so the guide points at Close 3.5 s after JBPOpen.
        await new WaitForSeconds(0.5f);
        UIManager.Inst.ShowView("UI/TOP_UI_UP/RulerView");
        await new WaitForSeconds(3);
        RectTransform rect = (RectTransform)UIManager.Inst.GetViwePrefab("UI/TOP_UI_UP/RulerView")
            .GetComponent<RulerView>().Close.gameObject.transform;
        GuideController.Inst.SetGuideBtnPos(rect);

    }
    async Task FindJBPClose()
    {
        await new WaitForSeconds(1);
        RectTransform rect = (RectTransform)UIManager.Inst.GetViwePrefab("UI/MIDDLE_UI/ChipView")
            .GetComponent<ChipView>().CloseBtn.gameObject.transform;
        GuideController.Inst.SetGuideBtnPos(rect);
    }
    async Task FindTJHC()
    {
        await new WaitForSeconds(1);
        RectTransform rect = (RectTransform)gameView.tjhcBtn.gameObject.transform;
        GuideController.Inst.SetGuideBtnPos(rect);
    }
    async Task FindCloseTJHC()
    {
        await new WaitForSeconds(1);
        RectTransform rect = (RectTransform)UIManager.Inst.GetViwePrefab("UI/MIDDLE_UI/TJHCView")
            .GetComponent<TJHCView>().CloseBtn.gameObject.transform;
        GuideController.Inst.SetGuideBtnPos(rect);
    }
    async Task FindBank()
    {
        await new WaitForSeconds(1);
        RectTransform rect = (RectTransform)gameView.PiggyBankBtn.gameObject.transform;
        GuideController.Inst.SetGuideBtnPos(rect);
    }
    async Task FindPos()
    {
        await new WaitForSeconds(1);
        // As in the other Find helpers, the one-second wait comes before the lookup, so the button
        // is looked up only after the view has had that second to show.
        RectTransform rect = (RectTransform)UIManager.Inst.GetViwePrefab("UI/MIDDLE_UI/PiggyBankView").GetComponent<PiggyBankView>().RewardBtn.gameObject.transform;
        GuideController.Inst.SetGuideBtnPos(rect);
    }
}
