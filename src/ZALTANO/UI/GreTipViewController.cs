using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    /// <summary>
    /// Controller bound to the TIP_UI GreTipView prefab; no child setup needed.
    /// </summary>
    [BindPrefab("UI/TIP_UI/GreTipView", 1)]
    public class GreTipViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
