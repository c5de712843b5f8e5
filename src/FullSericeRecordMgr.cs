/*
 * Copies withdrawal records out of a GetTXData's rows and serves them by overall index, with the
 * page count worked out once.
 */
using System.Collections.Generic;

/// <summary>
/// 全服提现记录分页
/// </summary>
public class FullSericeRecordMgr
{
    /// <summary>
    /// 每页的行数
    /// </summary>
    public const int PageSize = 5;

    public int mPageCount;

    private readonly List<FullServicRecordData> datas = new List<FullServicRecordData>();

    public FullSericeRecordMgr(GetTXData getTXData)
    {
        // Each row must hold all five keys; a missing one throws KeyNotFoundException.
        foreach (Dictionary<string, string> item in getTXData.data)
        {
            datas.Add(new FullServicRecordData
            {
                ID = item["ID"],
                nickname = item["nickname"],
                amount = item["amount"],
                url = item["url"],
                Time = item["Time"],
            });
        }
        // Ceiling division: 12 records give (12 + 4) / 5 = 3 pages, and no records give 0.
        mPageCount = (datas.Count + PageSize - 1) / PageSize;
    }

    public FullServicRecordData GetItemData(int globalIndex)
    {
        // An index outside the records gives null.
        if (globalIndex < 0 || globalIndex >= datas.Count)
        {
            return null;
        }
        return datas[globalIndex];
    }
}
