using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    /// <summary>
    /// Bound to the MIDDLE_UI GuideTJHCRewardView prefab; no child setup needed.
    /// </summary>
    [BindPrefab("UI/MIDDLE_UI/GuideTJHCRewardView", 1)]
    public class GuideTJHCRewardViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
