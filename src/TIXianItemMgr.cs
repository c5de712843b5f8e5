/*
 * Fetches the withdrawal config from the server, turns each commonconfig entry into a
 * CollectMoneyData, and lays the entries out as rows of three buttons. InitItems must run before
 * InitTXBtnItem to hand over the row and button templates, which it hides so that clones start
 * hidden. Rows are pooled: each layout hides every row, then takes hidden rows back before
 * instantiating more. RefreshItemsData redoes the data and the layout under the parent of the last
 * layout.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALTANO;
using System;
using DG.Tweening;

public class TIXianItemMgr
{
    public int totalCount;
    List<CollectMoneyData> collectMoneyDatas = new List<CollectMoneyData>();

    public List<TiXianItems> m_TiXianItems = new List<TiXianItems>();
    private TXConfigSheet _tXConfigSheet;

    public void GetServerData()
    {
        MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.requestTXConfigSheet + UserCustom.GetUser_TokenID(), InitConfig);
    }

    private void InitConfig(HttpCallBackArgs args)
    {
        // A data error or an empty body leaves the previous config and data as they were.
        if (args.HasDataError || args.Value.Equals(string.Empty))
            return;

        var configSheet = args.Json2TFirst<TXConfigSheet>();
        configSheet.CompareTo();
        Debug.Log($"{GetType()}: 提现配置：：：{ZALTANO.JsonUtil.JsonReaderUtil.DataToJson_Newtonsoft(configSheet)}");
        _tXConfigSheet = configSheet;
        InitData();
    }

    GameObject m_Items;
    GameObject m_Item;
    Transform m_ItemsParent;
    public void InitItems(GameObject Items, GameObject mItem)
    {
        m_Items = Items;
        m_Item = mItem;

        m_Items.SetActiveOptimize(false);
        m_Item.SetActiveOptimize(false);
    }

    private void InitData()
    {
        totalCount = _tXConfigSheet.commonconfig.Length;
        DoRefresh(_tXConfigSheet);
        Debug.Log($"{GetType()}: 提现配置数量：{totalCount}");
    }

    private void DoRefresh(TXConfigSheet tXConfigSheet)
    {
        collectMoneyDatas.Clear();
        for (int i = 0; i < totalCount; i++)
        {
            CollectMoneyData collectMoneyData = new CollectMoneyData();
            // Each field is kept as the string form of the entry's value; TiXianBtnItem parses
            // amount and txCount later.
            collectMoneyData.id = _tXConfigSheet.commonconfig[i]["id"].ToString();
            collectMoneyData.amount = _tXConfigSheet.commonconfig[i]["amount"].ToString();
            collectMoneyData.isTrue = _tXConfigSheet.commonconfig[i]["isTrue"].ToString();
            collectMoneyData.levelLimit = _tXConfigSheet.commonconfig[i]["levelLimit"].ToString();
            collectMoneyData.needCheck = _tXConfigSheet.commonconfig[i]["needCheck"].ToString();
            collectMoneyData.sort = _tXConfigSheet.commonconfig[i]["sort"].ToString();
            collectMoneyData.txLimit = _tXConfigSheet.commonconfig[i]["txLimit"].ToString();
            collectMoneyData.videoCountLimit = _tXConfigSheet.commonconfig[i]["videoCountLimit"].ToString();
            collectMoneyData.txCount = _tXConfigSheet.commonconfig[i]["txCount"].ToString();
            collectMoneyDatas.Add(collectMoneyData);
        }
    }

    public CollectMoneyData GetItemData(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index < 0 || index >= totalCount)
        {
            return null;
        }

        return collectMoneyDatas[index];
    }

    public void InitTXBtnItem(Transform itemsParent)
    {
        // Hiding first is what frees every row for reuse, since GetTiXianItems only takes inactive
        // rows.
        HideAll();
        m_ItemsParent = itemsParent;
        // For example, 7 entries give 2 full rows with 1 left over, so 3 rows start at 0, 3 and 6,
        // and the last holds 1. Six entries give 2 rows of 3, and 0 entries build no rows.
        m_LineCount = totalCount / OneLineItemCount;
        m_OverItemCount = totalCount % OneLineItemCount;

        Debug.Log($"{GetType()}: lineCount::: {m_LineCount}  ////  {m_OverItemCount}");
        if (m_OverItemCount != 0) m_LineCount = m_LineCount + 1;

        // Starting one row back lets the loop add OneLineItemCount before each row, so the first
        // row starts at index 0.
        var startIndex = -OneLineItemCount;
        for (int i = 0; i < m_LineCount; i++)
        {
            startIndex += OneLineItemCount;
            if (i < m_LineCount - 1)
            {
                InitLineItems(itemsParent, OneLineItemCount, startIndex);
            }
            else
            {
                InitLineItems(itemsParent, m_OverItemCount != 0 ? m_OverItemCount : OneLineItemCount, startIndex);
            }

        }
    }

    private void InitLineItems(Transform itemsParent, int itemsCount, int index)
    {
        var item = GetTiXianItems(itemsParent, itemsCount);
        // Buttons left active from an earlier layout are hidden so the row can reuse them.
        item.HideAllChilds();
        item.ShowItems(itemsCount, index, this);
    }
    private const int OneLineItemCount = 3;
    private int m_LineCount = 0;
    private int m_OverItemCount = 0;

    public void RefreshItemsData(TXConfigSheet tXConfigSheet)
    {
        _tXConfigSheet = tXConfigSheet;
        totalCount = _tXConfigSheet.commonconfig.Length;
        DoRefresh(tXConfigSheet);
        // m_ItemsParent is only set by InitTXBtnItem, so a layout must have happened before this
        // refresh.
        InitTXBtnItem(m_ItemsParent);
    }

    private TiXianItems GetTiXianItems(Transform itemsParent, int itemsCount)
    {
        var item = m_TiXianItems.Find(items => !items.gameObject.activeSelf);
        if (item == null)
        {
            // New rows join the pool and stay hidden, like their template, until ShowItems
            // activates them.
            item = GameObject.Instantiate(m_Items, itemsParent).GetComponent<TiXianItems>();
            item.Init(m_Item, itemsCount);
            m_TiXianItems.Add(item);
        }
        return item;
    }

    private void HideAll()
    {
        for (int i = 0; i < m_TiXianItems.Count; i++)
        {
            m_TiXianItems[i].HideItems();
        }
    }

    public TiXianBtnItem GetTrans(string id)
    {
        // Searches every pooled button, hidden rows included, and returns the first one with the
        // id, or null.
        for (int i = 0; i < m_TiXianItems.Count; i++)
        {
            for (int j = 0; j < m_TiXianItems[i].m_TIXianBtnItems.Count; j++)
            {
                DebugManager.logData("showID::::" + m_TiXianItems[i].m_TIXianBtnItems[j].id);
                if (m_TiXianItems[i].m_TIXianBtnItems[j].id == id)
                {
                    return m_TiXianItems[i].m_TIXianBtnItems[j];
                }
            }
        }

        return null;
    }
}
