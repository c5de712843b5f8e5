/*
 * Lucky-wheel view where each spin costs one of today's LuckyWheelCount and requires watching an
 * ad. RotateFunction starts the ad only when the wheel is idle and spins remain. The ad callback
 * picks a wheel slot from the rewarded diamonds or red amount, decrements the count and starts the
 * spin. ShowReward runs when the spin completes, and the close button stays disabled until then.
 * Hide resets the wheel's state and rotation.
 */
using Fram;
using ZALTANO.Message;
using ZALTANO.Message.Payload.Common;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/TurnTableView", 0)]
    public class TurnTableView : ViewBase
    {
        Text luckyWheelTimes;
        Transform turnTableTrans;
        TurnTable turnTable;

        Button rotateBtn;
        Button closeBtn;
        protected override void InitChild()
        {
            luckyWheelTimes = Util.Get("parent/StartRotate/Text").Text;
            turnTableTrans = gameObject.transform.Find("parent/Title/TurnTable");
            closeBtn = Util.Get("parent/Close").Btn;
            ExtendUtil.ButtonAction(closeBtn, Close, false, true, UIAduio.CloseBtn);
            rotateBtn = Util.Get("parent/StartRotate").Btn;
            ExtendUtil.ButtonAction(rotateBtn, RotateFunction);

            turnTable = new TurnTable(turnTableTrans);
            ShowLuckyWheelCount();
            DisEnableBtn();
        }

        void RotateFunction()
        {
            // DisEnableBtn is checked on every click, so the button also becomes disabled here
            // once the count has run out.
            if (turnTable.turnTable.CurState != TurnTableObj.State.None || DisEnableBtn()) return;

            ADMgr.PlayAD(sEventType.LuckyWheel, VideoRewardCallBackType.LuckyWheel,RewardVideoCheckBackFun);
        }

        void RewardVideoCheckBackFun(RewardVideoCheckBack obj)
        {
            closeBtn.interactable = false;
            int rotateId;
            int diamond = obj.Diamond;
            int red = obj.Red;
            turnTable.rewardVideoCheckBackData = obj;
            turnTable.CompleteFun = ShowReward;
            // Diamonds decide the slot first. For example, 50 diamonds give slot 2 and 100 give
            // slot 5. With no diamonds, 300 red gives slot 3 and 800 gives slot 1.
            if (diamond != 0)
            {
                if (diamond <= 60)
                    rotateId = 2;
                else
                    rotateId = 5;
            }
            else
            {
                if (red <= 500)
                    rotateId = 3;
                else
                    rotateId = 1;
            }
            // The spin is charged when it starts, not when the reward is shown.
            RefreshLeftTimes();
            turnTable.StartMove(rotateId, 6, 20);
            AudioManager.Inst.PlayOnce(GameAudio.NorTable.ToString());
        }

        void ShowReward(RewardVideoCheckBack rewardVideoCheckBack)
        {
            closeBtn.interactable = true;
            NormalSingleton<GameViewTool>.Inst.ShowReward<RewardVideoCheckBack>(rewardVideoCheckBack, RewardType.VideoRewardData);
        }

        void RefreshLeftTimes()
        {
            Global.Inst.userData.sUserData.LuckyWheelCount--;
            ShowLuckyWheelCount();
            if (Global.Inst.userData.sUserData.LuckyWheelCount <= 0)
            {
                rotateBtn.interactable = false;
            }
        }

        void ShowLuckyWheelCount()
        {
            luckyWheelTimes.text = string.Format("今日剩余次数: {0}", Global.Inst.userData.sUserData.LuckyWheelCount.ToString());
        }

        bool DisEnableBtn()
        {
            if (Global.Inst.userData.sUserData.LuckyWheelCount <= 0)
            {
                rotateBtn.interactable = false;
                return true;
            }
            return false;
        }

        void Close()
        {
            // The view hides only when isOpen is already set or QueryTimes is used up. Otherwise
            // it sets isOpen and stays open. NextStep runs in both cases.
            if (MonoSingletonAutoAdd<GameManager>.Inst.isOpen || Global.Inst.userData.sUserData.QueryTimes <= 0)
            {
                NormalSingleton<UIManager>.Inst.HideView("UI/MIDDLE_UI/TurnTableView");
            }
            else
            {
                MonoSingletonAutoAdd<GameManager>.Inst.isOpen = true;
            }
            NormalSingleton<LoadMgr>.Inst.NextStep();
        }

        public override void Show()
        {

            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
            turnTable.SetTurnTableObjCurrentState(TurnTableObj.State.None);
            turnTable.ResetTurnTableObjRotate();
        }
    }
}
