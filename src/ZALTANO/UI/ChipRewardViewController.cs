/*
 * Controller tagged with the UI/TOP_UI/ChipRewardView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/ChipRewardView", 1)]
    public class ChipRewardViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
