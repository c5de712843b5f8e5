/*
 * Food stall panel with a close button. Through the message system it captures the GameStallItem
 * sent with EVENT_GAME_SHOWSTALLDATA, and RefreshStallData pushes new stall data into that
 * captured item.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.UI;
using ZALTANO.Message;
namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/FoodStallView")]
    public class FoodStallView : ViewBase
    {
        private GameStallItem gameStallItem;
        protected override void InitChild()
        {
            Util.Get("parent/Close").Btn.ButtonAction(() =>
            {
                UIManager.Inst.HideView("UI/MIDDLE_UI/FoodStallView");
            }, delay: false, clickAudio: UIAduio.CloseBtn);
            MessageManager.Inst.AddListener(EventMsgID.EVENT_GAME_SHOWSTALLDATA, ShowStallData);
        }
        private void ShowStallData(object[] obj)
        {
            gameStallItem = obj[0] as GameStallItem;
        }
        /// <summary>
        /// Relies on ShowStallData having run first, since gameStallItem is unset until that
        /// message arrives.
        /// </summary>
        private void RefreshStallData(FoodStall data)
        {
            gameStallItem.SetStallConfigData(data, true);
        }
    }
}
