/*
 * Returns the Epicure component found on a given object.
 */
using UnityEngine;

public class EpicureMgr
{
    public void InitData()
    {
    }

    public Epicure CreatEpic(GameObject epicure, Transform parent = null)
    {
        return epicure.transform.GetComponent<Epicure>();
    }
}
