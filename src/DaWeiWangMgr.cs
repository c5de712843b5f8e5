/*
 * Looks up the DaWeiWang component on a given object and returns objects to the "PlayPool" pool
 * through PoolManager.
 */
using ZALTANO;
using UnityEngine;

public class DaWeiWangMgr
{
    public void InitData()
    {
    }

    public DaWeiWang CreatDaWeiWang(GameObject daweiwang, Transform parent = null)
    {
        return daweiwang.transform.GetComponent<DaWeiWang>();
    }

    public void DespDaweiwang(GameObject daweiwang)
    {
        PoolManager.Inst.GameObjectDespawn("PlayPool", daweiwang);
    }
}
