/*
 * Controller with an empty InitChild and no prefab attribute.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    public class DailyRecordItemController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
