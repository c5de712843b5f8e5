/*
 * Game entry singleton. Start begins ESC polling, hooks the user-data refresh message, and
 * initializes observers and the level config. LoadConfig later loads stall and save data, then
 * calls GameStart to begin periodic syncing. While the object exists, two loops run: a save every
 * five minutes and a time refresh every two minutes. Pausing saves data and records the time;
 * resuming turns the time away into spawn counts and stall timers.
 */
using UnityEngine;
using ZALTANO.UI;
using UnityEngine.SceneManagement;
using System;
using ZALTANO;
using ZALTANO.Message;
using System.Collections.Generic;
using Fram;
using Newtonsoft.Json;
using UnityEngine.Networking;
using System.Threading.Tasks;

/// <summary>
/// GameManager 游戏入口，游戏完整性判断，初始化游戏数据
/// </summary>
public class GameManager : MonoSingletonAutoAdd<GameManager>
{
    // 只是mono单例类型，用来做监听键盘，ESC
    private float doubleClickTime = 2f;

    GameObject map;
    /// <summary>
    /// Shown in the inspector; GameStart sets it and OnDisable clears it.
    /// </summary>
    [SerializeField]
    private bool isStartGame;

    public float leftGameTime;

    [System.NonSerialized]
    public bool isOpen;

    /// <summary>
    /// 刷新玩家数据回调
    /// </summary>
    /// <param name="obj"></param>
    public delegate void RefreshData(object[] obj);
    RefreshData _refreshData;
    /// <summary>
    /// The getter is private, so outside code changes subscribers only through
    /// RegisterRefreshUserDataFun and RemoveRefreshUserDataFun, whose += and -= read and write
    /// through this property.
    /// </summary>
    public RefreshData _RefreshUserData { private get { return _refreshData; } set { _refreshData = value; } }
    /// <summary>
    /// 获取配置表QRCode数据
    /// </summary>
    public List<ChipData> chipDatas { get; set; }
    public Dictionary<string, string>[] chipDicDatas { get; set; }

    /// <summary>
    /// 游戏加载入口
    /// </summary>
    void Start()
    {
        QuitGame().WrapErrors();
        // RefreshUserData forwards the payload of each EVENT_GAME_REFREUSERDATA message to every
        // registered RefreshData delegate.
        ZALTANO.NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_REFREUSERDATA, RefreshUserData);
        ObservableMgr.Init();

