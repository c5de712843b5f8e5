using UnityEngine;

public class TipInfo 
{
    public TipType tipType;
    public string TipMes;
}
