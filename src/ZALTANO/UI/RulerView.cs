/*
 * View whose only wiring is a close button that hides the view by its prefab path and plays the
 * close-button sound.
 */
using ZALTANO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/RulerView",0)]
    public class RulerView : ViewBase
    {
        public Button Close;
        protected override void InitChild()
        {
            Close = Util.Get("parent/CloseBtn").Btn;
            Close.ButtonAction(() =>
            {
                UIManager.Inst.HideView("UI/TOP_UI_UP/RulerView");
            }, false, true, UIAduio.CloseBtn);
        }
    }
}
