/*
 * Thin wrapper around a GameObjectPoolMgr that it creates and owns. Spawn and Unspawn pass a pool
 * name and an object on to the manager's Get and Save. The delayed Unspawn overloads start the
 * manager's asynchronous Save without awaiting it and hand the returned task to WrapErrors.
 */
using System;
using UnityEngine;

public class GameObjectPool : IDisposable
{
    private GameObjectPoolMgr gameObjectPoolMgr;
    public GameObjectPool()
    {
        gameObjectPoolMgr = new GameObjectPoolMgr();
    }
    /// <summary>
    /// 空物体的名字传入名字创建 传入prefab直接加入
    /// </summary>
    public GameObject Spawn(string path,Transform parent = null)
    {
        return gameObjectPoolMgr.Get(path, parent);
    } 
    /// <summary>
    /// The obj prefab only matters the first time a path is used; once that pool exists, it is
    /// ignored.
    /// </summary>
    public GameObject Spawn(string path,GameObject obj,Transform parent = null)
    {
        return gameObjectPoolMgr.Get(path, parent, obj);
    }
    /// <summary>
    /// 立刻回收
    /// </summary>
    public void Unspawn(string path,GameObject go)
    {
        gameObjectPoolMgr.Save(path, go);
     
    }
    public  void Unspawn(string path,GameObject go, float delay)
    {
        gameObjectPoolMgr.Save(path, go,delay).WrapErrors();
    }
    public void Unspawn(string path, GameObject go, float delay, Action action)
    {
        gameObjectPoolMgr.Save(path, go,delay, action).WrapErrors();
    }

    public void ClearPool(string poolName)
    {
        gameObjectPoolMgr.ClearPool(poolName);
    }

    public void Dispose()
    {
    }
}
