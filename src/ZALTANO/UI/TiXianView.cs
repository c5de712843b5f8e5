/*
 * Withdraw view that shows the Red balance and its money value, and requests the server's withdraw
 * info each time it is shown. The response updates Red, refreshes CurrencyManager and checks the
 * user status. It then passes completed and pending records to TixianManager and rebuilds the item
 * list under parentItems. InitData is registered with GameManager, so the balance texts refresh
 * whenever user data is refreshed.
 */
using Fram;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/TiXianView", 0)]
    public class TiXianView : ViewBase
    {
        Text RedTx;
        Text MoneyTx;
        Transform parentItems;
        GameObject m_Items;
        GameObject m_Item;
        public Button CloseBtn;
        protected override void InitChild()
        {
            RedTx = Util.Get("parent/bg/RedBg/RedTx").Text;
            MoneyTx = Util.Get("parent/bg/MoneyBg/MoneyTx").Text;
            parentItems = Util.Get("parent/AllItem/ItemParent").RectTrans;
            // The Items and BtnItem objects found in the prefab are later passed to
            // TixianManager.InitViewItems along with parentItems.
            m_Items = parentItems.Find("Items").gameObject;
            m_Item = m_Items.transform.Find("BtnItem").gameObject;
            CloseBtn = Util.Get("parent/bg/CloseBtn").Btn;
            ExtendUtil.ButtonAction(Util.Get("parent/RecordData").Btn,
                () =>
                {
                    NormalSingleton<UIManager>.Inst.ShowView("UI/TOP_UI/PersonalRecordingView");
                }, true, true, null
            );
            UtilBtn();
            MonoSingletonAutoAdd<GameManager>.Inst.RegisterRefreshUserDataFun(InitData);
            // A direct call fills the texts once before any refresh arrives.
            InitData(null);
        }
        public override void Show()
        {
            base.Show();
            UserInfoJsonDic dic = new UserInfoJsonDic(true);
            // Each Show sends a fresh request, with dic.jsonDataStr appended to the address.
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.postUserInfoWithDraw + dic.jsonDataStr, InitGameConfigNoClientData, false);
        }

        void InitGameConfigNoClientData(HttpCallBackArgs args)
        { 
            // Errored or empty responses are ignored, which leaves the previous list and balance
            // on screen.
            if (!args.HasDataError && !args.Value.Equals(string.Empty))
            {
                Debug.LogError(string.Format("{0}: 提现页面：：： {1}", GetType(), args.Value));

                TX_Olready txO = args.Json2TFirst<TX_Olready>();

                // txO.Red and txO.status must be integer strings, because int.Parse throws
                // otherwise and the later steps do not run.
                Global.Inst.userData.sUserData.Red = int.Parse(txO.Red);
                NormalSingleton<CurrencyManager>.Inst.RefreshData();
                System.Collections.Generic.Dictionary<string, string> popUp = txO.popUpContent;
                NormalSingleton<GameViewTool>.Inst.CheckUserStatus(int.Parse(txO.status), popUp);
                // 已经提现  txO.TXData
                NormalSingleton<TixianManager>.Inst.SetOlreadyTXData(txO.TXData);
                //　审核中	txO.checkingid  --> 数组  ---> 从存储列表中 找到 QuesID 的对应提现记录
                NormalSingleton<TixianManager>.Inst.SetShenHETXData(txO.checkingid);

                // The list is rebuilt last, after both the completed and the pending record sets
                // have been stored.
                NormalSingleton<TixianManager>.Inst.InitViewItems(m_Items,m_Item,parentItems);
            }
        }


        public void InitData(object obj)
        {
            RedTx.text = NormalSingleton<CurrencyManager>.Inst.Red.ToString();
            MoneyTx.text = ExtendUtil.ToMoney(NormalSingleton<CurrencyManager>.Inst.Red, true);
        }
        void UtilBtn()
        {
            // 关闭按钮
            ExtendUtil.ButtonAction(this.CloseBtn,
                () =>
                {
                    NormalSingleton<UIManager>.Inst.HideView("UI/MIDDLE_UI/TiXianView");
                }, false, true, UIAduio.CloseBtn);
        }
    }

}
