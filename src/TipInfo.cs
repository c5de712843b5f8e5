/*
 * Pairs a tip message string with its TipsType.
 */
using UnityEngine;

public class TipInfo 
{
    public TipsType tipType;
    public string TipMes;
}
