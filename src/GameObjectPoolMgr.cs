/*
 * Keeps named ObjectPool instances in a dictionary and sends requests to them. Get creates a pool
 * on first use, from a given prefab or from one loaded by name. Save returns objects to an
 * existing pool, and the delayed Save overloads wait before calling the immediate one. Pool names
 * act as keys and, when no prefab is passed, as load paths.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using ZALTANO;
using System;

public class GameObjectPoolMgr
{
    public Dictionary<string, ObjectPool> poolDic = new Dictionary<string, ObjectPool>();

    public void CreatePool(string poolName, GameObject prefab)
    {
        // With a duplicate name the first pool stays, so a later prefab for the same name is
        // discarded.
        if (poolDic.ContainsKey(poolName))
        {
            return;
        }

        var p = new ObjectPool(prefab);
        poolDic.Add(poolName, p);
    }
    /// <summary>
    /// 清空对象池
    /// </summary>
    public void ClearPool(string poolName)
    {
        if (poolDic.TryGetValue(poolName, out var pool))
        {
            while (pool.Pool.Count > 0)
            {
                UnityEngine.Object.Destroy(pool.Pool.Dequeue());
            }
            // _Pool records every instance the pool created, so this pass also destroys objects
            // that are currently handed out.
            foreach (var item in pool._Pool)
            {
                UnityEngine.Object.Destroy(item);
            }
        }
        else
        {
            Debug.LogError("找不到对象池：" + poolName);
        }
    }
    /// <summary>
    /// 从对象池根据名字获得物体 
    /// 如果此对象池存在返回
    /// 创建新对象池，再次调用
    /// </summary>
    public GameObject Get(string poolName, Transform parent, GameObject go = null)
    {
        if (poolDic.TryGetValue(poolName, out var p))
        {
            return p.Get(parent);
        }
        else
        {
            if (go)
            {
                CreatePool(poolName, go);
            }
            else
            {
                CreatePool(poolName, LoadManager.Inst.Load<GameObject>(poolName));
            }
            // One recursion is enough: the pool was just added, so the second call takes the
            // TryGetValue branch.
            return Get(poolName, parent, go);
        }
    }
    /// <summary>
    /// 需要提供名称不需要预设体了
    /// </summary>
    public void Save(string poolName, GameObject go)
    {
        if (poolDic.TryGetValue(poolName, out var p))
        {

            // A null or destroyed object is skipped silently.
            if (go)
                p.Save(go);
        }
        else
        {
            Debug.LogError("找不到对象池：" + poolName);
        }
    }
    /// <summary>
    /// 延迟回收
    /// </summary>
    public async Task Save(string poolName, GameObject go, float delay)
    {
        if (go)
        {
            await DelaySave(poolName, go, delay);
        }
    }
    /// <summary>
    /// 延迟回收 含有事件回调
    /// </summary>
    public async Task Save(string poolName, GameObject go, float delay, Action action)
    {
        if (go)
        {
            await DelaySave(poolName, go, delay);
        }
        // Runs after the delay, or at once when go is already null or destroyed.
        action?.Invoke();
    }
    private IEnumerator DelaySave(string poolName, GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        Save(poolName, go);
    }
}
