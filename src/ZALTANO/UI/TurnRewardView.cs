/*
 * Popup that calls PlayBannerAndInt on Show and HideBanner on Hide. It closes through its close
 * button or through a Button on its own root object; either way it hides itself and opens
 * ExtraTurnTableView.
 */
using Fram;
using ZALTANO;
using ZALTANO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/TurnRewardView",0)]
    public class TurnRewardView : ViewBase
    {
        Image icon;
        Text num;
        protected override void InitChild()
        {
            UtilBtn();
        }
        public override void Show()
        {
            ADMgr.PlayBannerAndInt(out int height);
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
            ADMgr.HideBanner(true);
        }

        void UtilBtn()
        {
            Util.Get("parent/bg/CloseBtn").Btn.ButtonAction(CloseTip, false, true, UIAduio.CloseBtn);

            // The root Button reuses CloseTip but passes false as the third argument, where the
            // close button passes true.
            this.GetComponent<Button>().ButtonAction(CloseTip, false, false, UIAduio.CloseBtn);
        }

        void CloseTip()
        {
            UIManager.Inst.HideView("UI/TOP_UI/TurnRewardView");
            UIManager.Inst.ShowView("UI/TOP_UI/ExtraTurnTableView");
        }
    }
}
