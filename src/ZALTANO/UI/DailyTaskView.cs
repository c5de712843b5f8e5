/*
 * Daily task panel. On init it loads the task item prefab, builds one item per task from
 * DailyTaskManager, and sets up five reward buttons over a 0–100 progress slider, each tier worth
 * 20 points. Claimed state is saved per tier as an alpha value in gDailyTaskProgressClickArr.
 * CheckIsGet copies that alpha onto the buttons, and SetBtn turns it into interactability for
 * tiers the progress has reached. A reward click stores its tier in Index and opens an ad view
 * through GameViewTool, whose callback ChangeGlobal marks the tier claimed and saves. The static
 * instance lets other code call AddProgress.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Fram;
using ZALTANO.Message;
using ZALTANO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/DailyTaskView")]
    public class DailyTaskView : ViewBase
    {

        private Slider taskProgress;
        private Button ActBtn1;
        private Button ActBtn2;
        private Button ActBtn3;
        private Button ActBtn4;
        private Button ActBtn5;
        private List<Button> ActBtns;
        private Text TimeTx;

        GameObject taskitem;

        Transform Content;

        private static DailyTaskView _inst;

        public static DailyTaskView inst
        {
            get { return _inst; }
        }

        DailyTaskDatas[] taskDatas;

        /// <summary>
        /// Activity points per reward tier; with the slider max of 100 this gives 100 / 20 = 5
        /// tiers, one per ActBtn.
        /// </summary>
        int eachvalue = 20;

        /// <summary>
        /// Tier of the last clicked reward button. ChangeGlobal reads it when the ad callback
        /// fires, so it refers to the most recent click.
        /// </summary>
        int Index;
        protected override void InitChild()
        {
            _inst = this;
            ActBtns = new List<Button>();
            taskitem=NormalSingleton<LoadManager>.Inst.Load<GameObject>("Prefabs/TaskItem");
            Content=Util.Get("parent/TaskTable/Viewport/Content").RectTrans;
            taskProgress = Util.Get("parent/ProgressBg/Slider").Slider;
            taskProgress.maxValue = 100;
            TimeTx = Util.Get("parent/TimeTx").Text;
            NormalSingleton<DailyTaskManager>.Inst.IsInst = true;
            // UtilBtn must run before AddProgress and SetBtn, because it fills ActBtns and
            // restores each button's claimed alpha, which SetBtn reads. AddProgress(0) then only
            // syncs the slider, saves and refreshes the buttons.
            UtilBtn();
            //检查点击情况
            AddProgress(0);
            ShowTaskList();
            SetBtn();
        }

        //设置奖励按钮可用性方法
        private void SetBtn()
        {
            // Counts tiers reached: progress 45 gives 45 / 20 = 2, so only buttons 0 and 1 are
            // updated; 120 gives 6, capped to 5. Buttons above the reached count keep their
            // current interactable state.
            int setin = (int)(Global.Inst.userData.cUserData.TaskProgress / eachvalue);
            int setmax = 100 / eachvalue;
            if (setin >= setmax)
            {
                setin = setmax;
            }
            for (int i = 0; i < setin; i++)
            {
                // A claimed tier is stored as alpha 0.99, so any alpha other than exactly 1 counts
                // as already claimed and disables the button.
                if (ActBtns[i].transform.GetComponent<Image>().color.a != 1)
                {
                    ActBtns[i].interactable = false;
                    DebugManager.logData("切换未已领取状态");
                }
                else
                {
                    ActBtns[i].interactable = true;
                    DebugManager.logData("切换为可领取状态");
                }
            }
        }
        private void ShowTaskList()
        {
            taskDatas = NormalSingleton<DailyTaskManager>.Inst.GetDatas();
            for (int i = 0; i < taskDatas.Length; i++)
            {
                GameObject taskObject = GameObject.Instantiate(taskitem);
                taskObject.transform.SetParent(Content);
                taskObject.transform.localScale = Vector3.one;
                DailyTaskItem dailyTaskItem = taskObject.GetComponent<DailyTaskItem>();
                dailyTaskItem.InitObject();
                dailyTaskItem.InitData(taskDatas[i]);
                // The refresh message is dispatched once per created item, inside the loop.
                NormalSingleton<MessageManager>.Inst.DispatchMsg(EventMsgID.EVENT_GAME_REFRESHTASK);
            }
        }
        public void AddProgress(int Actitive)
        {
            // Deltas accumulate in the saved user data; the slider shows the running total, and
            // the data is saved on every call.
            Global.Inst.userData.cUserData.TaskProgress += Actitive;
            taskProgress.value = Global.Inst.userData.cUserData.TaskProgress;
            DataSaveUtil.SaveLocalGameData();
            SetBtn();

        }

        private void CheckIsGet()
        {
            for (int i = 0; i < ActBtns.Count; i++)
            {
                Image image = ActBtns[i].transform.GetComponent<Image>();
                // The saved per-tier value becomes the button's alpha, the same value SetBtn later
                // compares with 1.
                image.color = new Color(image.color.r, image.color.g, image.color.b, Global.Inst.userData.cUserData.gDailyTaskProgressClickArr[i]);
            }

        }
        private void Update()
        {
            // Rewritten every frame so the countdown to the start of tomorrow stays current.
            TimeTx.text = TimeUtil.GetTomorrowBeginTimeString_HMS().ToString();
        }
        private void UtilBtn()
        {
            Util.Get("parent/CloseBtn").Btn.ButtonAction(() =>
            {
                UIManager.Inst.HideView("UI/MIDDLE_UI/DailyTaskView");
            }, delay: false, clickAudio: UIAduio.CloseBtn);
            ActBtn1 = Util.Get("parent/ProgressBg/Btns/ActBtn1/Image").Btn;
            ActBtn2 = Util.Get("parent/ProgressBg/Btns/ActBtn2/Image").Btn;
            ActBtn3 = Util.Get("parent/ProgressBg/Btns/ActBtn3/Image").Btn;
            ActBtn4 = Util.Get("parent/ProgressBg/Btns/ActBtn4/Image").Btn;
            ActBtn5 = Util.Get("parent/ProgressBg/Btns/ActBtn5/Image").Btn;
            ActBtns.Add(ActBtn1);
            ActBtns.Add(ActBtn2);
            ActBtns.Add(ActBtn3);
            ActBtns.Add(ActBtn4);
            ActBtns.Add(ActBtn5);

            CheckIsGet();

            ActBtn1.ButtonAction(() =>
            {
                Index = 0;
                BindEvt();

            }, true);
            ActBtn2.ButtonAction(() =>
            {
                Index = 1;
                BindEvt();
            }, true);
            ActBtn3.ButtonAction(() =>
            {
                Index = 2;
                BindEvt();
            }, true);
            ActBtn4.ButtonAction(() =>
            {
                Index = 3;
                BindEvt();
            }, true);
            ActBtn5.ButtonAction(() =>
            {
                Index = 4;
                BindEvt();
            }, true);
        }
        private void BindEvt()
        {
            DebugManager.Formart(DebugType.LOG, "领取了{0}活跃度的奖励", (Index + 1) * eachvalue);
            // Tiers one to four use the normal reward event; the fifth tier, Index 4, uses the
            // reward video event, and both call ChangeGlobal when done. The log shows (Index + 1)
            // * 20, for example 60 for Index 2.
            if (Index < 4)
            {
                GameViewTool.Inst.ShowActionADView(sEventType.DailyTaskNormalReward, callback: ChangeGlobal);
            }
            else
            {
                GameViewTool.Inst.ShowActionADView(sEventType.DailyTaskRewardVideo, callback: ChangeGlobal);
            }
        }
        private void ChangeGlobal()
        {
            ActBtns[Index].interactable = false;
            DebugManager.logData("index=" + Index);
            // 0.99 marks the tier claimed; it is written to both the saved array and the image
            // alpha before saving.
            Global.Inst.userData.cUserData.gDailyTaskProgressClickArr[Index] = 0.99f;
            Image image = ActBtns[Index].transform.GetComponent<Image>();
            image.color = new Color(image.color.r, image.color.g, image.color.b, Global.Inst.userData.cUserData.gDailyTaskProgressClickArr[Index]);
            DataSaveUtil.SaveLocalGameData();
        }


    }
}
