/*
 * One row of the chip list; Init looks up the icon, title, num, amount, time and progress children
 * by name and must run before SetItemData or UpdateTime.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO.UI;

/// <summary>
/// 聚宝盆列表里的一行碎片
/// </summary>
public class ChipItem : MonoBehaviour
{
    private ChipViewController controller;
    private Image icon;
    private Text title, num, amount, time;
    private Image progress;

    public void Init(ChipViewController controller)
    {
        this.controller = controller;
        icon = transform.Find("icon").GetComponent<Image>();
        title = transform.Find("title").GetComponent<Text>();
        num = transform.Find("num").GetComponent<Text>();
        amount = transform.Find("amount").GetComponent<Text>();
        time = transform.Find("time").GetComponent<Text>();
        progress = transform.Find("progress").GetComponent<Image>();
    }

    public void UpdateTime(string hms)
    {
        time.text = hms;
    }

    public void SetItemData(ChipData data, int index)
    {
        title.text = data.title;
        // Shows collected over total, e.g. 3/10.
        num.text = data.pieces + "/" + data.piecesMax;
        amount.text = data.amount.ToString();
        // The fill is the share of pieces collected, e.g. 3 of 10 gives 0.3; a piecesMax of 0
        // gives an empty bar instead of dividing by zero.
        progress.fillAmount = data.piecesMax == 0 ? 0 : (float)data.pieces / data.piecesMax;
        NormalSingleton<ChipItemDataMgr>.Inst.GetChipSprite(data.id, sp => icon.sprite = sp, data.url, icon);
    }
}
