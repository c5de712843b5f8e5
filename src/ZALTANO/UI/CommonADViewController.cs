/*
 * Controller tagged with the UI/TOP_UI/CommonADView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/CommonADView", 1)]
    public class CommonADViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
