/*
 * Base reward icon that registers itself in a caller's list and caches its Image, its
 * RectTransform and the Text on its num child. It records its native size as the base for three
 * preset scales. Show and Hide toggle the object, and Hide also restores the base size that a
 * manager may have changed. RefreshData either sets the number text or only logs piece data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardItem : MonoBehaviour
{
    protected Image icon;
    protected Text numTex;
    private RectTransform rectTransform;
    private Vector2 size;
    public readonly float oneItemSizeF = 1.5f;
    public Vector2 oneItemSizeV { get; private set; }
    public readonly float twoItemSizeF = 1.1f;
    public Vector2 twoItemSizeV { get; private set; }
    public readonly float threeItemSizeF = 0.7f;
    public Vector2 threeItemSizeV { get; private set; }

    //子类扩展
    protected string url = string.Empty;

    public void Init(List<RewardItem> rewardItems)
    {
        rewardItems.Add(this);
        icon = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
        numTex = transform.Find("num").GetComponent<Text>();
        // InitSize must run after this, so the scale presets come from the sprite's native size.
        icon.SetNativeSize();
        InitSize();
        Hide();
    }

    private void InitSize()
    {
        size = rectTransform.sizeDelta;
        // For a 100×80 base: one item gives 150×120, two give 110×88, three or more give 70×56.
        oneItemSizeV = size * oneItemSizeF;
        twoItemSizeV = size * twoItemSizeF;
        threeItemSizeV = size * threeItemSizeF;
    }

    public virtual void Show()
    {
        this.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        this.gameObject.SetActive(false);
        rectTransform.sizeDelta = size;
    }

    public RectTransform GetRect()
    {
        return rectTransform;
    }

    public void RefreshData(int data)
    {
        numTex.text = data.ToString();
    }

    public void RefreshData(Dictionary<string, string>[] datas)
    {
        Debug.LogError("刷新 当前获得的聚宝盆碎片 数据");
        for (int i = 0; i < datas.Length; i++)
        {
            foreach (var item in datas[i])
            {
                Debug.LogError($"当前的碎片数据： KEY: /{item.Key}/ VALUE: /{item.Value}/");
            }
        }
    }
}
