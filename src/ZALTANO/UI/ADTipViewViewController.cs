/*
 * Controller tagged with the UI/TOP_UI/ADTipView prefab path; its InitChild does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/ADTipView", 1)]
    public class ADTipViewViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
