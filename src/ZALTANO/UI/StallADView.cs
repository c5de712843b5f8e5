/*
 * Stall ad prompt set up by EVENT_GAME_RECORDENENT. CallBackFun stores the reward action, an
 * optional close action, the event type and the callback type, and picks the upgrade or unlock
 * text. The ad button plays the ad with the stored values, and AdCallBackRecord runs the reward
 * action, hides the view and drops the action. Closing hides the view and runs the close action. A
 * mid-height top banner is kept up while the view is shown.
 */
using Fram;
using ZALTANO.Message;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{

    [BindPrefab("UI/TOP_UI/StallADView",0)]

    public class StallADView : ViewBase
    {
        Button CloseBtn;
        Button ADBtn;
        Text Msg, Title, BtnText;
        /// <summary>
        /// Set to null after each reward, so any later callback runs nothing until CallBackFun sets
        /// it again.
        /// </summary>
        System.Action m_Action;
        /// <summary>
        /// Never cleared, so it keeps the close action from the last message that had a non-null
        /// second argument.
        /// </summary>
        System.Action m_CloseAction;
        sEventType m_sEventType;
        VideoRewardCallBackType videoRewardCallBackType;
        CommonAdType adType;
        protected override void InitChild()
        {
            CloseBtn = Util.Get("parent/CloseBtn").Btn;
            ADBtn = Util.Get("parent/AdBtn").Btn;
            Msg = Util.Get("parent/Msg").Text;
            Title = Util.Get("parent/Title").Text;
            BtnText = Util.Get("parent/AdBtn/Text").Text;
            CloseBtn.ButtonAction(Close, false, true, UIAduio.CloseBtn);
            ADBtn.ButtonAction(ClickRecord, true);
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_RECORDENENT, CallBackFun);
        }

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

        void Close()
        {
            UIManager.Inst.HideView("UI/TOP_UI/StallADView");
            m_CloseAction?.Invoke();
        }

        void ClickRecord()
        {
            ADMgr.PlayAD(m_sEventType, videoRewardCallBackType, AdCallBackRecord);
        }

        void AdCallBackRecord(RewardVideoCheckBack obj)
        {

            // The action runs before the view hides and is dropped afterwards.
            m_Action?.Invoke();
            UIManager.Inst.HideView("UI/TOP_UI/StallADView");
            m_Action = null;

        }

        void CallBackFun(params object[] obj)
        {
            m_Action = obj[0] as System.Action;
            // With five or more arguments the ad type comes from index 4; otherwise index 3 is
            // cast to CommonAdType, and that same value is read below as the callback type.
            if (obj.Length >= 5)
            {
                adType = (CommonAdType)(int)obj[4];
                Debug.Log(adType);
            }
            else
            {
                adType = (CommonAdType)(int)obj[3];
                Debug.Log(adType);
            }
            // SetMsg runs as soon as adType is set, before the remaining fields are read.
            SetMsg();
            // If the second argument is missing or null, the earlier close action stays in place.
            if (obj.Length > 1 && obj[1] != null)
            {
                m_CloseAction = obj[1] as System.Action;
            }
            // Indexes 2 and 3 are unboxed directly, so every message needs at least four
            // arguments.
            m_sEventType = (sEventType)obj[2];
            videoRewardCallBackType = (VideoRewardCallBackType)obj[3];
        }
        //自动给UI赋值
        void SetMsg()
        {
            // Any other ad type leaves the texts from the previous message unchanged.
            switch (adType)
            {
                case CommonAdType.STALLUP:
                    Title.text = "升级摊位";
                    Msg.text = "观看广告升级摊位！\n" + "摊位升级会缩短顾客的进食时间！\n" + "摊位最高可升至5级哦！";
                    BtnText.text = "升级";
                    break;
                case CommonAdType.STALLUNLOCK:
                    Title.text = "解锁摊位";
                    Msg.text = "解锁摊位可招待更多顾客！\n" + "扩展你的美食街吧！";
                    BtnText.text = "解锁";
                    break;
                default:
                    break;
            }
        }
    }

}
