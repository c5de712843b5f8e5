/*
 * Keeps daily task state in the user data held by Global. GetDatas reads and parses task
 * definitions from an AES-encrypted JSON resource on every call. InitData seeds receive and
 * progress entries for each task id plus five click entries, but only when the receive map is
 * empty, and then saves. AddTaskProgress increments one task, broadcasts EVENT_GAME_REFRESHTASK
 * and saves, while ToNextDay resets every entry for the new day.
 */
using System;
using System.Collections.Generic;
using Fram;
using UnityEngine;
using System.Threading.Tasks;
using DG.Tweening;
using ZALTANO.UI;
using ZALTANO;
using ZALTANO.Message;

public class Taskdatas
{
    /// <summary>
    /// Matches the JSON root; its datas array holds the task definitions.
    /// </summary>
    public DailyTaskDatas[] datas;
}
//管理任务进度数据
public class DailyTaskManager : NormalSingleton<DailyTaskManager>
{

    public bool IsInst;
    public List<TaskItem> Task = new List<TaskItem>();

    public List<DailyTaskDatas> taskDatas = new List<DailyTaskDatas>();
    public List<DailyTaskItem> taskItems = new List<DailyTaskItem>();
    public DailyTaskDatas[] GetDatas()
    {
        var str = StringExtend.LoadEncryptionData(FileUtils.LoadTextFileByResourses("Data/taskdata"), EncryptionType.AES, NormalSingleton<Global>.Inst.LoadEncryptionData);

        DebugManager.logData(str);
        return str.JsonToDataClass_Newtonsoft<Taskdatas>().datas;
    }

    public void AddTaskProgress(int TaskId)
    {
        // The entry for TaskId must already exist, which InitData provides for every configured
        // id.
        NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskProgressArr[TaskId] = NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskProgressArr[TaskId] + 1;
        NormalSingleton<MessageManager>.Inst.DispatchMsg(EventMsgID.EVENT_GAME_REFRESHTASK);

        DataSaveUtil.SaveLocalGameData();
    }
    /// <summary>
    /// 初始化任务数据
    /// </summary>
    /// <returns></returns>
    public async Task InitData()
    {
        DailyTaskDatas[] datas = GetDatas();

        // Seeding runs only when the receive map is empty, so existing progress is not overwritten
        // on later starts.
        if (NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskReceiveArr.Count == 0)
        {
            for (int i = 0; i < datas.Length; i++)
            {

                NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskReceiveArr.Add(datas[i].id, 0);
                NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskProgressArr.Add(datas[i].id, 0);
            }


            //新增点击任务数据
            for (int i = 0; i < 5; i++)
            {
                // Click entries 0 to 4 start at 1, the same value ToNextDay restores.
                NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskProgressClickArr.Add(i, 1);
            }

            DataSaveUtil.SaveLocalGameData();
            DebugManager.logData("初始化本地数据");
        }
        await new WaitForEndOfFrame();
    }
    /// <summary>
    /// 隔天后修改数据
    /// </summary>
    public void ToNextDay()
    {
        NormalSingleton<Global>.Inst.userData.cUserData.TaskProgress = 0;
        DailyTaskDatas[] datas = GetDatas();
        for (int i = 0; i < datas.Length; i++)
        {
            NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskReceiveArr[datas[i].id] = 0;
            NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskProgressArr[datas[i].id] = 0;

        }

        for (int i = 0; i < 5; i++)
        {
            NormalSingleton<Global>.Inst.userData.cUserData.gDailyTaskProgressClickArr[i] = 1;

        }
    }
}
