/*
 * Fills one record row; amount is divided by 100, so "150" shows as "1.50元".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 个人提现记录的一行
/// </summary>
public class Recorditem : MonoBehaviour
{
    public void SetText(PersonTXData data)
    {
        transform.Find("time").GetComponent<Text>().text = data.optime;
        transform.Find("money").GetComponent<Text>().text = data.amount.ToMoney() + "元";
    }
}
