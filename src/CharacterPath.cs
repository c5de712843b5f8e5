/*
 * Holds the path's nodes for bounds checks and lookups. HasPath accepts only 0 to Length-1, while
 * GetPoint and GetStallItem clamp, so index 7 on 5 nodes reads node 4. GetStallItem_Index gives
 * the first stall node, or -1 if there is none.
 */
using UnityEngine;
public class CharacterPath
{
    private PathNode[] points;
    public void RefreshPath(PathNode[] paths)
    {
        points = paths;
    }
    public bool HasPath(int index)
    {
        return index >= points.Length ? false : (index < 0) ? false : true;
    }

    public Vector3 GetPoint(int index)
    {
        return points[ClampIndex(index)].GetPoint;
    }

    public GameStallItem GetStallItem(int index)
    {
        return points[ClampIndex(index)].gameStallItem;
    }

    private int ClampIndex(int index)
    {
        return Mathf.Clamp(index, 0, points.Length - 1);
    }

    public int GetStallItem_Index()
    {
        for (int i = 0; i < points.Length; i++)
        {
            if (GetStallItem(i) != null)
                return i;
        }
        return -1;
    }
}
