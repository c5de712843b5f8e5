/*
 * Controller tagged with the UI/MIDDLE_UI/FoodStallView prefab path and no child setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/FoodStallView", 1)]
    public class FoodStallViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
