/*
 * Shows server-wide withdrawal records as a snapping list in which each item is one page of rows.
 * Show requests the records over HTTP with the user's token. AllRecord parses the reply into
 * GetTXData and wraps it in FullSericeRecordMgr, then on a timer initialises or refreshes the
 * list, rebuilds the scrolling ticker and hides the loading indicator. The page buttons move one
 * page per click and are throttled by ClickSceond for 0.5 s. InitItem maps each page to its slice
 * of records.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Text;
using DG.Tweening;
using Newtonsoft.Json;
using SuperScrollView;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/FullServiceRecordingView")]
    public class FullServiceRecordingView : ViewBase
    {

        private FullSericeRecordMgr fullServiceRecordDataMgr;
        private GetTXData getTXData;
        LoopListView2 loopListView2;

        int PageIndex;
        /// <summary>
        /// Set for 0.5 s after a page click so repeated presses are ignored.
        /// </summary>
        private bool clickS;

        ScrollRect scrollRect;
        StringBuilder noticeStr;
        MoveNoticeText moveNoticeText;

        GetConfigType getConfigType;
        GameObject loading;

        protected override void InitChild()
        {
            loopListView2 = Util.Get("parent/Scroll View").Get<LoopListView2>();
            scrollRect = Util.Get("parent/Scroll View").Get<ScrollRect>();
            moveNoticeText = Util.Get("parent/noice").Get<MoveNoticeText>();
            loading = scrollRect.transform.Find("Viewport/loading").gameObject;
            UtilBtn();
        }

        private void UtilBtn()
        {
            Util.Get("parent/Close").Btn.ButtonAction(CloseTip, delay: false, clickAudio: UIAduio.CloseBtn);
            Util.Get("parent/PageDown").Btn.ButtonAction(ShowPageDown);
            Util.Get("parent/PageUp").Btn.ButtonAction(ShowPageUp);
        }

        void GetRecord()
        {
            // The request path is the record endpoint with the user's token appended; AllRecord
            // receives the reply.
            HttpManager.Inst.GetServerData(SAccount.getTXData + UserCustom.GetUser_TokenID(), AllRecord);

        }
        public override void Show()
        {
            base.Show();
            Debug.Log("无网络数据（未完成）");
            GetRecord();
        }

        void AllRecord(HttpCallBackArgs args)
        {
            // On error nothing changes, so the loading indicator stays visible.
            if (!args.HasError)
            {
                Debug.Log("获取全服记录  "+args.Value);
                getTXData = args.Json2T<GetTXData>();

                fullServiceRecordDataMgr = new FullSericeRecordMgr(getTXData);
                // The list and the ticker are updated after a 0.8 s delay; the first response
                // initialises the list, and later ones set the new page count and refresh the items.
                Observable.Timer(TimeSpan.FromSeconds(0.8f)).Subscribe(_ =>
                {
                    if (loopListView2.ListViewInit)
                    {
                        loopListView2.SetListItemCount(fullServiceRecordDataMgr.mPageCount, false);
                        loopListView2.RefreshAllShownItem();
                    }
                    else
                    {
                        InitLoopList();
                    }
                    // Resetting the content position returns the view to the start after every
                    // load.
                    scrollRect.content.anchoredPosition = Vector2.zero;
                    SetNotice();
                    getConfigType = GetConfigType.GET;
                    loading.SetActive(false);
                });
            }
        }

        void SetNotice()
        {
            // Without data the ticker keeps whatever text it had before.
            if (getTXData.data == null)
            {
                return;
            }
            noticeStr = new StringBuilder();
            for (int i = 0; i < getTXData.data.Length; i++)
            {
                // Each record adds the nickname, the withdrawal label and the formatted amount,
                // followed by a wide space gap so entries stay apart in the scrolling ticker.
                noticeStr.Append(getTXData.data[i]["nickname"]);
                noticeStr.Append(" 成功提现 ：");
                noticeStr.Append(ExtendUtil.ToMoney(getTXData.data[i]["amount"]));
                noticeStr.Append("           ");
            }
            moveNoticeText.RegisterBroadcast(noticeStr.ToString());
        }

        private void InitLoopList()
        {
            LoopListViewInitParam initParam = LoopListViewInitParam.CopyDefaultInitParam();

            // Each list item is a whole page, so the item count passed here is the page count, not
            // the record count.
            loopListView2.InitListView(fullServiceRecordDataMgr.mPageCount, InitItem, initParam);
            scrollRect.horizontal = false;
        }

        void ShowPageUp()
        {
            if (ClickSceond()) return;
            // Page up targets the first page but moves only one page per click: on page 3 it snaps
            // to 2, and on page 0 or with no snapped item it does nothing.
            PageIndex = 0;
            var curpage= loopListView2.CurSnapNearestItemIndex;
            if (curpage
                < 0 || PageIndex == curpage 
                || PageIndex < 0 || curpage >= fullServiceRecordDataMgr.mPageCount)
            {

                if (PageIndex < 0)
                {
                    PageIndex = 0;
                    return;
                }
            }
            if (PageIndex < curpage)
            {
                loopListView2.SetSnapTargetItemIndex(curpage - 1);
            }
        }

        void ShowPageDown()
        {
            if (ClickSceond() || fullServiceRecordDataMgr == null) return;
            // Page down targets the last page, again one step per click: with 5 pages and the view
            // on page 1 it snaps to page 2. On page 4, beyond the count or with no snapped item it
            // returns, and it also returns before any data have arrived.
            PageIndex = fullServiceRecordDataMgr.mPageCount - 1;
            int curpage = loopListView2.CurSnapNearestItemIndex;

            if (curpage >=fullServiceRecordDataMgr.mPageCount||PageIndex >= fullServiceRecordDataMgr.mPageCount)
            {
                PageIndex = fullServiceRecordDataMgr.mPageCount - 1;
                return;
            }
            if (curpage < 0 || PageIndex == curpage)
            {
                return;
            }
            if (PageIndex > curpage)
            {
                loopListView2.SetSnapTargetItemIndex(curpage + 1);
                PageIndex++;
            }
        }

        bool ClickSceond()
        {
            if (clickS)
            {
                return true;
            }
            clickS = true;
            // Invoke finds ResetClick by its name string, so renaming that method would leave the
            // flag set and block all page clicks.
            Invoke("ResetClick", 0.5f);
            return false;
        }

        private void ResetClick()
        {
            clickS = false;
        }

        private LoopListViewItem2 InitItem(LoopListView2 loopView, int pageIndex)
        {

            // No item is built for a page outside 0 to mPageCount - 1.
            if (pageIndex < 0 || pageIndex >= fullServiceRecordDataMgr.mPageCount)
            {
                return null;
            }

            LoopListViewItem2 item = loopView.NewListViewItem("Items");
            FullServiceRecordItemParent pItemScript = item.GetComponent<FullServiceRecordItemParent>();
            // Pooled items are reused, so Init runs only the first time an item object is set up.
            if (item.IsInitHandlerCalled == false)
            {
                item.IsInitHandlerCalled = true;
                pItemScript.Init();
            }

            var pItemDatasList = pItemScript.DatasList;
            var pItemsList= pItemScript.ItemsList;
            int pItemCount = pItemDatasList.Count;
            // Page p starts at record p * rows per page. With 5 rows, page 2 shows records 10 to
            // 14, and if record 12 is null, rows 2 to 4 are hidden.
            int curGlobalIndex = pageIndex * pItemCount;
            int i = 0;

            for (; i < pItemCount; ++i)
            {
                FullServicRecordData cData = fullServiceRecordDataMgr.GetItemData(curGlobalIndex + i);
                if (cData == null)
                {
                    break;
                }
                FullServiceRecordItem ItemScript = pItemsList[i];
                pItemDatasList[i].itemObj.SetActive(true);
                ItemScript.SetItemData(cData, i);
            }
            if (i < pItemCount)
            {
                for (; i < pItemCount; ++i)
                {
                    pItemDatasList[i].itemObj.SetActive(false);
                }
            }
            return item;
        }

        private void CloseTip()
        {
            UIManager.Inst.HideView("UI/MIDDLE_UI/FullServiceRecordingView");
        }
    }
}
