/*
 * Controller tagged with the UI/TOP_UI/StallADView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/StallADView", 1)]
    public class StallADViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
