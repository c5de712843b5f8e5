/*
 * Tracks which stall paths can currently receive customers and picks one of them at random.
 * InitPath registers the path of each of the first six stalls whose HasLock is true. RandomOnePath
 * then draws a key; paths whose stall is gone, or whose isGetStallDailyPos is false, are removed
 * and the draw repeats. Once no path is left it sets IsSell to false and returns None, and removed
 * paths stay out until AddPath adds them again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomPath
{
    Dictionary<MovePathType, GameStallItem> paths = new Dictionary<MovePathType, GameStallItem>();
    private List<MovePathType> movePathTypesList = new List<MovePathType>();
    public MovePathType RandomOnePath()
    {
        MovePathType movePathType = MovePathType.None;
        GameStallItem gameStallItem = null;
        movePathType = RandomPathsKey();
        gameStallItem = GetOnePath(movePathType);
        if (gameStallItem)
        {
            return GetRandomMovePath(gameStallItem, movePathType);
        }
        else if (!HasPath())
        {
            GameController.Inst.IsSell = false;
            return MovePathType.None;
        }

        // A stall destroyed while still pooled is dropped, so the retry ends.
        RemovePath(movePathType);
        return RandomOnePath();
    }
    /// <summary>
    /// 如果摊位无锁，重新随机
    /// </summary>
    /// <param name="gameStallItem"></param>
    /// <param name="movePathType"></param>
    /// <returns></returns>
    MovePathType GetRandomMovePath(GameStallItem gameStallItem, MovePathType movePathType)
    {
        // HasPath is true here because this key is still in paths, so any stall without a daily
        // position is dropped. Each retry removes one key, so the recursion ends after at most as
        // many steps as there are paths.
        if (!gameStallItem.isGetStallDailyPos() && HasPath())
        {
            RemovePath(movePathType);
            return RandomOnePath();
        }
        return movePathType;
    }

    /// <summary>
    /// 初始化路径
    /// </summary>
    /// <param name="gameStalls"></param>
    public void InitPath(GameStalls gameStalls)
    {
        for (int i = 1; i < 7; i++)
        {
            // Stall indices 0 to 5 map to path types 1 to 6.
            GameStallItem gameStallItem = gameStalls.GetStallItemIndex(i - 1);

            if (gameStallItem.HasLock())
            {
                AddPath((MovePathType)i, gameStallItem);
            }
        }
    }

    /// <summary>
    /// 添加可以出顾客的路径
    /// </summary>
    public void AddPath(MovePathType movePathType, GameStallItem gameStallItem)
    {
        // Adding a type that is already present keeps the first stall.
        if (!paths.ContainsKey(movePathType))
        {
            paths.Add(movePathType, gameStallItem);
        }
    }

    private void RemovePath(MovePathType movePathType)
    {
        if (paths.ContainsKey(movePathType))
        {
            paths.Remove(movePathType);
        }
    }

    /// <summary>
    /// 拿到一条可以出顾客的路径
    /// </summary>
    /// <returns></returns>
    private GameStallItem GetOnePath(MovePathType movePathType)
    {
        if (paths.ContainsKey(movePathType))
        {
            return paths[movePathType];
        }
        return null;
    }
    /// <summary>
    /// 返回可以出顾客路径的长度
    /// </summary>
    /// <returns></returns>
    private int GetPathCount()
    {
        return paths.Count;
    }
    /// <summary>
    /// 判断是否有可以出顾客的路径
    /// </summary>
    private bool HasPath()
    {
        return paths.Count > 0;
    }

    /// <summary>
    /// 随机到可以出顾客的路径KEY
    /// </summary>
    private MovePathType RandomPathsKey()
    {
        movePathTypesList.Clear();
        // ToList builds a fresh list of the current keys, which replaces the cleared one.
        movePathTypesList = paths.Keys.ToList();
        if (movePathTypesList.Count > 0)
        {
            int randomIndex = RandomSystemUtil.RandomSeedNormally(0, movePathTypesList.Count - 1);

            return movePathTypesList[randomIndex];
        }
        // Only reached when paths is empty; GetOnePath then finds nothing.
        return MovePathType.None;
    }
}
