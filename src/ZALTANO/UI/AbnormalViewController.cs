/*
 * Controller tagged with the UI/TIP_UP_UI/AbnormalView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UP_UI/AbnormalView", 1)]
    public class AbnormalViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
