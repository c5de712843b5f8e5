/*
 * Prefab-bound chip panel. Closing it hides the view and calls LoadMgr.NextStep, so the loader's
 * step sequence continues only after the player dismisses it. The ruler button opens the ruler
 * view on top, and the scroll content transform is cached in Grid. Show only defers to the base.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/ChipView")]
    public class ChipView : ViewBase
    {


        Transform Grid;
        public Button CloseBtn;
        public Button RulerBtn;
        protected override void InitChild ()
        {
            CloseBtn = Util.Get("parent/CloseBtn").Btn;
            CloseBtn.ButtonAction(() =>
            {
                UIManager.Inst.HideView("UI/MIDDLE_UI/ChipView");
                LoadMgr.Inst.NextStep();
            },delay: false, clickAudio: UIAduio.CloseBtn);

            RulerBtn = Util.Get("parent/RulerBtn").Btn;
            RulerBtn.ButtonAction(() =>
            {
                UIManager.Inst.ShowView("UI/TOP_UI_UP/RulerView");
            }, delay: false, clickAudio: UIAduio.CloseBtn);
            Grid = Util.Get("parent/Middle/Viewport/Content").RectTrans;
        }
        public override void Show ()
        {
            base.Show();

        }





    }
}
