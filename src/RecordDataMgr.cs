/*
 * Fetches the player's withdrawal records and turns each returned row into a PersonTXData holding
 * its amount and optime.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using ZALTANO;
using System;

public class TxData
{
    public Dictionary<string, string>[] data;
}
public class PersonTXData
{
    public string optime;
    public string amount;
}
public class RecordDataMgr : NormalSingleton<RecordDataMgr>
{
    TxData txData;
    List<PersonTXData> personTXDatas = new List<PersonTXData>();
    public async Task GetHttpData()
    {
        personTXDatas.Clear();
        MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.getSelfTXData + UserCustom.GetUser_TokenID(), CallBackMode);
        // The task ends after one second whether or not the response has arrived; BackData returns
        // the same list, which fills whenever the callback runs.
        await new WaitForSeconds(1);
    }

    private void CallBackMode(HttpCallBackArgs args)
    {
        if (!args.HasError)
        {
            DebugManager.logData("个人提现记录" + args.Value);
            txData = args.Json2T<TxData>();

        }
        // On error, txData keeps its last parsed value and Showdata rebuilds from it; if nothing
        // was ever parsed, the list stays empty.
        Showdata();
    }

    void Showdata()
    {
        if (txData == null)
        {
            return;
        }

        // A null data array counts as zero rows.
        int rowCount = txData.data == null ? 0 : txData.data.Length;
        for (int i = 0; i < rowCount; i++)
        {
            PersonTXData personTXData = new PersonTXData();
            personTXData.amount = txData.data[i]["amount"];
            personTXData.optime = txData.data[i]["optime"];
            personTXDatas.Add(personTXData);
        }

    }
    public List<PersonTXData> BackData() { return personTXDatas; }
}
