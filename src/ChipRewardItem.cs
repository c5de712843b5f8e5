/*
 * One entry on the reward screen. Init caches the icon, title and num children and must run before
 * any Show. The Show overloads differ in how the icon is set: from a given sprite, fetched by chip
 * id and url, or loaded from a local path by a coroutine; each then sets the title, "x" plus
 * pieces and the width, and activates the entry. The two subclasses add nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 碎片奖励界面里的一个奖励
/// </summary>
public class ChipRewardItemBase : MonoBehaviour
{
    protected Image icon;
    protected Text title;
    protected Text num;
    protected Transform view;

    public void Init(Transform view)
    {
        this.view = view;
        icon = transform.Find("icon").GetComponent<Image>();
        title = transform.Find("title").GetComponent<Text>();
        num = transform.Find("num").GetComponent<Text>();
    }

    /// <summary>
    /// 新手引导里预先摆好的奖励
    /// </summary>
    public void GuideInit(Transform view)
    {
        Init(view);
    }

    protected void SetWidth(float width)
    {
        RectTransform rect = GetComponent<RectTransform>();
        // Only the width changes; the height stays as laid out.
        rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
        gameObject.SetActive(true);
    }

    public void Show(float tjhc, float width)
    {
        title.text = "天降横财";
        // A windfall of 1.5 shows "+1.5"; the icon is left as it is.
        num.text = "+" + tjhc;
        SetWidth(width);
    }

    public void Show(Sprite sprite, string title, string pieces, string id, float width, bool isGuide)
    {
        icon.sprite = sprite;
        Show(title, pieces, width);
    }

    public void Show(string url, string title, string pieces, string id, float width, bool isGuide)
    {
        // id must be an integer string; int.Parse throws otherwise.
        NormalSingleton<ChipItemDataMgr>.Inst.GetChipSprite(int.Parse(id), sp => icon.sprite = sp, url, icon);
        Show(title, pieces, width);
    }

    public void Show(string url, string title, string pieces, float width)
    {
        // Started on UniRx's dispatcher rather than this component, which can still be inactive
        // here, since SetWidth activates it only afterwards.
        MainThreadStart(Utils.LoadLocalImage(url, icon));
        Show(title, pieces, width);
    }

    private void Show(string title, string pieces, float width)
    {
        this.title.text = title;
        num.text = "x" + pieces;
        SetWidth(width);
    }

    private void MainThreadStart(System.Collections.IEnumerator routine)
    {
        UniRx.MainThreadDispatcher.StartCoroutine(routine);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>
/// 碎片
/// </summary>
public class ChipRewardItem : ChipRewardItemBase
{
}

/// <summary>
/// 天降横财
/// </summary>
public class ChipReward_TJHCItem : ChipRewardItemBase
{
}
