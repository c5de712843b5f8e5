/*
 * Permission prompt: InitChild saves 1 under ANDROIDPERMISSION, and the right button hides the
 * view and calls InitOaid on the OAIDHelper that arrived through EVENT_AP.
 */
using ZALTANO.Message;
using UnityEngine;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/APView", 0)]
    public class APView : ViewBase
    {
        OAIDHelper oadiSdk;
        protected override void InitChild()
        {
            NormalSingleton<DataManager>.Inst.SaveIntValue("ANDROIDPERMISSION", 1);
            Util.Get("bg/rightBtn").AddButtonClick(GetAPFun);
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_AP, InitCallBack);
        }

        void InitCallBack(params object[] obj)
        {
            // GetAPFun depends on this having run first; the as cast leaves oadiSdk null for any
            // other argument type.
            oadiSdk = obj[0] as OAIDHelper;
        }

        void GetAPFun()
        {
            UIManager.Inst.HideView("UI/TOP_UI_UP/APView");
            oadiSdk.InitOaid();
        }
    }
}
