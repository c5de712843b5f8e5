/*
 * Controller tagged with the UI/TOP_UI_UP/SMRZQUITView prefab path and no child setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/SMRZQUITView", 1)]
    public class SMRZQUITViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
