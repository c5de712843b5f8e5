/*
 * Drives a scrolling chip list: row 0 is a loading-status tip and later rows show ChipItemDataMgr
 * data. InitChild caches the list and the tip item, wires a test button that sets random values
 * and redraws the shown rows, and asks the data manager to show its update view. Each Show raises
 * the CheckJBP ad event and requests server data. The response goes to
 * ChipItemDataMgr.GetChipItemConfig together with OnGetItemByIndex and LoadingFailFun, which the
 * list and loader call back through. Hide clears the per-row update callbacks that
 * OnGetItemByIndex registers with ChipUpdateMgr.
 */
using SuperScrollView;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace ZALTANO.UI
{
    [BindPrefab("UI/MIDDLE_UI/ChipView", 1)]
    public class ChipViewController : ControllerBase
	{
        LoopListView2 mLoopListView;
        private UpdateIconItem updateIconItem;
        private LoadingUpdateStatus loadingUpdateStatus;
        /// <summary>
        /// Height given to the tip row in the WaitRelease and WaitLoad states; the None state
        /// collapses the row to zero.
        /// </summary>
        private float mLoadingTipItemHeight = 100f;
        List<ChipItem> chipItems = new List<ChipItem>();
        protected override void InitChild()
        {
            mLoopListView = Util.Get("parent/Middle").Get<LoopListView2>();
            updateIconItem = Util.Get("parent/Middle/Viewport/Content/Item0").Get<UpdateIconItem>();
            //试玩图标修改
            Util.Get("parent/TestBtn").AddButtonClick(() =>
            {
                // The integer Random.Range excludes its upper bound, so indices 1 to 4 each get a
                // value from 10 to 54.
                for (int i = 1; i <= 4; i++)
                {
                    NormalSingleton<ChipItemDataMgr>.Inst.RefreshChipItemNum(i, UnityEngine.Random.Range(10, 55));
                }
                mLoopListView.RefreshAllShownItem();
            });
            updateIconItem.LoadWait();
            NormalSingleton<ChipItemDataMgr>.Inst.ShowChipUpdateView();
        }
        public override void Show()
        {
            base.Show();
            ADMgr.SendType(sEventType.CheckJBP);
            CallServerData();
        }
        public override void Hide()
        {
            base.Hide();
            MonoSingleton<ChipUpdateMgr>.Inst.ClearUpdateFunList();
        }
        #region 网络请求
        GetJBPDataCheckBack getJBPDataCheckBack;
        void CallServerData()
        {
            // The user token is appended directly after the getJBPData address to form the request
            // URL.
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.getJBPData + UserCustom.GetUser_TokenID(), CallBackFun);
        }

        private void CallBackFun(HttpCallBackArgs args)
        {
            ChipItemParaStruct chipItemPara = new ChipItemParaStruct()
            {
                args = args,
                getJBPDataCheckBack = getJBPDataCheckBack,
                mLoopListView = mLoopListView,
                loopListCallBack = OnGetItemByIndex,
                loadingCallBack = LoadingFailFun,
                isRefetch = true
            };
            NormalSingleton<ChipItemDataMgr>.Inst.GetChipItemConfig(chipItemPara);
        }
        private void LoadingFailFun()
        {
            // Recording the failure makes the next fetch of row 0 show it through
            // UpdateLoadingTip; the cached tip item is updated immediately as well.
            loadingUpdateStatus = LoadingUpdateStatus.Fail;
            updateIconItem.LoadFail();
        }
        #endregion
        /// <summary>
        /// Row 0 is the loading tip, and row n shows data index n-1; for example, row 3 reads
        /// GetItemData(2). The check lets index equal totalCount, so the list spans totalCount + 1
        /// rows.
        /// </summary>
        private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
        {
            if (index < 0 || index > NormalSingleton<ChipItemDataMgr>.Inst.totalCount)
            {
                return null;
            }
            LoopListViewItem2 item = null;
            if (index == 0)
            {
                item = listView.NewListViewItem("Item0");
                UpdateLoadingTip(item);
                return item;
            }
            int dataIndex = index - 1;
            ChipData itemData = NormalSingleton<ChipItemDataMgr>.Inst.GetItemData(dataIndex);
            if (itemData == null)
            {
                return null;
            }
            item = listView.NewListViewItem("Item1");
            ChipItem chipItem = item.GetComponent<ChipItem>();
            // NewListViewItem can hand back a recycled item, so the flag makes Init run only once
            // per item object.
            if (!item.IsInitHandlerCalled)
            {
                item.IsInitHandlerCalled = true;
                chipItem.Init(this);
            }
            // Each fetch adds this row's UpdateTime to ChipUpdateMgr; Hide clears that list.
            MonoSingleton<ChipUpdateMgr>.Inst.AddUpdateFunList(chipItem.UpdateTime);
            chipItem.SetItemData(itemData, dataIndex);
            return item;
        }

        void UpdateLoadingTip(LoopListViewItem2 item)
        {
            if (item == null)
            {
                return;
            }
            UpdateIconItem updateIconItem = item.GetComponent<UpdateIconItem>();
            if (updateIconItem == null)
            {
                return;
            }
            switch (loadingUpdateStatus)
            {
                case LoadingUpdateStatus.None:
                    updateIconItem.LoadNone();
                    // Only None resizes the row to zero. Loaded and Fail leave its size as it was,
                    // so it keeps the last height it was given.
                    item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
                    break;
                case LoadingUpdateStatus.WaitRelease:
                    updateIconItem.LoadWaitRelease();
                    item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
                    break;
                case LoadingUpdateStatus.WaitLoad:
                    updateIconItem.LoadWait();
                    item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
                    break;
                case LoadingUpdateStatus.Loaded:
                    updateIconItem.Loaded();
                    break;
                case LoadingUpdateStatus.Fail:
                    updateIconItem.LoadFail();
                    break;
            }
        }
    }
}
