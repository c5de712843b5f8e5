/*
 * Controller tagged with the UI/TOP_UI/FeedingView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/FeedingView", 1)]
    public class FeedingViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
