/*
 * Controller tagged with the UI/TIP_UI/PromptRefreshView prefab path; its InitChild does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UI/PromptRefreshView", 1)]
    public class ChipPromptRefreshViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
