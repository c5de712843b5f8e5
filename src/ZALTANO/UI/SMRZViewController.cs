/*
 * Controller tagged with the UI/TOP_UI_UP/SMRZView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/SMRZView", 1)]
    public class SMRZViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
