/*
 * Controller tagged with the UI/TOP_UI_UP/RulerView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/RulerView", 1)]
    public class RulerViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
