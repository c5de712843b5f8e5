/*
 * Holds the client-side list of chip pot entries and a sprite cache keyed by entry id. Server
 * responses arrive through GetChipItemConfig, which parses the JSON, rejects any payload with a
 * null row and passes complete ones to InitORRefreshData. The first accepted payload goes through
 * InitChipItemData and later ones through DoRefresh; both rebuild chipDatas from the first
 * totalCount rows and publish the result to GameManager. An attached loop list is then built or
 * redrawn, and CheckChipUpdate records upgraded categories that ShowChipUpdateView shows once
 * later. Sprites are loaded by coroutine on demand and kept in chip_SP.
 */
using System.Collections.Generic;
using Fram;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using ZALTANO;

/// <summary>
/// 聚宝盆数据管理
/// </summary>
public class ChipItemDataMgr : NormalSingleton<ChipItemDataMgr>
{
    /// <summary>
    /// 聚宝盆用语返回数据结构
    /// </summary>
    public static GetJBPDataCheckBack _getJBPDataCheckBack;
    /// <summary>
    /// 是否是初始化
    /// </summary>
    public bool InitChipMgr { get; private set; }
    /// <summary>
    /// 数量
    /// </summary>
    private List<ChipData> chipDatas = new List<ChipData>();

    /// <summary>
    /// The getter returns the same list that DoRefresh clears and refills, so anyone holding the
    /// reference sees each refresh.
    /// </summary>
    public List<ChipData> ChipDatas { get => chipDatas; private set => chipDatas = value; }
    /// <summary>
    /// 聚宝盆总数
    /// </summary>
    public int totalCount = 4;

    /// <summary>
    /// 配置图标(地址)
    /// </summary>
    public static readonly string[] urls = {
                              "https://gimg2.baidu.com/image_search/src=http%3A%2F%2Finews.gtimg.com%2Fnewsapp_bt%2F0%2F14006646234%2F641&refer=http%3A%2F%2Finews.gtimg.com&app=2002&size=f9999,10000&q=a80&n=0&g=0n&fmt=jpeg?sec=1635239907&t=7b0af1aefb1673cae0a4c27a91fa17a3",
                              "https://gimg2.baidu.com/image_search/src=http%3A%2F%2Fimg.72qq.com%2Ffile%2F202007%2F21%2Fbdf0f99fc8.jpeg&refer=http%3A%2F%2Fimg.72qq.com&app=2002&size=f9999,10000&q=a80&n=0&g=0n&fmt=jpeg?sec=1635240849&t=d187bd0fe60062a5e508fff74519b951",
                              "https://gimg2.baidu.com/image_search/src=http%3A%2F%2Fc-ssl.duitang.com%2Fuploads%2Fitem%2F201810%2F18%2F20181018093413_mkWn5.thumb.400_0.jpeg&refer=http%3A%2F%2Fc-ssl.duitang.com&app=2002&size=f9999,10000&q=a80&n=0&g=0n&fmt=jpeg?sec=1635491951&t=60043fbf35c243e65ddb7299b3728d18",
                              "https://gimg2.baidu.com/image_search/src=http%3A%2F%2Finews.gtimg.com%2Fnewsapp_bt%2F0%2F13217979054%2F641.jpg&refer=http%3A%2F%2Finews.gtimg.com&app=2002&size=f9999,10000&q=a80&n=0&g=0n&fmt=jpeg?sec=1635492051&t=6419f32af73ec5006ed42c2e41c77828"
    };
    /// <summary>
    /// 聚宝盆图标缓存
    /// </summary>
    public Dictionary<int, Sprite> chip_SP = new Dictionary<int, Sprite>();

    /// <summary>
    /// Works once: a second call logs an error and returns without touching the data.
    /// </summary>
    public void InitChipItemData(GetJBPDataCheckBack getJBPDataCheckBack)
    {
        if (InitChipMgr)
        {
            UnityEngine.Debug.LogError("已经初始化过了，不可二次初始化");
            return;
        }
        // A null argument keeps the previously stored response and totalCount, so DoRefresh then
        // runs on whatever _getJBPDataCheckBack already holds.
        if (getJBPDataCheckBack != null)
        {
            _getJBPDataCheckBack = getJBPDataCheckBack;
            totalCount = 4;
        }
        InitData();
        {
            // The flag is set only after InitData returns, so if parsing throws, the manager stays
            // uninitialised and the next response comes through this method again.
            InitChipMgr = true;
        }
    }

