/*
 * Tip popup that keeps the stall item delivered by EVENT_GAME_SENDSTALLDATA and offers three
 * buttons: close, take the reward directly, or watch a rewarded ad. Both reward paths end in
 * CharacterOut, which calls CharacterOut on that stall item and then hides the view. GetStallData
 * must therefore run before either reward button is tapped. Show and Hide tie a mid-height top
 * banner to the time the view is open.
 */
using ZALTANO;
using ZALTANO.UI;
using ZALTANO.Message;
using Fram;
using UnityEngine.UI;
using UnityEngine;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/AD_TipView",0)]
    public class AD_TipView : ViewBase
    {
        /// <summary>
        /// Set only by GetStallData from the first message argument; the as cast leaves it null for
        /// any other argument type.
        /// </summary>
        GameStallItem GameStallItem;
        public Button AdReceiveBtn;
        protected override void InitChild()
        {
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_SENDSTALLDATA, GetStallData);
            UtilBtn();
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
        void UtilBtn()
        {
            Util.Get("parent/CloseBtn").Btn.ButtonAction(() =>
            {
                UIManager.Inst.HideView("UI/TOP_UI_UP/AD_TipView");
            }, false, true, UIAduio.CloseBtn);
            Util.Get("parent/Receive").Btn.ButtonAction(() =>
            {
                // CharacterOut is passed as the reward callback, so the stall item exits and the
                // view hides through the reward flow; PlayADQuanpin is then called on TopOnInit.
                RewardUtil.CommonGetRed(sEventType.CommonGetCows, CharacterOut, Vector3.zero, true);
                NormalSingleton<TopOnInit>.Inst.PlayADQuanpin();
            });
            AdReceiveBtn = Util.Get("parent/ADReceive").Btn;
            AdReceiveBtn.ButtonAction(() =>
            {
                // OutCallBack is handed to ADMgr as the reward callback, ignores the result object
                // and just calls CharacterOut.
                ADMgr.PlayAD(sEventType.RewardGetCows, VideoRewardCallBackType.Common, OutCallBack);
            });
        }
        #endregion

    
        //自身广告播放
        public bool PlaAD(System.Action action = null)
        {
            // Uses the FirstRewardVideo event instead of RewardGetCows, returns whatever PlayAD
            // reports, and finishes through the same OutCallBack.
            return ADMgr.PlayAD(sEventType.FirstRewardVideo, VideoRewardCallBackType.Common, OutCallBack);
        }

        void OutCallBack(RewardVideoCheckBack obj)
        {
            CharacterOut();
        }

        void GetStallData(params object[] obj)
        {
            GameStallItem = obj[0] as GameStallItem;
        }
        //人物退出
        void CharacterOut()
        {
            GameStallItem.CharacterOut();
            UIManager.Inst.HideView("UI/TOP_UI_UP/AD_TipView");
        }
    }
}
