/*
 * One shown record's nickname, time, amount, url and ID, plus its item GameObject.
 */
using UnityEngine;

public class FullServicRecordData
{
    public string nickname { get; set; }
    public string Time { get; set; }
    public string amount { get; set; }
    public string url { get; set; }
    public string ID { get; set; }
    public GameObject itemObj;
}
