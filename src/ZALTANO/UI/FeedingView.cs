/*
 * Runs a tap-to-fill feeding meter. Each tap on Feed adds 10% to a fill bar that drains on its
 * own, and reaching 65% opens an ad view of type DAWEIWANG with the two actions taken from the
 * EVENT_GAME_DWWUSEDEVENT message. The close button hides the view and runs the close action.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.Message;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/FeedingView", 0)]
    public class FeedingView : ViewBase
    {
        private Text progressTx;
        private System.Action actionUsed;
        private System.Action actionClose;
        private Image valueimg;

        protected override void InitChild()
        {
            progressTx = Util.Get("parent/progress/progressTx").Text;
            valueimg = Util.Get("parent/progress/Area/Fill").Img;

            UtilBtn();
            MessageManager.Inst.AddListener(EventMsgID.EVENT_GAME_DWWUSEDEVENT, CallBackFun);
        }
        private void CallBackFun(object[] obj)
        {
            // Index 0 holds the action for a completed feed and index 1 the close action; both are
            // passed on to the ad view.
            actionUsed = obj[0] as System.Action;
            actionClose = obj[1] as System.Action;
        }
        public override void Show()
        {
            ADMgr.PlayTopBanner(BannerHeightType.Mid);
            base.Show();
            valueimg.fillAmount = 0;
        }

        public override void Hide()
        {
            base.Hide();
            ADMgr.HideBanner(BannerHeightType.Mid);

        }

        private void UtilBtn()
        {
            ExtendUtil.ButtonAction(Util.Get("parent/CloseBtn").Btn, () =>
            {
                UIManager.Inst.HideView("UI/TOP_UI/FeedingView");
                actionClose?.Invoke();
            }, false, true, UIAduio.CloseBtn);

            ExtendUtil.ButtonAction(Util.Get("parent/Feed").Btn, Feeding, true, true, null);
        }

        void Feeding()
        {
            if (valueimg.fillAmount < 1)
            {
                // Image.fillAmount is clamped to 0..1, so the bar cannot go past full.
                valueimg.fillAmount += 0.1f;
                progressTx.text = ((valueimg.fillAmount * 100).ToString())+"%";
            }
            // Without draining, the seventh tap from empty reaches 0.7 and triggers the ad;
            // draining between taps can make more taps necessary.
            if (valueimg.fillAmount >= 0.65)
            {
                NormalSingleton<GameViewTool>.Inst.ShowActionADView(sEventType.GetCrab, VideoRewardCallBackType.Common, actionUsed, actionClose, CommonAdType.DAWEIWANG);
                valueimg.fillAmount = 0;
            }
        }

        private void Update()
        {
            if (valueimg.fillAmount > 0)
            {
                // Drains 0.2 per second, so a full bar empties in 5 seconds.
                valueimg.fillAmount -= Time.deltaTime * 0.2f;//加速后，进度条会衰减
            }
            // Rewritten every frame with no decimals, replacing the text that Feeding sets.
            progressTx.text = (valueimg.fillAmount * 100).ToString("f0") + "%";
        }
    }

}
