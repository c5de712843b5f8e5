/*
 * Controller tagged with the UI/TOP_UI/ExtraTurnTableView prefab path; its InitChild does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/ExtraTurnTableView", 1)]
    public class ExtraTurnTableViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
