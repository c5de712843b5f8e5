/*
 * Controller tagged with the UI/TOP_UI_UP/S2CMSGView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/S2CMSGView", 1)]
    public class S2CMSGViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
