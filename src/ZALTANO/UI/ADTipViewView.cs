/*
 * Shows a top-layer popup that keeps a mid-height banner on screen while it is open. It has a
 * close button and a button that plays a diamond reward video. The banner is requested before the
 * base show and removed after the base hide, so it covers the whole time the popup is visible.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/ADTipView", 0)]
    public class ADTipViewView : ViewBase
    {
        protected override void InitChild()
        {
            UtilBtn();
        }

        public override void Show()
        {
            ADMgr.PlayTopBanner(BannerHeightType.Mid);
            base.Show();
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
                UIManager.Inst.HideView("UI/TOP_UI/ADTipView");
            }, false, true, UIAduio.CloseBtn);

            ExtendUtil.ButtonAction(Util.Get("parent/ADBtn").Btn, ()=> 
            {
                ADMgr.PlayAD(sEventType.GetDiamondRewardVideo, VideoRewardCallBackType.Common);
            }, true, true, null);
        }
    }
}
