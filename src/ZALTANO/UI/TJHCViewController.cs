/*
 * Controller tagged with the UI/MIDDLE_UI/TJHCView prefab path and no child setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/TJHCView", 1)]
    public class TJHCViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
