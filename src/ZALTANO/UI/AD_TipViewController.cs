/*
 * Controller tagged with the UI/TOP_UI_UP/AD_TipView prefab path and no child setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/AD_TipView", 1)]
    public class AD_TipViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
