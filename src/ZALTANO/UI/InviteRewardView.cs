/*
 * View bound to the InviteRewardView prefab at priority 0. On init it finds the count text, wires
 * the close button and listens for EVENT_GAME_INVITEREWARD, writing the first message argument
 * into the count text.
 */
using UnityEngine.UI;

namespace ZALTANO.UI
{
    /// <summary>
    /// 邀请有礼页面：显示已邀请的好友数
    /// </summary>
    [BindPrefab("UI/MIDDLE_UI/InviteRewardView", 0)]
    public class InviteRewardView : ViewBase
    {
        Text shareUserCount;
        protected override void InitChild()
        {
            // The child path must exist in the prefab for Util.Get to resolve it.
            shareUserCount = Util.Get("parent/CountTx").Text;
            // 关闭按钮
            ExtendUtil.ButtonAction(Util.Get("parent/CloseBtn").Btn,
                () =>
                {
                    // Uses the same path as the BindPrefab attribute; the two must stay in sync or
                    // the hide finds no cached view.
                    NormalSingleton<UIManager>.Inst.HideView("UI/MIDDLE_UI/InviteRewardView");
                }, false, true, UIAduio.CloseBtn);
            // Registered once, because UIManager runs InitChild only when it creates the view;
            // MessageManager has no removal, so the handler outlives a destroyed view.
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_INVITEREWARD, ShowCount);
        }

        void ShowCount(object[] obj)
        {
            // The dispatch must carry at least one argument; for example 12 shows "12".
            shareUserCount.text = obj[0].ToString();
        }
    }
}
