/*
 * Static tip panel whose only behaviour is a close button that hides this view by its prefab path
 * and plays the close-button sound.
 */
namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UI/GreTipView", 0)]
    public class GreTipView : ViewBase
    {
        protected override void InitChild()
        {
            // 关闭按钮
            ExtendUtil.ButtonAction(Util.Get("parent/CloseBtn").Btn,
                () =>
                {
                    NormalSingleton<UIManager>.Inst.HideView("UI/TIP_UI/GreTipView");
                }, false, true, UIAduio.CloseBtn);
        }

    }
}
