/*
 * Controller tagged with the UI/TOP_UI_UP/VerUpdateView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/VerUpdateView", 1)]
    public class VerUpdateViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
