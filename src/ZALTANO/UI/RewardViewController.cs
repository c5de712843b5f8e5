/*
 * Controller tagged with the UI/TOP_UI/RewardView prefab path and no child setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/RewardView", 1)]
    public class RewardViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
