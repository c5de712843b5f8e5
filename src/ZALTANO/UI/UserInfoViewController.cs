/*
 * Controller tagged with the UI/MIDDLE_UI/UserInfoView prefab path; InitChild is empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/UserInfoView", 1)]
    public class UserInfoViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
