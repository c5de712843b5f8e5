/*
 * Lists the player's personal records, fetched over HTTP, one row per record, and shows their
 * total amount. Show calls GetTimeSamp, which fetches from RecordDataMgr when at least 30 seconds
 * have passed since the last fetch and otherwise redraws the rows from the records already held.
 * Rows are created on demand from the RecordItem prefab and reused. Recorditems and Items grow
 * together, so one index addresses both a row's script and its object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/TOP_UI/PersonalRecordingView", 0)]
    public class PersonalRecordingView : ViewBase
    {
        private Transform Content;
        public GameObject Item;
        private List<PersonTXData> records;
        private Transform Loading, NoData, HasData;
        private List<Recorditem> Recorditems;
        private List<GameObject> Items;
        private Text AllMoney;
        private float money;
        private bool isFirst = true;
        /// <summary>
        /// Holds DateTime.MinValue until the first fetch sets it.
        /// </summary>
        DateTime lastFetchTime;
        protected override void InitChild()
        {
            records = new List<PersonTXData>();
            Recorditems = new List<Recorditem>();
            Items = new List<GameObject>();
            ExtendUtil.ButtonAction(Util.Get("parent/CloseBtn").Btn, () =>
            {
                CloseView();
            }, false, true, UIAduio.CloseBtn);
            Content = Util.Get("parent/RecordList/Viewport/Content").RectTrans;
            Item = NormalSingleton<LoadManager>.Inst.Load<GameObject>("Prefabs/RecordItem"); ;
            Loading = Util.Get("parent/Loading").RectTrans;
            NoData = Util.Get("parent/NoData").RectTrans;
            HasData = Util.Get("parent/HasData").RectTrans;
            AllMoney = Util.Get("parent/AllMoney").Text;

        }

        private void CloseView()
        {
            UIManager.Inst.HideView("UI/TOP_UI/PersonalRecordingView");
            // Rows are deactivated rather than destroyed, and the next ShowData reactivates the
            // ones it fills.
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].SetActive(false);
            }
        }

        public override void Show()
        {
            base.Show();
            GetTimeSamp();
        }
        public override void Hide()
        {
            base.Hide();
            // Both panels are reset here so the next ShowData activates exactly one of them.
            NoData.gameObject.SetActive(false);
            HasData.gameObject.SetActive(false);
        }
        async Task GetData()
        {
            // The loading indicator stays on while the request is awaited.
            Loading.gameObject.SetActive(true);
            await NormalSingleton<RecordDataMgr>.Inst.GetHttpData();

            Loading.gameObject.SetActive(false); ;
            records = NormalSingleton<RecordDataMgr>.Inst.BackData();
            ShowData();
        }

        private void ShowData()
        {
            int rowCount = Content.childCount;
            int recordCount = records.Count;
            if (rowCount < recordCount)
            {
                // Only the shortfall is created; for example, 3 existing rows and 5 records create
                // 2 more. Rows past the record count are left as they were.
                for (int i = 0; i < (recordCount - rowCount); i++)
                {
                    CreatObj();
                }
            }
            money = 0;
            for (int i = 0; i < recordCount; i++)
            {
                Recorditems[i].SetText(records[i]);
                Items[i].SetActive(true);
                // Amounts are parsed as integers, so a non-integer amount throws.
                money += int.Parse( records[i].amount);
            }
            // The sum is divided by 100 for display; for example, amounts "150" and "255" give 405
            // and show "4.05".
            AllMoney.text = (money/100).ToString();
            if(recordCount<=0)
            {
                NoData.gameObject.SetActive(true);
            }
            else
            {
                HasData.gameObject.SetActive(true);
            }    
        }
        /// <summary>
        /// lastFetchTime starts at DateTime.MinValue, so the first show always fetches through the
        /// 30-second branch. Later shows within 30 s reuse the cached records.
        /// </summary>
        private void GetTimeSamp()
        {
            DateTime now = DateTime.Now;
            TimeSpan t = now - lastFetchTime;
            if(isFirst)
            {
                if(t.TotalSeconds <= 30)
                {
                    GetData().WrapErrors();
                }
            }
            // TimeSpan.Seconds is the seconds component (0 to 59), not the total elapsed seconds.
            Debug.Log(t.Seconds + "秒");
            if(t.TotalSeconds>=30)
            {
                lastFetchTime = now;
                GetData().WrapErrors();
            }
            else
            {
                // Later shows within 30 s redraw from the cached records without making a request.
                if(!isFirst)
                {
                    ShowData();
                }
            }
            isFirst = false;
        }
        private void CreatObj()
        {
            var temp = GameObject.Instantiate(Item);
            // SetParent keeps the world position by default, so scale and local position are reset
            // afterwards.
            temp.transform.SetParent(Content);
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = Vector3.zero;
            var recordItem = temp.GetComponent<Recorditem>();
            Recorditems.Add(recordItem);
            Items.Add(temp);
        }
    }
}
