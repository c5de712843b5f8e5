/*
 * Controller for the UI/BASE_UI/MainView prefab; InitChild only looks up the WeiXInLogin button.
 */
using ZALTANO.Message;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    [BindPrefab("UI/BASE_UI/MainView", 1)]
    public class MainViewController : ControllerBase
    {
        InputField Account;
        InputField Password;
        Button WXLoginBtn;
        protected override void InitChild()
        {
            WXLoginBtn = Util.Get("WeiXInLogin").Btn;
        }
       
    }
}
