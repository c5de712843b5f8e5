/*
 * Holds today's and yesterday's pot red amounts from the server user data, and moves yesterday's
 * amount into the red balance on request.
 */
using ZALTANO;
using System.Threading.Tasks;
using UnityEngine;

public class PiggyBankMgr : NormalSingleton<PiggyBankMgr>
{
    public int Todayred;
    public int Lastdayred;
    public async Task InitData()
    {  
           
        Todayred = NormalSingleton<Fram.Global>.Inst.userData.sUserData.PotRed;
        Lastdayred = NormalSingleton<Fram.Global>.Inst.userData.sUserData.TxPotRed;

    }
    /// <summary>
    /// 转账到余额
    /// </summary>
    public void GetRed()
    {
        // The transfer is requested only for a positive amount; zero or a negative amount shows a
        // tip instead.
        if (Lastdayred > 0)
        {
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.MoveTxPotRed + UserCustom.GetUser_TokenID(), MoveRed);
        }
        else
        {
            NormalSingleton<UIManager>.Inst.ShowTip("红包券数量不足以提现");
        }
  
    }

    /// <summary>
    /// 服务器转账成功后本地同步，昨日的红包清零
    /// </summary>
    void MoveRed(HttpCallBackArgs args)
    {
         if (args.ErrorJson)
         {
             return;
         }
         // Example: with Lastdayred 30, Red gains 30 and TxPoxRed is reduced by 30, then the local
         // amount is set to 0.
         NormalSingleton<CurrencyManager>.Inst.ChangeCurr(CurrType.Red, Lastdayred);
         NormalSingleton<CurrencyManager>.Inst.ChangeCurr(CurrType.TxPoxRed,-Lastdayred, true);
         Lastdayred = 0;
    }

}
