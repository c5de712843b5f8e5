/*
 * Holds the food stall objects under a parent and the queries made over them. InitGameData
 * collects the GameStallItem children and hides them all. SetData then pairs each food stall
 * config with the stall at the same index: it initializes and shows that stall, registers it by
 * config ID and assigns it path type index + 1. The other methods unlock stalls by player level,
 * push an eating time to queued characters, or pick a stall by its HasLock and HasEatOver state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fram;
using ZALTANO;
using UnityEngine;

/// <summary>
/// 客人任务管理类
/// </summary>
public class GameStalls
{
    private List<GameStallItem> stallItems;

    /// <summary>
    /// 哈希表，排序时根据键排序
    /// </summary>
    private Dictionary<int, GameStallItem> dicStallItems = new Dictionary<int, GameStallItem>();

    private List<GameStallItem> hasEatOverGameStallItems = new List<GameStallItem>();

    /// <summary>
    /// 排序数据
    /// </summary>
    /// <param name="stallParent"></param>
    public void InitGameData(Transform stallParent)
    {
        // GetComponentsInChildren uses the default includeInactive false, so only children active
        // at this point are collected.
        stallItems = stallParent.GetComponentsInChildren<GameStallItem>().ToList();
        for (var i = 0; i < stallItems.Count; i++)
        {
            stallItems[i].gameObject.SetActive(false);
        }

        SetData();
    }

    public int GetCount()
    {
        if (stallItems.Count != 0)
        {
            return stallItems.Count;
        }
        Debug.Log($"未初始化列表****** {stallItems.Count}");
        return 0;
    }

    public GameStallItem GetStallItemIndex(int index)
    {
        if (index < 0 || index >= stallItems.Count)
        {
            return null;
        }

        return stallItems[index];
    }

    private void SetData()
    {
        // Config i is paired with stallItems[i], so the child order must follow config order and
        // there must be at least as many stalls as configs. Stalls beyond the config count stay
        // hidden.
        for (var i = 0; i < DataManager.Inst.foodStallsData.GetFoodStallsDatas().foodStallConfigs.Length; i++)
        {
            var stallID = DataManager.Inst.foodStallsData.GetFoodStallsDatas().foodStallConfigs[i].ID;
            var data = DataManager.Inst.foodStallsData.GetFoodStall(stallID);
            var stallItem = stallItems[i];
            ADDDicStallItem(data.ID, stallItem);
            stallItem.InitData(data, i);
            stallItem.SetData();
            // Path types start at 1: config 0 gets (MovePathType)1 and config 2 gets
            // (MovePathType)3.
            stallItem.stallPathType = (MovePathType)(i + 1);
            stallItem.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 检查摊位是否有旷位
    /// </summary>
    public bool GetNotNullStall()
    {
        // Finds the first stall where HasLock and isGetStallDailyPos(false) are both true, then
        // calls isGetStallDailyPos(false) once more on it.
        var result = stallItems.Find(stalls => stalls.HasLock() && stalls.isGetStallDailyPos(false));
        if (result == null) return false;
        return result.isGetStallDailyPos(false);
    }

    public void RefreshStallLock()
    {
        for (var i = 0; i < stallItems.Count; i++)
        {
            // Example: a stall whose HasLock is false and whose unlockLevel is 5 gets SetUnLock
            // once the player level is 5 or more.
            if (!stallItems[i].HasLock() && Global.Inst.userData.level >= stallItems[i].stallConfig.unlockLevel)
            {
                stallItems[i].SetUnLock();
            }
        }
    }

    public void RefreshStallCharacterTime(float time)
    {
        for (int i = 0; i < stallItems.Count; i++)
        {
            if (stallItems[i].HasLock())
            {
                for (int j = 0; j < stallItems[i].queueCharacter.GetCount; j++)
                {
                    // Every queued character of each stall whose HasLock is true gets the same
                    // time, with an empty string.
                    stallItems[i].queueCharacter.GetCharacter(j).SetEatTime(string.Empty, time);
                }
            }
        }
    }

#region 字典/哈希表

    private void ADDDicStallItem(int key, GameStallItem gameStallItem)
    {
        // A duplicate ID keeps the first stall registered under it.
        if (!dicStallItems.ContainsKey(key))
        {
            dicStallItems.Add(key, gameStallItem);
        }
    }

    public GameStallItem GetGameStallItem_ID(int id)
    {
        if (dicStallItems.ContainsKey(id))
        {
            return dicStallItems[id];
        }

        return null;
    }

    /// <summary>
    /// 是否有未解锁的摊位
    /// </summary>
    /// <returns></returns>
    public bool StallsHasLock(out GameStallItem gameStallItem)
    {
        var count = 0;
        GameStallItem item = null;
        for (int i = 0; i < stallItems.Count; i++)
        {
            // The loop breaks at the first stall whose HasLock is false, so count is 0 or 1 and
            // the out value is that stall or null.
            if (!stallItems[i].HasLock())
            {
                item = stallItems[i];
                count++;
                break;
            }
        }

        gameStallItem = item;
        return count > 0;
    }

    /// <summary>
    /// 是否有已吃完的摊位
    /// </summary>
    /// <returns></returns>
    internal bool StallsHasEatOver(out GameStallItem gameStallItem)
    {
        var count = 0;
        // The list is a reused field, cleared on each call, so it reflects only the latest call.
        hasEatOverGameStallItems.Clear();
        GameStallItem item = null;
        for (int i = 0; i < stallItems.Count; i++)
        {
            item = stallItems[i];
            if (item.HasEatOver())
            {
                count++;
                hasEatOverGameStallItems.Add(item);
            }
        }

        if (hasEatOverGameStallItems.Count > 0)
        {
            // Bounds are 0 and Count - 1; with three eaten-over stalls they are 0 and 2.
            var index = RandomSystemUtil.RandomSeedEnhanced(0, hasEatOverGameStallItems.Count - 1);
            gameStallItem = hasEatOverGameStallItems[index];
            Debug.LogError($" hasEatOver 摊位随机数********** {index}");
        }
        else
        {
            gameStallItem = null;
        }

        return count > 0;
    }
#endregion
}
