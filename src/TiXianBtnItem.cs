/*
 * One withdrawal button. InitData loads its entry by index, works out the remaining withdrawals
 * and an amount scaled for the red balance, fills its texts, builds the request URL and sets the
 * button state. A click checks the balance and the remaining count, then sends the request and
 * disables the button until CallBackFun runs. On success, CallBackFun charges the balance and
 * lowers the count; in every case it passes the result to SetBtn.
 */
using System;
using System.Text;
using ZALTANO;
using ZALTANO.JsonUtil;
using UnityEngine;
using UnityEngine.UI;

public class TiXianBtnItem : ViewBase
{
    public string id;
    private int amount;
    private int m_TXCount;
    private CollectMoneyData m_CollectMoneyData;
    private TIXianItemMgr m_TIXianItemMgr;

    Button rewardBtn;
    bool HasInit=false;
    StringBuilder url = new StringBuilder();
    public void InitData(TIXianItemMgr tIXianItemMgr, int Index)
    {
        m_TIXianItemMgr = tIXianItemMgr;
        m_CollectMoneyData = m_TIXianItemMgr.GetItemData(Index);
        id = m_CollectMoneyData.id;
        var hasTXNum = NormalSingleton<TixianManager>.Inst.GetOlreadyTXData(id);

        // The remaining count is the configured txCount minus what TixianManager reports as
        // already withdrawn for this id; for example, 3 − 1 gives 2.
        m_TXCount = int.Parse(m_CollectMoneyData.txCount) - hasTXNum;
        // amount is compared against the red balance, so a configured amount of 3 requires 300.
        amount = int.Parse(m_CollectMoneyData.amount) * 100;
        Util.Get("money").SetText(ExtendUtil.ToMoney(m_CollectMoneyData.amount, true,100).ToString());
        //配置的数值再 /100
        Util.Get("index").SetText(Index.ToString());
        Util.Get("count").SetText(m_TXCount);
        InitBtn();

        this.gameObject.SetActiveOptimize(true);
        InitUrl();

        SetBtn(false);
    }

    private void InitBtn()
    {
        // The guard makes a reused button register CollectFunction only once.
        if(!HasInit)
        {
            HasInit = true;
            rewardBtn = Util.Get().Btn;

            ExtendUtil.ButtonAction(rewardBtn, CollectFunction, true);
        }
       
    }

    public void CollectFunction()
    {
        if (Global.Inst.userData.sUserData.Red < amount)
        {
            NormalSingleton<UIManager>.Inst.ShowTip("红包数量不足以体现");
            return;
        }

        if (m_TXCount > 0)
        {
            //去使用红包提现1
            Debug.Log(" 提现成功：ID   " + id + "  金额： " + m_CollectMoneyData.amount);
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(url.ToString(), CallBackFun);
            rewardBtn.interactable = false;
        }
        else
        {
            NormalSingleton<UIManager>.Inst.ShowTip("当日{0}元的提现次数已用完", ExtendUtil.ToMoney(m_CollectMoneyData.amount, true,100));
        }
    }

    //GT 方法
    public void  CollectFunctionGT()
    {

            // Sends the same request with neither the balance check nor the count check.
            Debug.Log(" 提现成功：ID   " + id + "  金额： " + m_CollectMoneyData.amount);
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(url.ToString(), CallBackFun);
        
        
    }


    private void CallBackFun(HttpCallBackArgs args)
    {
        if (!args.HasError && args.Value != String.Empty)
        {
            Debug.LogError("提现回调 ---- " + args.Value);
            var getData = args.Json2T<WithDrawal>().data;

           
            NormalSingleton<UIManager>.Inst.ShowTip(getData["msg"].ToString());

            // Only a true success flag deducts the balance and the count; the server message is
            // shown either way.
            var isNeedShenHe = (bool)getData["success"];

            if (isNeedShenHe)
            {
                NormalSingleton<CurrencyManager>.Inst.ChangeCurr(CurrType.Red, -amount);
                Util.Get("count").SetText(--m_TXCount);
            }

            SetBtn(isNeedShenHe);
        }
        else
        {
            // The state is recomputed, which re-enables the button only when no review is pending
            // for this id and withdrawals remain.
            SetBtn(false);
        }
    }

    private void SetBtn(bool isNeedShenHe)
    {
        // The money text is reset first so an earlier pending or unavailable label doesn't linger.
        Util.Get("money").SetText((ExtendUtil.ToMoney(m_CollectMoneyData.amount, true,100).ToString()));
        if (isNeedShenHe)
        {
            Util.Get("money").SetText("审核中....");
            rewardBtn.interactable = false;
            return;
        }

        if (NormalSingleton<TixianManager>.Inst.CheckShenHeID(id))
        {
            Util.Get("money").SetText("审核中....");
            rewardBtn.interactable = false;
            return;
        }

        // With no withdrawals left, interactable stays as it already was.
        if (m_TXCount <= 0)
        {
            Util.Get("money").SetText("无法提现");
            return;
        }

        rewardBtn.interactable = true;
    }

    void InitUrl()
    {
        // Cleared first because the builder is reused each time the button is bound to an entry.
        url.Clear();
        url.Append(SAccount.withDrawal);
        url.Append(UserCustom.GetUser_TokenID());
        url.Append("&WithDrawalType=1&WithDrawalID=");
        url.Append(id);
    }

    protected override void InitChild()
    {
    }
}
