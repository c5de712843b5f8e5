using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects rewards to show together; Contains blocks duplicates so a repeated add does not inflate
/// the count and shrink the icons.
/// </summary>
public class RewardItemMgr
{
    Stack<RewardItem> rewardItemsStack = new Stack<RewardItem>();

    public void AddItemData(RewardItem rewardItem)
    {
        if (!rewardItemsStack.Contains(rewardItem))
        {
            rewardItemsStack.Push(rewardItem);
        }
    }

    public void Show()
    {
        // Clearing after layout means each Show lays out only rewards added since the last one.
        SetItemPosition(rewardItemsStack);
        rewardItemsStack.Clear();
    }

    private void SetItemPosition(Stack<RewardItem> rectTransforms)
    {
        var count = rectTransforms.Count;

        if (count <= 0) return;
        var item = rectTransforms.Peek();
        Vector2 v = item.oneItemSizeV;
        if (rectTransforms.Count > 1)
        {
            // Two items use 1.1x and three or more use 0.7x, all taken from the top item's sizes.
            v = count == 2 ? item.twoItemSizeV : item.threeItemSizeV;
        }

        for (int i = 0; i < count; i++)
        {
            var rt = rectTransforms.Pop();
            rt.GetRect().sizeDelta = v;
            rt.Show();
        }
    }
}
