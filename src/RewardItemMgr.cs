/*
 * Collects distinct reward items and, on Show, sizes them all by how many were queued and shows
 * them, leaving the queue empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardItemMgr
{
    Stack<RewardItem> rewardItemsStack = new Stack<RewardItem>();

    public void AddItemData(RewardItem rewardItem)
    {
        // Contains keeps an item that is added twice from being counted and shown twice.
        if (!rewardItemsStack.Contains(rewardItem))
        {
            rewardItemsStack.Push(rewardItem);
        }
    }

    public void Show()
    {
        SetItemPosition(rewardItemsStack);
        rewardItemsStack.Clear();
    }

    private void SetItemPosition(Stack<RewardItem> rewardItems)
    {
        var count = rewardItems.Count;

        if (count <= 0) return;
        var item = rewardItems.Peek();
        // Sizes come from the top item's presets: one item uses oneItemSizeV, two use
        // twoItemSizeV, three or more use threeItemSizeV.
        Vector2 size = item.oneItemSizeV;
        if (rewardItems.Count > 1)
        {
            size = count == 2 ? item.twoItemSizeV : item.threeItemSizeV;
        }

        for (int i = 0; i < count; i++)
        {
            var rewardItem = rewardItems.Pop();
            rewardItem.GetRect().sizeDelta = size;
            rewardItem.Show();
        }
    }
}
