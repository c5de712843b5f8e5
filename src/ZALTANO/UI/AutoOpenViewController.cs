/*
 * Controller tagged with the UI/TOP_UI_UP/AutoOpenView prefab path and no child setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/AutoOpenView", 1)]
    public class AutoOpenViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
