/*
 * Controller with no prefab attribute and an empty InitChild.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    public class FullServiceRecordItemParentController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
