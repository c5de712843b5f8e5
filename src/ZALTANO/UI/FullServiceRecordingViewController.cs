/*
 * Controller tagged with the UI/MIDDLE_UI/FullServiceRecordingView prefab path; its InitChild does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/FullServiceRecordingView", 1)]
    public class FullServiceRecordingViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
