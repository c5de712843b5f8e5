/*
 * Gathers every FullServiceRecordItem under this page, inactive ones included, and pairs each with
 * a new FullServicRecordData holding its GameObject, so index i in DatasList matches index i in
 * ItemsList.
 */
using System.Collections.Generic;

namespace ZALTANO.UI
{
    /// <summary>
    /// 全服记录的一页，每个子物体是一行
    /// </summary>
    public class FullServiceRecordItemParent : ViewBase
    {
        public List<FullServicRecordData> DatasList = new List<FullServicRecordData>();
        public List<FullServiceRecordItem> ItemsList = new List<FullServiceRecordItem>();

        /// <summary>
        /// new hides ViewBase.Init rather than overriding it: a call through a ViewBase reference,
        /// as UIManager makes, runs the base Init instead. Each call appends again, so calling it
        /// twice duplicates every row.
        /// </summary>
        public new void Init()
        {
            foreach (FullServiceRecordItem item in GetComponentsInChildren<FullServiceRecordItem>(true))
            {
                DatasList.Add(new FullServicRecordData { itemObj = item.gameObject });
                ItemsList.Add(item);
            }
        }
    }
}
