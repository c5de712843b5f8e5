/*
 * Runs a generic popup that plays an ad for a reward. An EVENT_GAME_RECORDENENT message supplies
 * the reward action, an optional close action, the ad event type, the callback type and the art
 * type. The record button plays that ad, and its callback runs the reward action and closes the
 * view. Show turns all four background pieces off, and changebg turns on those that match the art
 * type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.Message;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/CommonADView", 0)]
    public class CommonADView : ViewBase
    {
        private Action m_Action;
        private Action m_CloseAction;
        private sEventType m_sEventType;
        VideoRewardCallBackType videoRewardCallBackType;
        CommonAdType adType;
        private Transform Dawei;
        private Transform Epic;
        private Transform EpicFix;
        private Transform DaweiFix;
        private UnityEngine.U2D.SpriteAtlas sprites;

        protected override void InitChild()
        {
            sprites = Resources.Load<UnityEngine.U2D.SpriteAtlas>("Sprite/CommonAd");
            ExtendUtil.ButtonAction(Util.Get("parent/CloseBtn").Btn, Close, false, true, UIAduio.CloseBtn);
            ExtendUtil.ButtonAction(Util.Get("parent/RecordBtn").Btn, ClickRecord, true, true, null);
            Dawei = Util.Get("parent/Dawei").RectTrans;
            DaweiFix = Util.Get("parent/DaweiFix").RectTrans;
            Epic = Util.Get("parent/Epic").RectTrans;
            EpicFix = Util.Get("parent/EpicFix").RectTrans;
            MessageManager.Inst.AddListener(EventMsgID.EVENT_GAME_RECORDENENT, CallBackFun);
        }

        public override void Show()
        {
            ADMgr.PlayTopBanner(BannerHeightType.Mid);
            base.Show();
            Dawei.gameObject.SetActive(false);
            DaweiFix.gameObject.SetActive(false);
            Epic.gameObject.SetActive(false);
            EpicFix.gameObject.SetActive(false);
        }

        public override void Hide()
        {
            base.Hide();
            ADMgr.HideBanner(BannerHeightType.Mid);
        }
        private void Close()
        {
            UIManager.Inst.HideView("UI/TOP_UI/CommonADView");
            // The close action runs after the hide request. It stays set until a later message
            // replaces it with a non-null action.
            m_CloseAction?.Invoke();
        }

        private void ClickRecord()
        {

            ADMgr.PlayAD(m_sEventType, videoRewardCallBackType, AdCallBackRecord);
        }

        private void AdCallBackRecord(RewardVideoCheckBack obj)
        {
            // m_Action is cleared after use, so a repeated ad callback does nothing until a new
            // message arrives.
            m_Action?.Invoke();
            UIManager.Inst.HideView("UI/TOP_UI/CommonADView");
            m_Action = null;
        }

        private void CallBackFun(object[] obj)
        {
            m_Action = obj[0] as Action;
            // With five or more arguments the art type comes from index 4. Otherwise the value at
            // index 3 serves as both the art type and the callback type.
            if(obj.Length>=5)
            {
                adType = (CommonAdType)(int)obj[4];
                Debug.Log(adType);
            }
            else
            {
                adType = (CommonAdType)(int)obj[3];
                Debug.Log(adType);
            }
            changebg();
            if (obj.Length > 1 && obj[1] != null)
            {
                m_CloseAction = obj[1] as Action;
            }
            m_sEventType = (sEventType)obj[2];
            videoRewardCallBackType = (VideoRewardCallBackType)obj[3];
        }
        /// <summary>
        /// DAWEIWANG shows both Dawei pieces, EPIC shows both Epic pieces and NULL shows only
        /// EpicFix. Any other value leaves all four hidden, as Show set them.
        /// </summary>
        private void changebg()
        {
            switch(adType)
            {
                case CommonAdType.DAWEIWANG:
                    Dawei.gameObject.SetActive(true);
                    DaweiFix.gameObject.SetActive(true);
                    break;
                case CommonAdType.EPIC:
                    Epic.gameObject.SetActive(true);
                    EpicFix.gameObject.SetActive(true);
                    break;
                case CommonAdType.NULL:
                    EpicFix.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
