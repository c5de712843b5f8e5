/*
 * Wraps a TIXianItemMgr created in the constructor and keeps two server-supplied tables: per-item
 * counts and the IDs under review. InitViewItems builds the items before the button items. Both
 * lookups use arrays set by their setters, so SetOlreadyTXData and SetShenHETXData must run before
 * GetOlreadyTXData and CheckShenHeID.
 */
using Fram;
using ZALTANO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TixianManager : NormalSingleton<TixianManager>
{
    public TixianManager()
    {
        m_tIXianItemMgr = new TIXianItemMgr();
    }

    public TIXianItemMgr m_tIXianItemMgr;

    public void InitSerConfigData()
    {
        m_tIXianItemMgr.GetServerData();
    }

    public void InitViewItems(GameObject items, GameObject item, Transform parentItems)
    {
        m_tIXianItemMgr.InitItems(items, item);
        m_tIXianItemMgr.InitTXBtnItem(parentItems);
    }

    Dictionary<string, float>[] OlreadyTXData;
    public void SetOlreadyTXData(Dictionary<string, float>[] olreadyTXData)
    {
        OlreadyTXData = olreadyTXData;
    }

    public int GetOlreadyTXData(string id)
    {
        // Parses id as a float and compares it with each entry's "id" value. The first match
        // returns its "Times" value truncated to int, and no match returns 0. A non-numeric id
        // makes float.Parse throw, and an entry lacking either key throws KeyNotFoundException.
        for (int i = 0; i < OlreadyTXData.Length; i++)
        {
            if (OlreadyTXData[i]["id"] == float.Parse(id))
            {
                Debug.Log($"{GetType()}: 提现页面:::::   {OlreadyTXData[i]["id"]}");
                Debug.Log($"{GetType()}: 提现页面:::::   {OlreadyTXData[i]["Times"]}");
                return (int)OlreadyTXData[i]["Times"];
            }
        }
        return 0;
    }

    string[] m_Checkingid;
    internal void SetShenHETXData(string[] checkingid)
    {
        m_Checkingid = checkingid;
    }

    public bool CheckShenHeID(string id)
    {
        // True only if id appears in the array and is not an empty string.
        string checkingData = m_Checkingid.ToList().Find(a => a == id);

        return checkingData != null && !checkingData.Equals(string.Empty);
    }
}
