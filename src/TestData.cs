/*
 * Holds name, time and money strings for one entry.
 */
using DG.Tweening;
using UnityEngine;

public class TestData
{
    public string name { get; set; }
    public string Time { get; set; }
    public string Money { get; set; }
}
