/*
 * Reward icon variants built on RewardItem. Only the chip variant adds behaviour: after the base
 * show, it loads its sprite from a fixed address and then stretches the image to fill its parent.
 * The other variants keep the base show, hide and sizing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardChipItem : RewardItem
{
    public override void Show()
    {

        //重写获取地址的方式

        url = "https://gimg2.baidu.com/image_search/src=http%3A%2F%2Fimg.72qq.com%2Ffile%2F202007%2F21%2Fbdf0f99fc8.jpeg&refer=http%3A%2F%2Fimg.72qq.com&app=2002&size=f9999,10000&q=a80&n=0&g=0n&fmt=jpeg?sec=1635240849&t=d187bd0fe60062a5e508fff74519b951";
        // base.Show activates the object first, since a coroutine cannot start on an inactive one.
        base.Show();
        StartCoroutine(Utils.LoadLocalImage(url, icon, SetIcon));
    }

    private void SetIcon(Sprite sprite)
    {
        icon.sprite = sprite;
        icon.SetNativeSize();
        // icon is the item's own Image, so this is the same rect the manager sized; stretch
        // anchors with a zero sizeDelta replace that size with the parent's.
        var rect = icon.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.pivot = Vector2.one * 0.5f;
        rect.anchoredPosition = Vector2.zero;
        rect.sizeDelta = Vector2.zero;
    }
}

public class RewardRedItem : RewardItem
{

}

public class RewardExpItem : RewardItem
{

}

public class RewardDiamondItem : RewardItem
{

}
