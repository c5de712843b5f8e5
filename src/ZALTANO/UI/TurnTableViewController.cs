/*
 * Starts a mid-height top banner ad before the turn-table view is shown, and hides the banner
 * after the view is hidden, so the ad's lifetime matches the view's.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/TurnTableView", 1)]
    public class TurnTableViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }

        public override void Show()
        {
            ADMgr.PlayTopBanner(BannerHeightType.Mid);
            base.Show();
        }
        public override void Hide()
        {
            base.Hide();
            ADMgr.HideBanner(true);
        }
    }
}
