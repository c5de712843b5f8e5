/*
 * Drives the opening tutorial. RegisterGuide binds each guide ID to a handler. Each handler runs a
 * game or UI action, then starts an async helper that waits, finds the target widget and passes
 * its RectTransform, or its screen position and size, to GuideController.SetGuideBtnPos. Steps
 * share state through fields: WaitCharatIn fills StallItem and Rect, GetRetBtn fills tipView,
 * GetTixian fills btnItem, GetCheck sets isStart, and the server reply sets serverdata. Later
 * handlers depend on the steps that fill what they read having run first.
 */
using System;
using System.Threading.Tasks;
using DG.Tweening;
using ZALTANO;
using ZALTANO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideStart : IGuide
{
    private SpawnNewCharacterItem spawn;
    private GameStallItem        StallItem;
    private AD_TipView           tipView;
    private Character            character;
    private RectTransform        Rect;

    private GameView             gameView;

    private TiXianBtnItem        btnItem;
    /// <summary>
    /// Red amount from the guide request's reply. It stays 0 until CallBackFun runs, and GetRed
    /// picks its branch from it.
    /// </summary>
    public int serverdata { get; private set; }

    private bool isStart;
    private bool isEffective;

    public GuideStart()
    {
        // Fetched once at construction. Addcows later reads its SpawnCharacter, and OPenTiXian
        // reads its TixianBtn.
        gameView = NormalSingleton<UIManager>.Inst
            .GetViwePrefab("UI/BASE_UI/GameView").GetComponent<GameView>();
    }

    /// <summary>
    /// Nine bindings, one handler per guide ID.
    /// </summary>
    public void RegisterGuide(GuideCenter center)
    {
        center.AddGuide(GuideID.GUIDE_CLOSE_2000UI, Close2000);
        center.AddGuide(GuideID.GUIDE_ADDCOWS, Addcows);
        center.AddGuide(GuideID.GUIDE_CLICKSTALL, Clickstall);
        center.AddGuide(GuideID.GUIDE_QUICKEAT, QuickEat);
        center.AddGuide(GuideID.GUIDE_GETRED, GetRed);
        center.AddGuide(GuideID.GUIDE_CHECK, GetCheck);
        center.AddGuide(GuideID.GUIDE_CLOSE_RESOURCESUI, CloseUI);
        center.AddGuide(GuideID.GUIDE_OPEN_TIXIAN, Tixian);
        center.AddGuide(GuideID.GUIDE_CLICK_TIXAN, ClickTiXian);
    }


    private bool Close2000(string guideMsg)
    {
        NormalSingleton<UIManager>.Inst.HideView("UI/TOP_UI/RewardView");
        NormalSingleton<UIManager>.Inst.ShowViewWithListener(
            "UI/TOP_UI_UP/AD_TipView",
            EventMsgID.EVENT_GAME_SENDSTALLDATA,
            StallItem);
        // The task is not awaited, so the handler returns true before the highlight moves.
        GetRetBtn().WrapErrors();
        return true;
    }


    void CallBackFun(HttpCallBackArgs args)
    {
        // Only the first object parsed from the reply is used. Its Red value is stored for GetRed,
        // and TxPotRed is applied to the currency.
        RequestGameGuide2000Back n_message = args.Json2TFirst<RequestGameGuide2000Back>();
        serverdata = n_message.Red;

        NormalSingleton<CurrencyManager>.Inst.ChangeCurr(CurrType.TxPoxRed, n_message.TxPotRed);
        Debug.LogError("新手教程返回值： " + serverdata);
    }

    private bool Addcows(string guideMsg)
    {
        spawn = gameView.SpawnCharacter.gameObject.GetComponent<SpawnNewCharacterItem>();
        //引导日志
        DebugManager.logData("开始引导");
        //引导埋点
        ADMgr.SendType(sEventType.GameGuide);
        // The request runs alongside the character spawn. serverdata changes only when the reply
        // arrives.
        RequestWeb.RequestGameGuide2000(CallBackFun);
        character = GameController.Inst.SpawnNewCharacter();
        // StallItem and Rect are only set once this wait finishes, and QuickEat, Close2000 and
        // GetRed read them afterwards.
        WaitCharatIn().WrapErrors();
        return true;
    }

    private bool Clickstall(string guideMsg)
    {
        ToAccelerate(true).WrapErrors();
        return true;
    }

    private bool QuickEat(string guideMsg)
    {
        StallItem.AccelerateEat(false, false);
        StallItem.m_AccelerateBtn.HideSelf();
        ToAccelerate(false).WrapErrors();
        return true;
    }

    private bool GetRed(string guideMsg)
    {
        // For example, a reply with Red 300 shows a 300 reward and then highlights its close
        // button. If Red is 0, or no reply has arrived yet, the tip view is shown again with the
        // guide index set to 5.
        if (serverdata>0)
        {
            NormalSingleton<GameViewTool>.Inst.ShowReward(serverdata, RewardType.FreeR_D);
            CloseRe().WrapErrors();
        }
        else
        {
            MonoSingleton<GuideView>.Inst.index = 5;
            NormalSingleton<UIManager>.Inst.ShowViewWithListener("UI/TOP_UI_UP/AD_TipView",
                EventMsgID.EVENT_GAME_SENDSTALLDATA, StallItem);
            GetRetBtn().WrapErrors();
        }

        return true;
    }

    private bool GetCheck(string guideMsg)
    {
        // tipView was filled by an earlier GetRetBtn. The PlaAD result both picks the next
        // highlight and becomes this step's return value.
        bool isclick = tipView.PlaAD(null);
        isStart = true;
        if (isclick)
        {
            CloseRe().WrapErrors();
        }
        else
        {
            GetRetBtn().WrapErrors();
        }

        return isclick;
    }

    private bool CloseUI(string guideMsg)
    {
        // isStart is only true after GetCheck has run. Before that, the reward view is left as is.
        if (isStart)
        {
            NormalSingleton<UIManager>.Inst.HideView("UI/TOP_UI/RewardView");
        }

        OPenTiXian().WrapErrors();
        return true;
    }

    private bool Tixian(string guideMsg)
    {
        // With Red at 2500 the flag is set. At 1999 it keeps its previous value.
        if (NormalSingleton<CurrencyManager>.Inst.Red >= 2000)
        {
            isEffective = true;
        }

        MonoSingleton<GuideController>.Inst.startover = true;
        NormalSingleton<UIManager>.Inst.ShowView("UI/MIDDLE_UI/TiXianView");
        GetTixian().WrapErrors();
        return true;
    }

    private bool ClickTiXian(string guideMsg)
    {
        // btnItem comes from GetTixian, which sets it after a one-second wait. This step must not
        // run before that wait ends.
        btnItem.CollectFunctionGT();
        GetClose().WrapErrors();
        return true;
    }


    private async Task GetClose()
    {
        await new WaitForSeconds(1f);
        RectTransform rect = (RectTransform) NormalSingleton<UIManager>.Inst
            .GetViwePrefab("UI/MIDDLE_UI/TiXianView")
            .GetComponent<TiXianView>()
            .CloseBtn.transform;
        MonoSingleton<GuideController>.Inst.SetGuideBtnPos(rect);
    }

    private async Task GetTixian()
    {
        await new WaitForSeconds(1f);
        // Looks up the withdrawal item under the key "10" after the view has had a second to
        // build.
        btnItem = NormalSingleton<TixianManager>.Inst.m_tIXianItemMgr.GetTrans(10.ToString());
        RectTransform rect = (RectTransform) btnItem.gameObject.transform;
        MonoSingleton<GuideController>.Inst.SetGuideBtnPos(rect);
    }

    private async Task OPenTiXian()
    {
        // The rect is read before the wait. The delay only affects when the highlight moves.
        RectTransform rect = gameView.TixianBtn;
        await new WaitForSeconds(1f);
        MonoSingleton<GuideController>.Inst.SetGuideBtnPos(rect);
    }

    private async Task GetRetBtn()
    {
        if (isStart == false)
        {
            StallItem.gameObject.AddComponent<Transform>();
        }

        await new WaitForSeconds(1f);
        tipView = NormalSingleton<UIManager>.Inst.GetViwePrefab<AD_TipView>("UI/TOP_UI_UP/AD_TipView");
        RectTransform rect = (RectTransform) tipView.AdReceiveBtn.gameObject.transform;
        MonoSingleton<GuideController>.Inst.SetGuideBtnPos(rect);
    }

    public async Task GetSpawn()
    {
        await new WaitForSeconds(2);
        RectTransform rect = (RectTransform) spawn.gameObject.transform;
        MonoSingleton<GuideController>.Inst.SetGuideBtnPos(rect);
    }

    async Task WaitCharatIn()
    {
        // First waits for the character's first-show flag, then waits a further fixed time before
        // stopping its progress bar.
        await new WaitUntil(() => character.firstShowProgress == true);
        await WaitForSecondsUtil.WaitForSecondsFive();
        character.dailyProgress.StopProgress();
        StallItem = character.m_gameStallItem;
        // Adds a RectTransform to the stall so the guide has a size to use. The size is scaled by
        // 100, so a 1 by 1 size becomes 100 by 100.
        Rect = StallItem.gameObject.AddComponent<RectTransform>();
        Rect.sizeDelta *= 100;
        // Converts the stall's world position to UI space, because the stall is a scene object
        // rather than a UI element.
        var stallPos = CameraUtils.CameraObjW2U(StallItem.gameObject);
        MonoSingleton<GuideController>.Inst.SetGuideBtnPos(stallPos, Rect.sizeDelta);
    }

    async Task ToAccelerate(bool is_Accelerate)
    {
        await new WaitForSeconds(1);
        StallItem = character.m_gameStallItem;
        if (is_Accelerate)
        {
            // Calls the stall's click handler directly with null arguments. The highlight then
            // sits at the stall's screen position with the accelerate button's size.
            StallItem.OnPointerClickListener(null, null);
            var AccelerateRect = StallItem.m_AccelerateBtn.GetComponent<RectTransform>();
            var stallPos = CameraUtils.CameraObjW2U(StallItem.gameObject);
            MonoSingleton<GuideController>.Inst.SetGuideBtnPos(stallPos, AccelerateRect.sizeDelta);
        }
        else
        {
            var stallPos = CameraUtils.CameraObjW2U(StallItem.gameObject);
            // Reuses the Rect size set in WaitCharatIn, so this branch needs that method to have
            // finished first.
            MonoSingleton<GuideController>.Inst.SetGuideBtnPos(stallPos, Rect.sizeDelta);
        }
    }

    private async Task CloseRe()
    {
        await new WaitForSeconds(1);
        // Waits one second for the reward view, then targets its close button.
        RectTransform rect = (RectTransform) NormalSingleton<UIManager>.Inst
            .GetViwePrefab("UI/TOP_UI/RewardView")
            .GetComponent<RewardView>()
            ._close.transform;
        MonoSingleton<GuideController>.Inst.SetGuideBtnPos(rect);
    }
}
