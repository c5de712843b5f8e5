/*
 * Controller tagged with the UI/MIDDLE_UI/TiXianView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/TiXianView", 1)]
    public class TiXianViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
