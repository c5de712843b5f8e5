/*
 * Controller tagged with the UI/MIDDLE_UI/DailyTaskView prefab path and no child setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/DailyTaskView", 1)]
    public class DAilyTaskViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
