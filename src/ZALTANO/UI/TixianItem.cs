/*
 * Shows one withdrawal tier as a row, with its red packet threshold and money amount, and enables
 * its button only when the player's red balance reaches the threshold. InitObject finds the
 * widgets and binds the button. InitData fills the texts, compares the balance with the threshold
 * and may override the result with the record's state. A click asks CurrencyManager to change the
 * Red currency by the threshold, and its callback ChangeSt marks the tier Collected.
 */
using ZALTANO.Message;
using UnityEngine;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    public class TixianItem : ViewBase
    {
        public Text RedTx;
        public Text MoneyTx;
        float red;
        public Image icon;
        public Image BtnImg;
        Button RewardBtn;

        int TaskRed;
        int UserRed;
        BtnState state;

        public GameObject gamer;
        public void InitObject()
        {
            icon = Util.Get("RedImg").Img;         
            BtnImg = Util.Get("RewardBtn").Img;
            RedTx = Util.Get("RedText").Text;
            MoneyTx = Util.Get("MoneyText").Text;
            UtilBtn();
        }

        public void InitData(RedDatas datas)
        {
            RedTx.text = datas.redTx;
            MoneyTx.text = datas.MoneyTx.ToString();
            // The threshold is parsed from the same text that is shown, so redTx must be integer
            // text.
            TaskRed = int.Parse(datas.redTx);
            UserRed = (int)NormalSingleton<CurrencyManager>.Inst.Red;
            ComparerRed();
            // Only a record state of 1 overrides the comparison result; any other value keeps the
            // state that ComparerRed set.
            if (datas.state == 1)
            {
                state = (BtnState)datas.state;
            }
            ButtonStateChange();
        }
        public void ChangState(BtnState btn)
        {
            state = btn;
            ButtonStateChange();
        }
        /// <summary>
        /// 比较红包
        /// </summary>
        void ComparerRed()
        {
            // Equal counts as enough: a threshold of 300 with a balance of 300 or 500 is
            // Completed, and with a balance of 200 it is To_Be_Continued.
            if (TaskRed <= UserRed)
            {
                state = BtnState.Completed;
                Debug.Log("这里调用用户货币刷新功能（暂无）");
                ButtonStateChange();
            }
            else
            {
                state = BtnState.To_Be_Continued;
                Debug.Log("货币不足时置灰");
                ButtonStateChange();
            }
        }
        void UtilBtn()
        {
            RewardBtn = Util.Get("RewardBtn").Btn;
            ExtendUtil.ButtonAction(RewardBtn, () =>
            {
                Debug.Log("点击");
                ButtonClick();
            });
        }

        void ButtonClick()
        {
            // ChangeSt runs as the callback, so the row changes to Collected only when
            // CurrencyManager calls it.
            NormalSingleton<CurrencyManager>.Inst.ChangeCurr(CurrType.Red, TaskRed,true,ChangeSt);
        }

        void ChangeSt()
        {
            state = BtnState.Collected;
            ButtonStateChange();
        }
        void ButtonStateChange()
        {
            // Only Completed enables the button; the other two states turn it off, and no sprite
            // is changed here.
            switch (state)
            {
                    case BtnState.To_Be_Continued:
                    RewardBtn.interactable = false;
                    Debug.Log("按钮状态未完成，置灰（未完成，无图片）");
                    break;
                    case BtnState.Collected:
                    RewardBtn.interactable = false;
                    Debug.Log("按钮状态已完成，置灰（未完成，无图片）");
                    break;
                    case BtnState.Completed:
                    RewardBtn.interactable = true; 
                    Debug.Log("按钮状态未领取，启用按键功能（未完成，无图片）");
                    break;
            }
        }

        protected override void InitChild()
        {
          
        }
    }
}