        LevelMgr.Inst.InitLevelConfig();
    }


    /// <summary>
    /// 加载配置表与存储数据
    /// </summary>
    /// <returns></returns>
    public async Task LoadConfig()
    {

        // Waits for the end of the frame, then runs stall init, save loading and GameStart in that
        // order, so syncing starts only after data is loaded.
        await new WaitForEndOfFrame();
        NormalSingleton<DataManager>.Inst.foodStallsData.InitData();
        LoadGameData();
        GameStart();
    }

    /// <summary>
    /// 读取存储数据
    /// </summary>
    private void LoadGameData()
    {
        // With a local save, user data is read from disk and its stall configs are applied before
        // the day data is cleared; otherwise GetGameData is used instead.
        if (DataSaveUtil.HaveData())
        {
            //本地读取存储数据
            Global.Inst.userData.cUserData = NormalSingleton<DataManager>.Inst.Data.ReadData<CUserData>(ZALTANO.Paths.DataPath);
            NormalSingleton<DataManager>.Inst.foodStallsData.InitConfigData(Global.Inst.userData.cUserData.foodStallConfigs);

            DataSaveUtil.ClearThatDayData();
        }
        else
        {
            DataSaveUtil.GetGameData();
        }
    }
    /// <summary>
    /// 只是判断游戏是否已经开始
    /// </summary>
    internal void GameStart()
    {
        isStartGame = true;
        // 开启游戏后5分钟同步一次
        StartGameSaveData();
    }

    private void RefreshUserData(object[] obj)
    {
        // Does nothing when no delegate is registered.
        _RefreshUserData?.Invoke(obj);
    }
    public void RegisterRefreshUserDataFun(RefreshData refreshData)
    {
        _RefreshUserData += refreshData;
    }
    public void RemoveRefreshUserDataFun(RefreshData refreshData)
    {
        _RefreshUserData -= refreshData;
    }
    private void OnDisable()
    {

        // Drops all subscribers and marks the game as not started.
        _RefreshUserData = null;
        isStartGame = false;
    }

    /// <summary>
    /// 定时数据同步
    /// </summary>
    private void StartGameSaveData()
    {
        GameSaveData().WrapErrors();
        RefreshOnlineTime().WrapErrors();
    }


    /// <summary>
    /// 开启游戏请求web， 5分钟同步一次游戏数据
    /// </summary>
    /// <returns></returns>
    private async Task GameSaveData()
    {
        await new WaitForSeconds(300);
        // A destroyed Unity object converts to false, so the loop ends with this object; the first
        // save comes 300 seconds after GameStart.
        while (gameObject)
        {
            DataSaveUtil.SaveGameData();
            await new WaitForSeconds(300);
        }
    }

    /// <summary>
    /// 两分钟矫正一次时间
    /// </summary>
    /// <returns></returns>
    async Task RefreshOnlineTime()
    {
        await new WaitForSeconds(120);
        while (gameObject)
        {
            RequestWeb.RequestRefreshTime();
            await new WaitForSeconds(120);
        }
    }
    // 退出后台程序，存储数据
    private DateTime leftTime, backTime;
    private void OnApplicationPause(bool pause)
    {
        if (pause) //退出后台
        {
            // 退出后台就存储数据
            DataSaveUtil.SaveLocalGameData();
            DataSaveUtil.SaveGameData();
            // Stored after both saves; the resume branch measures the time away from this value.
            leftTime = DateTime.Now; //退出时间
        }
        else
        {
            if (Global.Inst.IsInitAnimals && !pause)
            {
                backTime = DateTime.Now;
                leftGameTime = (float)(backTime - leftTime).TotalSeconds;
                // The int cast binds before the division. Example: 95.7 seconds away gives 95 /
                // 10, which adds 9 spawns.
                int time = (int)leftGameTime / 10;
                NormalSingleton<UIManager>.Inst.GetViwePrefab<GameViewController>("UI/BASE_UI/GameView").spawnNewCharacterItem.AddSpawnCount(time);
                // 离开的时候刷新外卖人和 停止倒计时
                GameController.Inst.gameStalls.RefreshStallCharacterTime(leftGameTime);
            }
        }
    }
    // 崩溃通知也会存储游戏数据
    private void OnApplicationQuit()
    {
        // Set before both saves so that the stored data carries the exit timestamp.
        Global.Inst.userData.cUserData.gExitLoginTime = TimeUtil.GetTimeStamp().ToString();
        DataSaveUtil.SaveLocalGameData();
        DataSaveUtil.SaveGameData();
        AnimationSystem.ClearAnimation();
    }

    public void QuitApplicationGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// 主动退出只负责双击退出游戏
    /// </summary>
    /// <returns></returns>
    private async Task QuitGame()
    {
        // After a one-second delay, checks the ESC key once per frame until the object is
        // destroyed.
        await new WaitForSeconds(1);
        while (gameObject)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ClickQuit();
            }
            await new WaitForEndOfFrame();
        }
    }

    private void ClickQuit()
    {
        // Two presses within doubleClickTime quit. Example: a press at 10s stores 10 and shows a
        // tip. A press at 11s gives 1, which is not over 2, and 11 > 10, so the app quits. A press
        // at 13s would restart the window instead.
        if (Time.time - doubleClickStart > doubleClickTime)
        {
            doubleClickStart = Time.time;
            NormalSingleton<UIManager>.Inst.ShowTip("在点一次就能退出游戏");
        }
        else if (Time.time > doubleClickStart)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Time of the press that opened the quit window; starts at 0.
    /// </summary>
    float doubleClickStart;

}