    /// <summary>
    /// 初始化配置数据
    /// </summary>
    void InitData()
    {
        DoRefresh(_getJBPDataCheckBack);
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    public void DoRefresh(GetJBPDataCheckBack getJBPDataCheckBack)
    {
        // Rebuilds from scratch: the list is cleared and refilled with exactly totalCount entries
        // from PieceData rows 0 to totalCount-1. With totalCount 4, rows 4 and beyond are ignored.
        chipDatas.Clear();
        for (int i = 0; i < totalCount; i++)
        {
            ChipData chipData = new ChipData();
            // A non-numeric value makes int.Parse throw, leaving the list holding only the rows
            // built so far.
            chipData.id = int.Parse(getJBPDataCheckBack.PieceData[i]["id"]);
            chipData.restTime = int.Parse(getJBPDataCheckBack.PieceData[i]["restTime"]);
            chipData.timeLimit = int.Parse(getJBPDataCheckBack.PieceData[i]["timeLimit"]);
            chipData.pieces = int.Parse(getJBPDataCheckBack.PieceData[i]["pieces"]);
            chipData.piecesMax = int.Parse(getJBPDataCheckBack.PieceData[i]["piecesMax"]);
            chipData.category = getJBPDataCheckBack.PieceData[i]["category"];
            chipData.url = getJBPDataCheckBack.PieceData[i]["url"];
            chipData.title = getJBPDataCheckBack.PieceData[i]["title"];
            chipData.amount = int.Parse(getJBPDataCheckBack.PieceData[i]["amount"]);
            chipData.content = getJBPDataCheckBack.PieceData[i]["content"];
            chipDatas.Add(chipData);
        }
        // Publishes both the rebuilt list and the raw rows to GameManager after every rebuild.
        MonoSingletonAutoAdd<GameManager>.Inst.chipDatas = chipDatas;
        MonoSingletonAutoAdd<GameManager>.Inst.chipDicDatas = getJBPDataCheckBack.PieceData;
    }
    /// <summary>
    /// 根据id获取图片
    /// </summary>
    /// <param name="id"></param>
    /// <param name="action"></param>
    public void GetChipSprite(int id,Action<Sprite> action,string url,Image icon=null)
    {
        // A load starts only when the id is not cached. The callback receives whatever the cache
        // holds at this moment, and the icon, if given, is assigned by DoAddSP once the load
        // delivers the sprite.
        if (!HasChipSprite(id))
        {
            DoAddSP(url, id, icon);
        }
        action?.Invoke(GetChipSprite(id));
    }
    /// <summary>
    /// Cache warm-up without a callback: requests the sprite only if the id has none yet.
    /// </summary>
    public void GetChipSprite(int id, string url)
    {
        if (!HasChipSprite(id))
        {
            DoAddSP(url, id);
        }     
    }
    void DoAddSP(string url, int id, Image image = null)
    {
        // The load runs as a coroutine on UniRx's MainThreadDispatcher, and the delegate caches
        // the sprite and sets it on the image when one was passed.
        MainThreadDispatcher.StartCoroutine(Utils.LoadLocalImage(url, image, delegate (Sprite sp)
        {
            AddChipSprite(id, sp);
            if (image)
            {
                image.sprite = sp;
            }
        }));
    }
    /// <summary>
    /// 把图片加入缓存
    /// </summary>
    /// <param name="id"></param>
    /// <param name="sp"></param>
    void AddChipSprite(int id, Sprite sp)
    {
        // Keeps the first sprite per id. If two loads for the same id start before either
        // finishes, the later result is dropped.
        if (!chip_SP.ContainsKey(id))
        {
            chip_SP.Add(id, sp);
        }
    }
    /// <summary>
    /// 根据id获取对应的渐层索引图片
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Sprite GetChipSprite(int id)
    {
        // Returns null for ids with no cached sprite, including ids whose load is still running.
        if (chip_SP.ContainsKey(id))
        {
            return chip_SP[id];
        }
        return null;
    }
    /// <summary>
    /// 确认是否有对应id的图片
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    bool HasChipSprite(int id)
    {
        return chip_SP.ContainsKey(id);
    }
    /// <summary>
    /// 获取单个数据
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public ChipData GetItemData(int index)
    {
        // Indexes from totalCount up return null, so with four entries index 4 does too.
        if (index < 0 || index >= totalCount)
        {
            return null;
        }

        return chipDatas[index];
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="index"></param>
    /// <param name="id"></param>
    public void RefreshChipItemData(int index, int id)
    {
        // Same bounds rule as GetItemData: negative indexes and those from totalCount up are
        // rejected.
        if (index < 0 || index >= totalCount)
        {
            return;
        }
        // Only the id is rewritten; the entry's other fields keep the values from the row it was
        // built from.
        chipDatas[index].id = id;
    }
    /// <summary>
    /// 刷新信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pieces"></param>
    public void RefreshChipItemNum(int id, int pieces)
    {
        // Matches the first entry with this id. List.Find returns null when none matches, so the
        // id must already be present in chipDatas.
        ChipData chipData = chipDatas.Find((ChipData chip) => {
            return chip.id == id;
            
        });
        chipData.pieces = pieces;
    }
    /// <summary>
    /// 获取聚宝盆配置回调
    /// </summary>
    /// <param name="chipItemParaStruct"></param>
    public void GetChipItemConfig(ChipItemParaStruct chipItemParaStruct)
    {
        // On an HTTP error or a null body nothing happens: no callbacks run and the data is left
        // as it was.
        if (!chipItemParaStruct.args.HasError)
        {
            if (chipItemParaStruct.args.Value != null)
            {
                UnityEngine.Debug.LogError("聚宝盆配置  " + chipItemParaStruct.args.Value);
                // Re-parses the body with Json2TFirst and overwrites any getJBPDataCheckBack the
                // caller put in the struct.
                chipItemParaStruct.getJBPDataCheckBack = chipItemParaStruct.args.Json2TFirst<GetJBPDataCheckBack>();
                {
                    // Any null row in PieceData rejects the whole payload. Example: four rows with
                    // one null give nullRowCount 1, so no data is applied and loadingCallBack, if
                    // set, fires five seconds later through a UniRx timer.
                    int nullRowCount = 0;
                    for (int i = 0; i < chipItemParaStruct.getJBPDataCheckBack.PieceData.Length; i++)
                    {
                        if (chipItemParaStruct.getJBPDataCheckBack.PieceData[i] == null)
                        {
                            nullRowCount++;
                        }
                    }
                    if (nullRowCount == 0)
                    {
                        InitORRefreshData(chipItemParaStruct);
                    }
                    else
                    {
                        if (chipItemParaStruct.loadingCallBack != null)
                        {
                            Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe((_) => {
                                chipItemParaStruct.loadingCallBack?.Invoke();
                            });
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The path depends on InitChipMgr: the first accepted payload initialises and later ones
    /// refresh in place.
    /// </summary>
    void InitORRefreshData(ChipItemParaStruct chipItemParaStruct)
    {
        if (!InitChipMgr)
        {
            InitChipItemData(chipItemParaStruct.getJBPDataCheckBack);
        }
        else
        {
            DoRefresh(chipItemParaStruct.getJBPDataCheckBack);
        }
        if (chipItemParaStruct.loopListCallBack != null)
        {
            {

                if (chipItemParaStruct.mLoopListView!=null)
                {
                    if (!chipItemParaStruct.mLoopListView.ListViewInit)
                    {
                        // The list view is created with one item more than totalCount, so 4
                        // entries give 5 items; later payloads only redraw the shown items.
                        chipItemParaStruct.mLoopListView.InitListView(totalCount + 1, chipItemParaStruct.loopListCallBack);
                    }
                    else
                    {
                        chipItemParaStruct.mLoopListView.RefreshAllShownItem();
                    }
                    
                }

            }
        }
        UnityEngine.Debug.Log(chipItemParaStruct.isRefetch);
        // Runs after the data is applied, on both the init and the refresh path.
        CheckChipUpdate(chipItemParaStruct);

    }

    /// <summary>
    /// showChipUpdate marks that m_pRefreshData holds upgrades not yet shown; ShowChipUpdateView
    /// consumes both.
    /// </summary>
    private bool showChipUpdate = false;
    private ExtraRewardmgr.PRefreshData m_pRefreshData;
    
    void CheckChipUpdate(ChipItemParaStruct chipItemParaStruct)
    {
        ExtraRewardmgr.PRefreshData nPRefreshData = default;
        nPRefreshData.strs = new List<string>();
        // Collects the category of each of the first totalCount UpdatePiece rows whose
        // PieceDataUpdated parses to 1. Example: flags 1, 0, a null row and 1 give two categories.
        // A null UpdatePiece ends the loop at once.
        for (int i = 0; i < totalCount; i++)
        {
            if (chipItemParaStruct.getJBPDataCheckBack.UpdatePiece == null)
            {
                break;
            }
            if (chipItemParaStruct.getJBPDataCheckBack.UpdatePiece[i] != null && int.Parse(chipItemParaStruct.getJBPDataCheckBack.UpdatePiece[i]["PieceDataUpdated"]) == 1)
            {
                nPRefreshData.strs.Add(chipItemParaStruct.getJBPDataCheckBack.UpdatePiece[i]["category"]);
            }
        }
        // With no upgrades, any pending data and the flag are cleared, so an older pop-up is not
        // shown later.
        if (nPRefreshData.strs.Count == 0)
        {
            m_pRefreshData.strs?.Clear();
            showChipUpdate = false;
            return; 
        }
        nPRefreshData.showTurn = false;
        nPRefreshData.actionP = null;
         //当前如果是有引导，等带引导完成后在弹
        if (GuideController.IsGuideOver())
        {
            // Data is stored only once the guide is over; otherwise the flag and the previous
            // m_pRefreshData are left as they were.
            showChipUpdate = true;
            m_pRefreshData = nPRefreshData;
        }
    }

    //这个引导完成之后都，统一界面一块弹
    public void ShowChipUpdateView()
    {
        // Shows the stored upgrades at most once: the flag is cleared after the view opens, and
        // later calls do nothing until CheckChipUpdate stores new ones.
        if (showChipUpdate)
        {
            GameViewTool.Inst.ShowChipPRefreshView(m_pRefreshData);
            showChipUpdate = false;
        }
    }
}
