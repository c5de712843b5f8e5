/*
 * Controller tagged with the UI/MIDDLE_UI/DailyRecordView prefab path; its InitChild does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/DailyRecordView", 1)]
    public class DailyRecordViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
