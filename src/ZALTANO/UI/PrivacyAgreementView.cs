/*
 * Shows the privacy agreement popup and stores the player's answer. Agreeing through HideBtn hides
 * the view, runs the close action from the EVENT_PA_USER message and saves GETPriv as 1. The exit
 * button saves 2 and quits. Two other buttons fade in a description panel showing one of two web
 * pages, and that panel's close button fades it out again.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.Message;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TIP_UP_UI/PrivacyAgreementView", 0)]
    public class PrivacyAgreementView : ViewBase
    {
        private Text APDes;
        private Button APBtn, HideBtn, CloseBtn, exitbtn,yhxyBTN;
        private Toggle ReadToggle;
        private Tween tween;
        private UserInfoWebView userInfoWebView;
        private CanvasGroup userInfoWebViewCanvasGroup;
        private RectTransform contentSize;
        private RectTransform desTex;
        private Action actionClose;
        protected override void InitChild()
        {
            InitComponent();
            MessageManager.Inst.AddListener(EventMsgID.EVENT_PA_USER, ShowPA);
        }
        void ShowPA(object[] obj)
        {
            if (obj.Length >= 1 && obj[0] != null)
            {
                Debug.Log(string.Format("{0}: {1} ***********  {2}",this.GetType(),APDes,obj[0]));
            }
            // Sets the scroll content height to the agreement text's height, with x set to 0, so
            // the scrollable area fits the text.
            var vec2 = Vector2.zero;
            vec2.y = desTex.sizeDelta.y;
            Debug.Log(string.Format("{0}: {1}", this.GetType(), desTex.sizeDelta.y));
            contentSize.sizeDelta = vec2;
            // The close action is taken only from a second argument; otherwise the previous one is
            // kept.
            if (obj.Length > 1)
            {
                actionClose = obj[1] as Action;
            }
        }
        private void InitComponent()
        {
            APDes = Util.Get("bg/Middle/Viewport/Content/APDes").Text;
            desTex = Util.Get("bg/Middle/Viewport/Content/APDes").RectTrans;
            APBtn = Util.Get("bg/APBtn").Btn;
            yhxyBTN= Util.Get("bg/YHXYBtn").Btn;
            CloseBtn = Util.Get("Description/closeWeb").Btn;
            exitbtn = Util.Get("bg/CloseBtn").Btn;
            HideBtn = Util.Get("bg/HideBtn").Btn;
            ReadToggle = Util.Get("bg/IsonAP").Get<Toggle>();
            userInfoWebView = Util.Get("Description").Get<UserInfoWebView>();
            userInfoWebViewCanvasGroup = Util.Get("Description").Get<CanvasGroup>();
            contentSize = Util.Get("bg/Middle/Viewport/Content").Get<RectTransform>();
            ExtendUtil.ButtonAction(HideBtn, ReadSuccess, true, true, null);
            ExtendUtil.ButtonAction(APBtn, Read, true, false, null);
            ExtendUtil.ButtonAction(yhxyBTN, Readyhxy, true, false, null);
            ExtendUtil.ButtonAction(CloseBtn, ClosePA, true, true, null);
            ExtendUtil.ButtonAction(exitbtn, Exit, true, true, null);
            // The description panel starts hidden. Read and Readyhxy show it, and ClosePA hides it
            // again.
            SetCanvasGroup(0);
        }

        private void ClosePA()
        {
            SetCanvasGroup(0);
            userInfoWebView.Close();
        }
        private void Exit()
        {
            // The choice is saved before the quit call so it is stored on this exit.
            DataManager.Inst.SaveIntValue("GETPriv", 2);
            GameManager.Inst.QuitApplicationGame();
            Debug.Log("退出游戏");
        }
        private void Read()
        {
            Debug.Log("退出游戏");
            SetCanvasGroup(1);
            userInfoWebView.Show();
        }
        private void Readyhxy()
        {
            Debug.Log("退出游戏111");
            SetCanvasGroup(1);
            userInfoWebView.ShowYHXY();
        }
        private void ReadSuccess()
        {
            UIManager.Inst.HideView("UI/TIP_UP_UI/PrivacyAgreementView");
            if (actionClose != null)
                actionClose();
            DataManager.Inst.SaveIntValue("GETPriv", 1);
        }

        private void SetCanvasGroup(float value)
        {
            // A value of 0 hides the description panel's canvas group and 1 shows it.
            CanvasGroupUtil.DoFade(userInfoWebViewCanvasGroup, value, 0, true);
        }
    }
}
