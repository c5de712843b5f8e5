/*
 * Controller tagged with the UI/TOP_UI/TurnRewardView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/TurnRewardView", 1)]
    public class TurnRewardViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
