/*
 * Popup that holds a System.Action delivered through EVENT_GAME_AutoOpenView and runs it when the
 * player leaves. The close button hides the view, calls PlayADQuanpin and runs the action. The ad
 * button runs the action from the reward callback, or runs it at once when PlayAD returns false.
 * Show and Hide keep a mid-height top banner up while the view is open.
 */
using Fram;
using ZALTANO.Message;
using ZALTANO.UI;
using System;
using UnityEngine;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/AutoOpenView", 0)]
    public class AutoOpenView : ViewBase
    {
        System.Action click_Action;
        protected override void InitChild()
        {
            Util.Get("bg/close").Btn.ButtonAction(() =>
            {
                UIManager.Inst.HideView("UI/TOP_UI_UP/AutoOpenView");
                NormalSingleton<TopOnInit>.Inst.PlayADQuanpin();
                click_Action?.Invoke();
            }, false, true, UIAduio.CloseBtn);
            // click_Action runs in the reward callback if the ad completes, or right on the tap
            // when no ad plays.
            Util.Get("bg/ADBtn").AddButtonClick(() =>
                {
                    if (!ADMgr.PlayAD(sEventType.AutoPopUpWin, VideoRewardCallBackType.Common, CallBackFun))
                        click_Action?.Invoke();
                });
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_AutoOpenView, CallBackFun);
        }
        /// <summary>
        /// Message overload: stores the action for later taps and replaces any earlier one.
        /// </summary>
        void CallBackFun(params object[] obj)
        {
            click_Action = obj[0] as System.Action;
        }
        /// <summary>
        /// Reward overload passed to PlayAD; it hides the view itself before running the stored
        /// action.
        /// </summary>
        void CallBackFun(RewardVideoCheckBack obj)
        {
            UIManager.Inst.HideView("UI/TOP_UI_UP/AutoOpenView");
            click_Action?.Invoke();
        }

        #region UI
        public override void Show()
        {
            ADMgr.PlayTopBanner(BannerHeightType.Mid);
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
            ADMgr.HideBanner(BannerHeightType.Mid, true);
        }
        #endregion
    }

}
