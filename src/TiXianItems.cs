/*
 * A row of withdrawal buttons. ShowItems activates the row and binds count buttons to consecutive
 * entries starting at index, reusing hidden buttons before instantiating the template under this
 * row. isDisEnable tells whether the row has been disabled since it was last shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class TiXianItems : MonoBehaviour
{
    GameObject m_Item;

    public bool isDisEnable { get; private set; }
    public List<TiXianBtnItem> m_TIXianBtnItems = new List<TiXianBtnItem>();

    internal void Init(GameObject item, int count = 3)
    {
        m_Item = item;
        // Children are hidden so that later ShowItems calls can reuse them as free buttons.
        HideAllChilds();
    }

    public void HideAllChilds()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActiveOptimize(false);
        }
    }

    public void ShowItems(int count, int index, TIXianItemMgr tIXianItemMgr)
    {
        gameObject.SetActiveOptimize(true);
        isDisEnable = false;
        for (int i = 0; i < count; i++)
        {
            // For example, index 3 and count 2 bind entries 3 and 4.
            var indexNum = index + i;

            GetTiXianItem(transform).InitData(tIXianItemMgr, indexNum);
        }
    }

    private TiXianBtnItem GetTiXianItem(Transform itemsParent)
    {
        var item = m_TIXianBtnItems.Find(btnItem => !btnItem.gameObject.activeSelf);
        if (item == null)
        {
            item = GameObject.Instantiate(m_Item, itemsParent).GetComponent<TiXianBtnItem>();
            m_TIXianBtnItems.Add(item);
        }
        return item;
    }

    public void HideItems()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        isDisEnable = true;
    }
}
