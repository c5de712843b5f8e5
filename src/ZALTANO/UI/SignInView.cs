/*
 * Sign-in panel for days 0 to 6, driven by gSignInDay. On open it scrolls the list to the current
 * day and marks each day item as claimed, current or upcoming. Watching an ad through ADMgr.PlayAD
 * leads to ClickAD, which rewards the current item, advances gSignInDay, stamps the time and saves
 * local and remote data. ClickAD then hides the view and moves LoadMgr to its next step. Closing
 * without claiming also hides the view and advances LoadMgr.
 */
using Fram;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/SignInView", 0)]
    public class SignInView : ViewBase
    {
        Image redimg;
        Text Daytext;
        Button WathchAD;
        Button Close;
        RectTransform trans;

        float Posx;
        float x;
        protected override void InitChild()
        {
            WathchAD = Util.Get("parent/WatchAD").Btn;
            ExtendUtil.ButtonAction(WathchAD,
                () => 
                {
                    // ClickAD runs only as the ad callback, not directly on the click.
                    ADMgr.PlayAD(sEventType.SignIn, VideoRewardCallBackType.Common ,ClickAD);
                }
            );
            Close = Util.Get("parent/Close").Btn;
            ExtendUtil.ButtonAction(Close,CloseSign, false, true, UIAduio.CloseBtn);
            trans = Util.Get("parent/SignList/Viewport/Content").RectTrans;
            Showitem();
        }

        private void ClickAD(RewardVideoCheckBack obj)
        {
            // Looks for the item that SetUsed marked as chosen but unclaimed, which is the one
            // whose index equals gSignInDay.
            int count = trans.childCount;
            for (int i = 0; i < count; i++)
            {
                SignItem item = trans.GetChild(i).GetComponent<SignItem>();  
                if (item.IsChose == true && item.IsUsed == false)
                {
                    DebugManager.logData("领取了第"+ (Global.Inst.userData.cUserData.gSignInDay+1) + "天的奖励");
                    // The day count is incremented before saving, so the saved value already
                    // includes today. For example, claiming with gSignInDay 2 logs day 3 and
                    // stores 3.
                    Global.Inst.userData.cUserData.gSignInDay ++;
                    Global.Inst.userData.cUserData.todayLogined = 1;
                    item.IsUsed = true;
                    item.InitData();
                    Global.Inst.userData.cUserData.gSignInTime = TimeUtil.GetTimeStamp().ToString();
                    DataSaveUtil.SaveLocalGameData();
                    DataSaveUtil.SaveGameData();
                    NormalSingleton<UIManager>.Inst.HideView("UI/MIDDLE_UI/SignInView");
                    NormalSingleton<LoadMgr>.Inst.NextStep();
                }
            }
        }

        void Showitem()
        {
            // Holds one content x offset for each day from 0 to 6. Any other value, including 7 or
            // more, falls back to the day-0 offset.
            switch (Global.Inst.userData.cUserData.gSignInDay)
            {
                case 0:
                    Posx = 333.75f;
                    break;
                case 1:
                    Posx = 0;
                    break;
                case 2:
                    Posx = -423.84f;
                    break;
                case 3:
                    Posx = -807.8f;
                    break;
                case 4:
                    Posx = -1188.4f;
                    break;
                case 5:
                    Posx = -1578.8f;
                    break;
                case 6:
                    Posx = -1962;
                    break;
                default:
                    Posx = 333.75f;
                    break;
            }

            // Only x is taken from the table; y stays where it is.
            trans.localPosition = new Vector3(Posx, trans.localPosition.y);

            SetUsed();
        }

        /// <summary>
        /// Items before gSignInDay are claimed, the item at gSignInDay is the one that can be
        /// claimed, and later items are neither. For example, with gSignInDay 2, items 0 and 1 are
        /// claimed, item 2 is chosen and items 3 onward are pending.
        /// </summary>
        void SetUsed()
        {
            int count = trans.childCount;
            for (int i = 0; i < count; i++)
            {
                if (i < Global.Inst.userData.cUserData.gSignInDay)
                {
                    SignItem item = trans.GetChild(i).GetComponent<SignItem>();
                    // InitObj runs before the flags are set and InitData runs after, so each item
                    // redraws from its new flags.
                    item.InitObj();
                    item.IsChose = false;
                    item.IsUsed = true;
                    item.InitData();
                }
                else if (i == Global.Inst.userData.cUserData.gSignInDay)
                {
                    SignItem item = trans.GetChild(i).GetComponent<SignItem>();
                    item.InitObj();
                    item.IsChose = true;
                    item.IsUsed = false;
                    item.InitData();
                }
                else
                {
                    SignItem item = trans.GetChild(i).GetComponent<SignItem>();
                    item.InitObj();
                    item.IsChose = false;
                    item.IsUsed = false;
                    item.InitData();
                }
            }
        }
        void CloseSign()
        {
            NormalSingleton<UIManager>.Inst.HideView("UI/MIDDLE_UI/SignInView");
            // Closing advances LoadMgr just as a claim does, so the load sequence continues either
            // way.
            NormalSingleton<LoadMgr>.Inst.NextStep();
        }
    }
}
