/*
 * Holds one prefab and two queues. pool holds idle instances ready for reuse, while _pool records
 * each instance created by Instantiate so ClearPool can destroy them all. Get reuses an idle
 * instance before instantiating a new one. Save parks an object under the PoolManager transform
 * and enqueues it as idle.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 一个对象对象池
/// </summary>
public class ObjectPool
{

    private GameObject prefab;
    public Queue<GameObject> Pool { get => pool; set => pool = value; }
    public Queue<GameObject> _Pool { get => _pool; set => _pool = value; }

    private Queue<GameObject> pool = new Queue<GameObject>();

    private Queue<GameObject> _pool = new Queue<GameObject>();
    public ObjectPool( GameObject prefab)
    {
        this.prefab = prefab;
    }
    /// <summary>
    /// 从对象池拿对象
    /// </summary>
    public GameObject Get(Transform parent)
    {
        GameObject go;
        if (pool.Count > 0)
        {
            go = pool.Dequeue();
        }
        else
        {
            go = GameObject.Instantiate(prefab);
            // Replaces the name Unity gives clones, so every instance carries the prefab's name.
            go.name = prefab.name;
            _pool.Enqueue(go);
        }
        // Passing false keeps local transform values, and Get does not reset position. A reused
        // object therefore keeps the far-off local position Save gave it until the caller moves
        // it.
        go.transform.SetParent(parent,false);
        go.SetActive(true);//显示
        return go;
    }
    /// <summary>
    /// 立刻回收
    /// </summary>
    public void Save(GameObject go)
    {
        go.transform.SetParent(ZALTANO.PoolManager.Inst.transform, false);
        // Each axis becomes int.MaxValue, 2147483647, as a float, which puts the object far from
        // the origin.
        go.transform.localPosition = Vector3.one * int.MaxValue;
        pool.Enqueue(go);
        go.SetActive(false);
    }
    /// <summary>
    /// 回收GameObject
    /// </summary>
    public void Save(GameObject go, float daily)
    {
        DailySave(go, daily).WrapErrors();
    }
    /// <summary>
    /// 延迟回收
    /// </summary>
    /// <param name="daily">延迟回收时间</param>
    private async Task DailySave(GameObject go, float daily)
    {
        await WaitForSecondsUtil.WaitForTaskDailyTime(daily);
        if (go && pool != null && ZALTANO.PoolManager.Inst.transform)
        {
            // 在一段时间之后隐藏对象
            go.transform.position = Vector3.one * 1000000000;
            go.transform.SetParent(ZALTANO.PoolManager.Inst.transform, false);
            pool.Enqueue(go);
        }
    }
}
