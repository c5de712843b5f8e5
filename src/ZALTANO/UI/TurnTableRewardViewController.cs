/*
 * Controller tagged with the UI/TOP_UI/TurnTableRewardView prefab path; its InitChild does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/TurnTableRewardView", 1)]
    public class TurnTableRewardViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
