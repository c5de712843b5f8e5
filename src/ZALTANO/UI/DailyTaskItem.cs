/*
 * Shows one daily task as a row, with its name, its reward amount and a progress bar, and moves a
 * claim button through three states. InitObject must run first: it finds the child widgets, binds
 * the button and subscribes changPro to the task refresh event. InitData then fills the row from a
 * DailyTaskDatas record. On each refresh, changPro reads this task's progress and received flag
 * from the user data arrays by TaskId, redraws the row and saves. Clicking the button opens the
 * reward pop-up, and its callback BtnClick marks the task collected, adds activity to
 * DailyTaskView, stores the received flag and saves.
 */
using UnityEngine;
using ZALTANO;
using UnityEngine.UI;
using ZALTANO.Message;
using Fram;

namespace ZALTANO.UI
{
    /// <summary>
    /// 每日任务单项
    /// </summary>
    public class DailyTaskItem : ViewBase
    {
        /// <summary>
        /// 任务编号
        /// </summary>
        public int TaskId;
        Image icon;//图标
        Image valuepic;//进度条
        Image BtnImg;//按钮图片 
        Text rewardNum;//奖励数量
        Text rewardName;//奖励名
        Text valueText;//进度值参考
        int MissActivity;//活跃度数量
        BtnState state;//是否可以领取
        float progress;//进度初始值
        float Maxprogress;//进度最终值
        Button RewardBtn;//奖励按钮

        CurrType type;
        public void InitObject()
        {
            icon = Util.Get("rewardIcon").Img;
            valuepic = Util.Get("progress/value").Img;
            BtnImg = Util.Get("rewardBtn").Img;
            rewardNum = Util.Get("rewardNum").Text;
            rewardName = Util.Get("TaskName").Text;
            valueText = Util.Get("progress/valuetext").Text;
            RewardBtn = Util.Get("rewardBtn").Btn;
            // The button runs SendEvenName, which opens the reward pop-up; the row changes to
            // collected only when that pop-up calls BtnClick back.
            ExtendUtil.ButtonAction(RewardBtn, SendEvenName);
            // The subscription is made on every InitObject call, and the row relies on this event
            // to show the progress stored in user data.
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_REFRESHTASK,changPro);
        }
        public void InitData(DailyTaskDatas daily)
        {          
            rewardName.text = daily.taskCondition;
            rewardNum.text = daily.resNum.ToString();
            MissActivity = daily.resProgress;
            Maxprogress = daily.MaxProgress;
            TaskId = daily.id;
            type = (CurrType)daily.resType;
            // progress and state are not read from user data here; they keep their current values
            // until changPro runs.
            progressChange();
            CompleteValue();
        }
        //对外关联接口
        public void changPro(object obj)
        {
            Debug.Log(TaskId);
            // TaskId indexes both user data arrays directly, so it must be a valid index into each
            // of them.
            progress = Global.Inst.userData.cUserData.gDailyTaskProgressArr[TaskId];
            // The stored receive value is cast straight to BtnState; BtnClick writes 1 into this
            // array after a claim.
            state = (BtnState)Global.Inst.userData.cUserData.gDailyTaskReceiveArr[TaskId];
            // Progress is clamped for display, so stored progress 7 with a maximum of 5 shows as
            // 5/5 and fills the bar completely.
            if (progress > Maxprogress)
            {
                progress = Maxprogress;
            }
            progressChange();
            CompleteValue();
            DataSaveUtil.SaveLocalGameData();
        }
        /// <summary>
        /// 进度条变化
        /// </summary>
        void progressChange()
        {
            valueText.text = progress.ToString() + "/" + Maxprogress.ToString();
            // The bar fill is the ratio of progress to maximum, so 3 of 5 gives 0.6.
            valuepic.fillAmount = progress / Maxprogress;
        }
        /// <summary>
        /// 检测是否达到领取条件
        /// </summary>
        void CompleteValue()
        {       
                // Once the task is Collected it stays Collected; otherwise reaching the maximum
                // makes it Completed (claimable) and anything less keeps it To_Be_Continued.
                if (state != BtnState.Collected)
                {
                    if (progress >= Maxprogress)
                        state = BtnState.Completed;
                    else
                        state = BtnState.To_Be_Continued;
                }              
            ChangeState();
        }
        /// <summary>
        /// 按钮点击
        /// </summary>
        void BtnClick()
        {
            state = BtnState.Collected;
            // 奖励数量由奖励弹窗加到货币上
            DailyTaskView.inst.AddProgress(MissActivity);
            Global.Inst.userData.cUserData.gDailyTaskReceiveArr[TaskId] = 1;
            DataSaveUtil.SaveLocalGameData();
            ChangeState();
        }

        /// <summary>
        /// 根据奖励类型发送事件
        /// </summary>
        private void SendEvenName()
        {

            // BtnClick is passed as the callback, so the state and saved data change only when
            // CommonGetRes invokes it; the currency is added by the reward pop-up.
            switch (type)
            {
                case CurrType.Dia:
                    // The amount is parsed back from the reward text set in InitData. Only Dia and
                    // Exp reward types open the pop-up; any other type makes the click do nothing.
                    RewardUtil.CommonGetRes(sEventType.DailyTaskNormalReward, AddRewardType.Diamond, int.Parse(rewardNum.text), BtnClick,Vector3.zero,true);
                    break;
                case CurrType.Exp:
                    RewardUtil.CommonGetRes(sEventType.DailyTaskNormalReward, AddRewardType.Exp, int.Parse(rewardNum.text), BtnClick,Vector3.zero,true);
                    break;
            }

        }

        /// <summary>
        /// 根据奖励最终值标签进度
        /// </summary>
        /// <param name="addpro">进度值</param>
        [System.Obsolete]
        public void AddProgress(int addpro)
        {
            // Unlike changPro, this adds without clamping, so 4 + 3 with a maximum of 5 shows 7/5.
            if (progress < Maxprogress)
            {
                progress += addpro;
                progressChange();
                CompleteValue();
            }                
        }
        /// <summary>
        /// 切换按钮状态
        /// </summary>
        void ChangeState()
        {
            // sprites needs at least three entries: index 0 for in progress, 1 for claimable and 2
            // for collected. Only the claimable state enables the button.
            switch (state)
            {
                case BtnState.To_Be_Continued:
                    BtnImg.sprite = sprites[0];
                    RewardBtn.interactable = false;
                    break;
                case BtnState.Collected:
                    BtnImg.sprite = sprites[2];
                    RewardBtn.interactable = false;
                    break;
                case BtnState.Completed:
                    BtnImg.sprite = sprites[1];
                    RewardBtn.interactable = true;
                    break;
            }
        }

        /// <summary>
        /// Public and not assigned in this class; ChangeState reads indices 0 to 2.
        /// </summary>
        public Sprite[] sprites;
        protected override void InitChild()
        {
        }

    }
}
