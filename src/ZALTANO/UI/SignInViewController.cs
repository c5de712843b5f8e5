/*
 * Controller tagged with the UI/MIDDLE_UI/SignInView prefab path and no child setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/SignInView", 1)]
    public class SignInViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
