/*
 * Controller tagged with the UI/MIDDLE_UI/GameLoadingView prefab path; its InitChild does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/GameLoadingView", 1)]
    public class GameLoadingViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
