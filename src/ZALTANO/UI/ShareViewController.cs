/*
 * Controller tagged with the UI/MIDDLE_UI/ShareView prefab path; its InitChild does nothing.
 */
using ZALTANO.Message;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/ShareView", 1)]
    public class ShareViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
