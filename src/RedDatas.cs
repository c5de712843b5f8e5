/*
 * Holds redTx, MoneyTx and a state field that starts at 0.
 */
using UnityEngine;

public class RedDatas 
{
    public string redTx;
    public float MoneyTx;
    public int state=0;
}
