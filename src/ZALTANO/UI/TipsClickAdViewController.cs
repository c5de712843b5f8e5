/*
 * Controller tagged with the UI/TIP_UP_UI/TipsClickAdView prefab path; its InitChild does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UP_UI/TipsClickAdView", 1)]
    public class TipsClickAdViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
