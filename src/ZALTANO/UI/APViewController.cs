/*
 * Controller tagged with the UI/TOP_UI_UP/APView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/APView", 1)]
    public class APViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
