/*
 * Piggy bank panel showing two red-currency amounts from CurrencyManager: PoxRed in the today text
 * and TxPoxRed in the last-day text. Show plays a mid banner before showing, and Hide hides it
 * afterwards. The record button claims the last-day amount through GetPoxRed, and the close button
 * hides the view and advances the loader step.
 */
using ZALTANO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/PiggyBankView")]
    public class PiggyBankView : ViewBase
    {
        Text today, lastday;
        int todayred, lastdared;
        public Button CloseBtn;
        public Button RewardBtn;

        protected override void InitChild()
        {
            HideTweener = true;
            RewardBtn = Util.Get("parent/recordBtn").Btn;
            RewardBtn.ButtonAction(GetPoxRed);
            CloseBtn = Util.Get("parent/CloseBtn").Btn;
            CloseBtn.ButtonAction(() =>
            {
                UIManager.Inst.HideView("UI/MIDDLE_UI/PiggyBankView");
                LoadMgr.Inst.NextStep();
            }, delay: false, clickAudio: UIAduio.CloseBtn);
            today = Util.Get("parent/todayredTx").Text;
            lastday = Util.Get("parent/lastdayredTx").Text;
        }
        void ShowRed()
        {
            // Both amounts are truncated to whole numbers, both for display and for the claim
            // amount.
            todayred = (int)CurrencyManager.Inst.PoxRed;
            lastdared = (int)CurrencyManager.Inst.TxPoxRed;
            today.text = todayred.ToString();
            lastday.text = lastdared.ToString();
        }
        public override void Show()
        {
            ADMgr.PlayTopBanner(BannerHeightType.Mid);
            base.Show();
            ShowRed();
        }
        public override void Hide()
        {
            base.Hide();
            ADMgr.HideBanner(BannerHeightType.Mid, true);
        }
        public void GetPoxRed()
        {
            var list = new System.Collections.Generic.List<AniParams>();
            AniParams aniPradata = new AniParams();
            aniPradata.collectType = UICurrencyCollect.CollectType.Red;
            // The claim amount is taken from lastdared before GetRed and ShowRed refresh it, so
            // the animation shows the pre-claim value; with 0, no animation plays and the view
            // stays open.
            aniPradata.valueCount = lastdared;
            list.Add(aniPradata);
            ADMgr.SendType(sEventType.GetTxPotRed);
            PiggyBankMgr.Inst.GetRed();
            ShowRed();
            if (aniPradata.valueCount > 0)
            {
                UIAniTools.Inst.PlayUIAnimation(list, base.gameObject.transform.position, false);
                UIManager.Inst.HideView("UI/MIDDLE_UI/PiggyBankView");
            }
        }
    }
}
