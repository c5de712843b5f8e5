/*
 * Shows exactly one of three abnormal-state panels whenever the EVENT_ILLEGALUSER message arrives,
 * and hides the other two. InitChild first builds the three panel items and then registers the
 * listener. The message payload is an object array: its first element is a HiddenErrorType as an
 * int, and its second element is handed to the chosen panel. Show also hides the banner ad when
 * one is present.
 */
using ZALTANO.Message;
using ZALTANO.Message.Payload.Common;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UP_UI/AbnormalView", 0)]
    public class AbnormalView : ViewBase
    {
        AbnormalWarnningItem warnning;
        AbnormalTimeItem abResetTime;
        AbnormalItem abNotGame;

        protected override void InitChild()
        {
            // The items are created before the listener is added, so a message always finds all
            // three panels already set up.
            InitComponent();
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_ILLEGALUSER, CallBackFun);
        }
        public override void Show()
        {
            base.Show();
            if (Fram.Global.Inst.isHaveBanner)
            {
                ADMgr.HideBanner(true);
            }
        }

        void CallBackFun(object[] obj)
        {
            OpenView(obj);
        }

        void InitComponent()
        {

            warnning = Util.Get("Warnningbg").Add<AbnormalWarnningItem>();
            abResetTime = Util.Get("AbnormalTimebg").Add<AbnormalTimeItem>();
            abNotGame = Util.Get("Abnormalbg").Add<AbnormalItem>();
            // Each item gets InitBase and then InitChild, called here in that order right after it
            // is added.
            warnning.InitBase();
            warnning.InitChild();
            abResetTime.InitBase();
            abResetTime.InitChild();
            abNotGame.InitBase();
            abNotGame.InitChild();
        }

        void OpenView(object[] obj)
        {
            // obj[0] must unbox to int. Types not listed fall to default and leave every panel as
            // it was.
            switch ((int)obj[0])
            {
                case (int)HiddenErrorType.GMRecode:
                    abResetTime.HideView();
                    abNotGame.HideView();
                    warnning.ShowView();
                    warnning.ShowContent(obj[1]);
                    break;
                case (int)HiddenErrorType.RankResetError:
                    warnning.HideView();
                    abNotGame.HideView();
                    abResetTime.ShowView();
                    abResetTime.ShowContent(obj[1]);
                    break;
                // Both of these error types use the same not-game panel.
                case (int)HiddenErrorType.LeftOutGame:
                case (int)HiddenErrorType.WeChatChangeApp:
                    warnning.HideView();
                    abResetTime.HideView();
                    abNotGame.ShowView();
                    abNotGame.ShowContent(obj[1]);
                    break;
                default:
                    break;
            }
        }
    }
}
