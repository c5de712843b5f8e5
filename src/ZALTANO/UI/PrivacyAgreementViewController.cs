/*
 * Controller tagged with the UI/TIP_UP_UI/PrivacyAgreementView prefab path; its InitChild does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UP_UI/PrivacyAgreementView", 1)]
    public class PrivacyAgreementViewController : ControllerBase
    {
        protected override void InitChild()
        {
        }
    }
}
