/*
 * Loading screen for the Game scene. Show resets the slider and starts LoadScrenes, which loads
 * the scene asynchronously with activation held back, awaits LoadData's ordered setup, then sets
 * IsLoadOver. LoadData runs atlas, config, the data wait, daily tasks, piggy bank and game
 * controller in turn. Update moves the slider toward 0.7 until the scene is ready and data are
 * loaded, then toward 1. At 1 it activates the scene and runs LoadSuccess. UpdateWait shows a
 * network tip if the data wait lasts 6 s.
 */
using System;
using System.Threading.Tasks;
using DG.Tweening;
using Fram;
using ZALTANO.Message;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/GameLoadingView")]
    public class GameLoadingView : ViewBase
    {
        //场景异步操作
        AsyncOperation operation;
        //加载滑动
        private Slider Load;

        /// <summary>
        /// Level the slider moves toward: 0.7 while loading, 1 once both scene and data are ready.
        /// </summary>
        private float targetvalue;

        private float movespeed;
        private float speed = 1f;

        private bool IsLoadOver;
        private bool IsNew;

        private bool isWaitBack;

        private bool isError;

        /// <summary>
        /// Seconds spent waiting in WaitData; at dailyTotalTime (6 s) the network tip is shown.
        /// </summary>
        float dailyTime = 0;

        float dailyTotalTime = 6f;

        protected override void InitChild()
        {
            Load = Util.Get("parent/Slider").Slider;
        }

        public override void Show()
        {
            base.Show();
            Load.value = 0;
            LoadScrenes().WrapErrors();
        }


        async Task LoadData()
        {
            DebugManager.logData("开始执行数据加载");
            DebugManager.logData("开始执行数据加载  LoadAtlas");
            Utils.LoadAtlas();
            DebugManager.logData("开始执行数据加载  LoadConfig");
            await GameManager.Inst.LoadConfig();
            DebugManager.logData("开始执行数据加载  WaitData");
            await new WaitUntil(WaitData);
            isWaitBack = false;
            DebugManager.logData("开始执行数据加载  DailyTaskManager InitData");
            await DailyTaskManager.Inst.InitData();
            DebugManager.logData("开始执行数据加载 PiggyBankMgr InitData");
            await PiggyBankMgr.Inst.InitData();
            DebugManager.logData("开始执行数据加载  MessageManager.DispatchMsg ");
            MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GAEM_REFRESHPIGGYBANK);
            DebugManager.logData("开始执行数据加载  InitGameController ");
            await GameController.Inst.InitGameController();
            DebugManager.logData("数据加载  OVER ");
        }

        private bool WaitData()
        {
            // Polled by WaitUntil every frame; setting isWaitBack here lets UpdateWait time the
            // wait.
            isWaitBack = true;
            // Passes at once when web requests are off; otherwise it passes only when the stored
            // DATA_KEY value is 1.
            return !Global.Inst.RequestWeb || DataManager.Inst.GetIntValue("DATA_KEY", 0) == 1;
        }

        async Task LoadScrenes()
        {
            this.operation = SceneManager.LoadSceneAsync("Game");
            // Holding activation keeps the Game scene from switching in until the slider reaches
            // 1; Unity reports progress up to 0.9 in this state, hence the 0.89 test in Update.
            this.operation.allowSceneActivation = false;
            await LoadData();
            DebugManager.logData("数据加载完毕");
            IsLoadOver = true;
            await this.operation;
        }
        void Update()
        {
            UpdateWait();
            if (operation.progress >= 0.89 && IsLoadOver)
            {
                targetvalue = 1;
            }
            else
            {
                targetvalue = 0.7f;
            }
            if (targetvalue >= Load.value)
            {
                // Rises 0.02 per frame while at or below the target, so with data pending it stops
                // around 0.7.
                Load.value += 0.02f;
            }
            if (Load.value == 1)
            {
                this.operation.allowSceneActivation = true;
                MessageManager.Inst.DispatchMsg(EventMsgID.EVENT_GAME_REFREUSERDATA);
                LoadSuccess();
            }
        }

        void LoadSuccess()
        {
            ChipUpdateMgr.InitObj();
            ChipUpdateMgr.Inst.Init();
            // Players who finished the guide continue the loader steps; otherwise the player is
            // marked new, the loading view is hidden and the guide starts.
            if (GuideController.IsGuideOver())
            {
                LoadMgr.Inst.NextStep();
            }
            else
            {
                LoadMgr.Inst.IsNew();
                UIManager.Inst.HideView("UI/MIDDLE_UI/GameLoadingView");
                GuideController.InitGuide();
            }
        }

        private void UpdateWait()
        {
            if (isWaitBack)
            {
                dailyTime += Time.deltaTime;
                if (dailyTime >= dailyTotalTime)
                {
                    // Only the timer and flag reset; the next WaitData poll sets isWaitBack again,
                    // so the tip repeats every 6 s until data arrive.
                    dailyTime = 0;
                    isWaitBack = false;
                    isError = true;
                    UIManager.Inst.ShowTip("获取游戏数据失败，请检查网络后重试");
                }
            }
        }

    }
}
