/*
 * A sign-in cell. InitObj must run first to find its Text and Img children; InitData then hides
 * the Img once IsUsed is set and applies the chosen-cell scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignItem : MonoBehaviour
{
    public bool IsUsed;

    public bool IsChose;

    Text dayTx;

    Image state;

    public void InitObj()
    {
        dayTx = transform.Find("Text").GetComponent<Text>();
        state = transform.Find("Img").GetComponent<Image>();
    }

    public void InitData()
    {
        // IsUsed and IsChose must be set before InitData, since they are only read here.
        if (IsUsed)
        {
            state.gameObject.SetActive(false);
            DebugManager.logData("图片显示为已领取");
        }
        else
        {
            state.gameObject.SetActive(true);
            DebugManager.logData("图片显示为未领取");
        }

        // The chosen cell is enlarged; any other goes back to its normal size.
        if (IsChose)
            gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        else
            gameObject.transform.localScale = Vector3.one;
    }
}
