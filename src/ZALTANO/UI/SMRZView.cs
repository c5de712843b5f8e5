/*
 * Sends the typed name and ID-card number, together with the user token, to the getSMRZData
 * address, then branches on the Adult value in the reply. A reply of 0 swaps this view for
 * SMRZQUITView, and -1 asks the user to try again. A reply of 1 hides the view and copies stored
 * user data into Global and TimeUtil. It then may hand off to TopOn setup, the invite request and
 * game loading.
 */
using Fram;
using ZALTANO.Message;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI_UP/SMRZView", 0)]
    public class SMRZView : ViewBase
    {
        Button ok;
        InputField nameT;
        InputField idT;
        protected override void InitChild()
        {
            nameT = Util.Get("bg/name/InputField").IField;
            idT = Util.Get("bg/idcard/InputField").IField;
            ok = Util.Get("bg/rightBtn").Btn;
            ok.ButtonAction(SMRZ);
        }
        public void SMRZ()
        {
            // The button stays disabled while the request is pending. Only the -1 reply turns it
            // back on, so a reply of 0, 1 or any other value leaves it off.
            ok.interactable = false;
            string tempUrl = (SAccount.getSMRZData + UserCustom.GetUser_TokenID() + "&realName=" + nameT.text + "&IDcode=" + idT.text);
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(tempUrl, SMRZCallBack);
        }
        private void SMRZCallBack(HttpCallBackArgs args)
        {
            SMRZData sMRZData = args.Json2TFirst<SMRZData>();
            // Values other than 0, 1 and -1 match the default case and do nothing.
            switch (sMRZData.Adult)
            {
                case 0:
                    NormalSingleton<UIManager>.Inst.HideView("UI/TOP_UI_UP/SMRZView");
                    NormalSingleton<UIManager>.Inst.ShowView("UI/TOP_UI_UP/SMRZQUITView");
                    break;
                case -1:
                    // On a mismatch, both fields are cleared and the button is re-enabled so the
                    // user can submit again.
                    NormalSingleton<UIManager>.Inst.ShowTip("身份信息不匹配，请重试");
                    nameT.text = null;
                    idT.text = null;
                    ok.interactable = true;
                    break;
                case 1:
                    #region 成年调取配置
                    NormalSingleton<UIManager>.Inst.HideView("UI/TOP_UI_UP/SMRZView");
                    int status = NormalSingleton<Global>.Inst.userData.sUserData.status;
                    Dictionary<string, string> popUpContent = NormalSingleton<Global>.Inst.userData.sUserData.popUpContent;
                    // When CheckUserStatus returns true, the TopOn data, invite and loading steps
                    // below are skipped.
                    bool isShowNotice = NormalSingleton<GameViewTool>.Inst.CheckUserStatus(status, popUpContent);
                    NormalSingleton<Global>.Inst.SetChannelTopOn();
                    // long.Parse throws if ServerTime or LastLoginTime is not a numeric string,
                    // which would stop this branch before loading starts.
                    TimeUtil.currentServerTime = long.Parse(NormalSingleton<Global>.Inst.userData.sUserData.ServerTime);
                    TimeUtil.lastLoginTime = long.Parse(NormalSingleton<Global>.Inst.userData.sUserData.LastLoginTime);
                    NormalSingleton<Global>.Inst.rewardRedCount = NormalSingleton<Global>.Inst.userData.sUserData.RewardRedCount;
                    Debug.Log("调去配置 " + NormalSingleton<Global>.Inst.userData.sUserData.UserID);
                    if (!isShowNotice)
                    {
                        // The TopOn setup, invite request and loading run only when
                        // IsNotHaveClientData is false.
                        if(!NormalSingleton<Global>.Inst.IsNotHaveClientData)//后端下发为空  
                        {
                            NormalSingleton<TopOnInit>.Inst.SetCustomData(//后端下发数据
                            NormalSingleton<Global>.Inst.userData.sUserData.quality,
                            NormalSingleton<Global>.Inst.userData.sUserData.RiskLevel,
                            NormalSingleton<Global>.Inst.userData.sUserData.customfield1,
                            NormalSingleton<Global>.Inst.userData.sUserData.customfield2,
                            NormalSingleton<Global>.Inst.userData.sUserData.customfield3
                            );
                            RequestWeb.RequestInvite();
                            GameLoading.LoadLoading();
                        }
                    }

                    #endregion
                    break;
                default:
                    break;
            }
        }
    }
}
