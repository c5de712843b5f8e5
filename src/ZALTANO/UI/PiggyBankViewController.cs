/*
 * Controller tagged with the UI/MIDDLE_UI/PiggyBankView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/PiggyBankView", 1)]
    public class PiggyBankViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
