/*
 * Controller tagged with the UI/TOP_UI/PersonalRecordingView prefab path; its InitChild does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/PersonalRecordingView", 1)]
    public class PersonalRecordingViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
