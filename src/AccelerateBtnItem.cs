/*
 * One shared accelerate button that ShowAccelerate moves onto a stall, remembering that stall's
 * item for the click; isShow mirrors whether the button is active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 摊位上的加速按钮，花20钻石让客人吃完
/// </summary>
public class AccelerateBtnItem : MonoBehaviour
{
    public bool isShow { get; private set; }

    private GameStallItem stallItem;

    public void InitData()
    {
        // 每个摊位都会调用一次，只留一个监听
        GetComponent<Button>().RemoveAllButtonAction();
        GetComponent<Button>().ButtonAction(Accelerate);
        HideSelf();
    }

    public void ShowAccelerate(Transform stall, GameStallItem item)
    {
        stallItem = item;
        transform.position = stall.position;
        gameObject.SetActive(true);
        isShow = true;
    }

    public void HideSelf()
    {
        gameObject.SetActive(false);
        isShow = false;
    }

    private void Accelerate()
    {
        // Below 20 diamonds a tip shows and the button stays; otherwise AccelerateEat(false) runs
        // on the remembered stall and the button hides. No diamonds are taken in this method.
        if (CurrencyManager.Inst.Dia < 20)
        {
            UIManager.Inst.ShowTip(TipMsg.NOT_Diamond);
            return;
        }
        stallItem.AccelerateEat(false);
        HideSelf();
    }
}
