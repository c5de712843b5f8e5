/*
 * Drives the chip countdown from a persistent object. Init fetches the chip data once and
 * registers CheckData with ObservableMgr. CheckData pauses work only while ChipView exists but is
 * inactive. About once per second, RefreshData formats each chip's restTime, passes the text to
 * the registered callbacks and refetches the data when a category's day count first enters the
 * range -10 to 0. Every response goes to ChipItemDataMgr.GetChipItemConfig, and only the
 * non-refetch response also preloads sprites.
 */
using DG.Tweening;
using Fram;
using ZALTANO;
using System;
using System.Collections.Generic;
using UnityEngine;
using static ExtraRewardmgr;

public class ChipUpdateMgr : MonoSingleton<ChipUpdateMgr>
{
    GameObject chipView;
    float time;
    bool updateDaily;
    /// <summary>
    /// Categories that have already triggered a refetch. Each is added once and never removed here,
    /// so each category refetches at most once for the life of this object.
    /// </summary>
    Dictionary<string, bool> updateOverDays = new Dictionary<string, bool>();
    /// <summary>
    /// Indexed by chip position: once any callback is registered, index i must belong to chip i and
    /// there must be one per chip.
    /// </summary>
    List<Action<string>> updateFun = new List<Action<string>>();
    public static void InitObj()
    {
        GameObject gameObject = new GameObject { name = "ChipUpdateMgr" };
        //挂脚本
        gameObject.AddComponent<ChipUpdateMgr>();
        //保证该物体常驻  
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The initial fetch passes isRefetch = false, so icons are preloaded; the refresh handler is then
    /// registered for per-frame calls.
    /// </summary>
    public void Init()
    {
        GetChipServerData(false);

        ObservableMgr.RegisterRefreshUpdateFun(CheckData);
    }

    void CheckData()
    {
        // When ChipView is not registered the countdown still runs; only an existing but inactive
        // view pauses it.
        if (UIManager.Inst.HasView("UI/MIDDLE_UI/ChipView"))
        {

            chipView = UIManager.Inst.GetViwePrefab("UI/MIDDLE_UI/ChipView").gameObject;
            if (!chipView.activeInHierarchy)
            {
                return;
            }
        }
        RefreshData();

    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void RefreshData()
    {
        // Time accumulates across frames and resets to 0 once it reaches one second, so any
        // fraction above one second is dropped.
        time += Time.deltaTime;
        if (time >= 1)
        {
            time = 0;
            for (int i = 0; i < ZALTANO.NormalSingleton<ChipItemDataMgr>.Inst.ChipDatas.Count; i++)
            {
                ChipData chipData = ZALTANO.NormalSingleton<ChipItemDataMgr>.Inst.ChipDatas[i];
                // Null entries and negative restTime values are skipped.
                if (chipData == null || chipData.restTime < 0)
                {
                    continue;
                }
                int day = 0;
                string hms = TimeUtil.parseTimeDays(chipData.restTime.ToString(), out day);
                if (updateFun.Count > 0)
                {
                    updateFun[i]?.Invoke(hms);
                }
                // The refetch check stops once every chip has an entry in updateOverDays.
                if (updateOverDays.Count < ZALTANO.NormalSingleton<ChipItemDataMgr>.Inst.ChipDatas.Count)
                {
                    bool keyExists = false;
                    foreach (KeyValuePair<string, bool> kvp in updateOverDays)
                    {
                        if (chipData.category == kvp.Key && kvp.Value)
                        {
                            keyExists = true;
                        }
                    }

                    // Example: day 0 or -3 with an unflagged category triggers a refetch, while
                    // day 1 or -11 does not. The break allows at most one refetch per tick.
                    if (day <= 0 && day >= -10 && !keyExists)
                    {
                        updateDaily = true;
                        updateOverDays.Add(chipData.category, true);
                        //请求服务器
                        Debug.Log($"{GetType()}: 请求服务器拉去配置  {chipData.category}");
                        GetChipServerData(true);
                        break;
                    }
                }
            }
        }
    }
    public void GetChipServerData(bool isRefetch)
    {
        ZALTANO.MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.getJBPData + UserCustom.GetUser_TokenID(false), delegate (ZALTANO.HttpCallBackArgs args)
        {
            GetChipServerDataCallBack(args, isRefetch);
        }, false);
    }

    private void GetChipServerDataCallBack(ZALTANO.HttpCallBackArgs args, bool isRefetch)
    {
        if (args.ErrorJson)
        {
            return;
        }

        GetJBPDataCheckBack getJBPDataCheckBack = args.Json2TFirst<GetJBPDataCheckBack>();

        // The rows reach GameManager before GetChipItemConfig checks them, so GameManager gets
        // them even when that payload is rejected for null rows.
        ZALTANO.MonoSingletonAutoAdd<GameManager>.Inst.chipDicDatas = getJBPDataCheckBack.PieceData;
        ChipItemParaStruct chipItemParaStruct = new ChipItemParaStruct()
        {
            args = args,
            getJBPDataCheckBack = getJBPDataCheckBack,
            isRefetch = isRefetch,
        };
        ZALTANO.NormalSingleton<ChipItemDataMgr>.Inst.GetChipItemConfig(chipItemParaStruct);
        updateDaily = false;
        // Only the initial fetch warms the sprite cache, with one request per row using its id and
        // url.
        if (!isRefetch)
        {
            for (int i = 0; i < ZALTANO.MonoSingletonAutoAdd<GameManager>.Inst.chipDicDatas.Length; i++)
            {

                ZALTANO.NormalSingleton<ChipItemDataMgr>.Inst.GetChipSprite(int.Parse(ZALTANO.MonoSingletonAutoAdd<GameManager>.Inst.chipDicDatas[i]["id"]), ZALTANO.MonoSingletonAutoAdd<GameManager>.Inst.chipDicDatas[i]["url"]);
            }
        }
    }


    /// <summary>
    /// Register in chip order, since RefreshData calls updateFun[i] for chip i.
    /// </summary>
    public void AddUpdateFunList(Action<string> action)
    {
        updateFun.Add(action);
    }
    public void RemoveUpdateFunList(Action<string> action)
    {
        updateFun.Remove(action);
    }
    public void ClearUpdateFunList()
    {
        updateFun.Clear();
    }
}
