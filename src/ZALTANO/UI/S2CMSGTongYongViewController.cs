/*
 * Controller tagged with the UI/TOP_UI_UP/S2CMSGTongYongView prefab path; its InitChild does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/S2CMSGTongYongView", 1)]
    public class S2CMSGTongYongViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
