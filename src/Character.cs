/*
 * A pooled customer that walks a path to a stall, eats while a progress bar fills, and then
 * leaves. InitData must run on each spawn. Init finds child components and builds DailyProgress
 * and CharacterMove only the first time, then sets up the Spine animation and sorting.
 * CharacterMove calls ShowProgress on arrival, UpdateDaily each frame while the customer waits,
 * and DespawnCharacter when its path runs out. DailyProgress calls ProgressCallBack when eating is
 * done, and ContinueToMove sends an eaten customer out.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using DG.Tweening;
using ZALTANO;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Fram;

public static class CharacterAni
{
    public static string ResetAniName(this Character.AniType aniType)
    {
        return aniType.ToString().ToLower();
    }
}
public class Character : MonoBehaviour, IDisposable
{
    public enum AniType
    {
        walk,
        stand
    }

    private Animator m_CharacterAni;
    private Image progressSprite;
    private Image eatOverSp;
    private List<SpriteRenderer> spriteRenderer = new List<SpriteRenderer>();
    private CharacterMgr m_characterMgr;
    public CharacterMove characterMove { get; private set; }
    public DailyProgress dailyProgress { get; private set; }
    public MovePathType m_movePathType { get; private set; }
    private bool isMoveEnd;
    private bool progressOver;
    private bool m_InitSetTime;

    private StallPosCharacterData m_stallPosCharacterData;// 读取本地保存的角色数据用的


    private int characterIndex; //点位角色下标
    private IAnimationSystem m_SpAnimationSystem;

    public SkeletonDataAsset[] CharacterSprites => Global.Inst.skeletonDatas;

    public bool firstShowProgress { get; private set; }
    public GameStallItem m_gameStallItem { get; private set; }

    /// <summary>
    /// Init must come first because it creates characterMove and dailyProgress on a first spawn;
    /// isMoveEnd is cleared last so Update starts polling movement again.
    /// </summary>
    public void InitData(PathNode[] pathNodes, CharacterMgr characterMgr, MovePathType movePathType, GameStallItem gameStallItemData, int characterID)
    {
        Init(characterMgr, movePathType, gameStallItemData, characterID);
        characterMove.InitTrans(transform, pathNodes, gameStallItemData);
        this.gameObject.SetActive(true);
        dailyProgress.Dispose();
        eatOverSp.gameObject.SetActive(false);
        characterMove.SetDailyFun(UpdateDaily, ShowProgress);
        dailyProgress.SetDailyCallBack(ProgressCallBack);
        isMoveEnd = false;
    }

    private void Init(CharacterMgr characterMgr, MovePathType movePathType, GameStallItem gameStallItemData, int characterID)
    {
        m_movePathType = movePathType;
        m_gameStallItem = gameStallItemData;
        // A manager that is already set marks an object reused from the pool, so the components
        // found here and the renderer list entry are not added twice.
        if (m_characterMgr == null)
        {
            m_characterMgr = characterMgr;
            spriteRenderer.Add(this.GetComponent<SpriteRenderer>());
            progressSprite = this.transform.Find("Canvas/ProgressBg/progress").GetComponent<Image>();
            eatOverSp = this.transform.Find("Canvas/eatOverSp").GetComponent<Image>();
            dailyProgress = new DailyProgress(progressSprite);
        }
        if (characterMove == null)
        {
            characterMove = new CharacterMove(spriteRenderer, DespawnCharacter, this);
        }

        m_SpAnimationSystem = m_SpAnimationSystem ?? new SPAnimationSystem();

        Transform AniTransform = this.transform.Find("Ani");
        // Puts the character 40 orders above its stall; for example, a stall at order 5 gives 45.
        int sortingOrder = 40 + m_gameStallItem.M_SpriteRenderer.sortingOrder;
        // Clamps an ID past the end of the skeleton list to the last entry; for example, ID 9 with
        // 6 assets uses index 5.
        characterID = characterID >= CharacterSprites.Length ? (CharacterSprites.Length - 1) : characterID;
        // SPAnimationSystem.InitAnimator reads these by position: parent, child name, layer name,
        // order, skeleton asset.
        m_SpAnimationSystem.InitAnimator(AniTransform, $"SP{characterID}", "Game", sortingOrder, CharacterSprites[characterID]);
        SetCharacterLayer(sortingOrder);
    }

    public void SetCharacterLayer(int sortingOrder)
    {
        // Null keeps the default layer name there, and an order of 0 would be replaced by the
        // default order.
        m_SpAnimationSystem.SetDefaultAnimationLayer(null, sortingOrder);
        dailyProgress.SetCanvasLayerSort(sortingOrder);
    }

    public async Task StartEat()
    {
        await characterMove.StartEat();
    }

    /// <summary>
    /// Called by DailyProgress when eating finishes. A finish restored by SetEatTime skips the
    /// save, and the flag is cleared afterwards so later finishes do save.
    /// </summary>
    private void ProgressCallBack()
    {
        progressOver = true;
        eatOverSp.gameObject.SetActive(true);
        SetGrowTime();
        if (!m_InitSetTime)
        {
            DataSaveUtil.SaveLocalGameData();
        }
        m_InitSetTime = false;
    }
    public void ContinueToMove()
    {
        //判断是否吃完了
        if (isEatOver())
        {
            CharacterOut();
        }
        else
        {
            UIManager.Inst.ShowTip("顾客还未进食完成");
        }
    }

    /// <summary>
    /// Hides the done icon and switches to walking. It then frees the stall position so the path
    /// resumes, leaves the queue and returns the path to the random pool. Last, it adds 10
    /// experience to the player and to the stall.
    /// </summary>
    private void CharacterOut()
    {
        eatOverSp.gameObject.SetActive(false);
        PlayAni_Bool(AniType.walk.ToString(), AniType.stand.ToString());
        characterMove.CharacterOut();
        m_gameStallItem.queueCharacter.RemoveCharacter(this);
        GameController.Inst.pathMgr.randomPath.AddPath(m_movePathType, m_gameStallItem);
        //角色回家的时候增加经验值
        CurrencyManager.Inst.ChangeCurr(CurrType.Exp, 10);
        m_gameStallItem.RefreshStallExp(10);
    }



    /// <summary>
    /// Called by CharacterMove once the character stands at its stall position. firstShowProgress
    /// is set even on early return. Every arriving customer joins the queue and loads its saved
    /// data, but only one whose position allows eating shows a bar, starting at 0.
    /// </summary>
    private void ShowProgress(bool isShow, bool canDaily)
    {
        firstShowProgress = true;
        if (isEatOver())
        {
            Debug.Log($"{this.GetType()}: isEatOver()");
            return;
        }
        m_gameStallItem.queueCharacter.AddCharacter(this);
        //不是第一次加载，或者已经吃完了食物。
        //这里。是刷新是显示，刷新当前的摊位栏上的数据
        SetStallPosCharacterData(m_gameStallItem.GetFoodStall().GetCharactersLastCountData(characterIndex));
        if (!canDaily) //不是第一个，后面显示的角色不用显示
        {
            Debug.Log($"{this.GetType()}: canDaily");
            return;
        }
        if (isShow)
        {
            dailyProgress.ShowProgress(0);
        }
    }

    public void SetStallCharacterIndex(int stallIndex)
    {
        characterIndex = stallIndex;
    }
    public void RefreshStallCharacterIndex(int stallIndex)
    {
        characterIndex = stallIndex;
    }

    /// <summary>
    /// A timestamp alone restores progress by the time elapsed since it; for example, 90 seconds
    /// ago gives 90 seconds, and that finish will not save. Seconds alone add that much progress.
    /// Both together log an error, and neither does nothing.
    /// </summary>
    internal void SetEatTime(string time, float TotalSeconds = 0)
    {
        //当读取本地存储数据东西已经吃了一部分
        if (time != string.Empty && TotalSeconds == 0)
        {
            DateTime now = DateTime.Now;
            DateTime stampTime = TimeUtil.StampToDateTime(time);
            TimeSpan dateDiff = now - stampTime;//共计时  
            dailyProgress.AccelerateInTime((float)dateDiff.TotalSeconds);
            m_InitSetTime = true;
            PlayAni_Bool(AniType.stand.ToString(), AniType.walk.ToString());
        }
        else //时间不进吃食物
        if (time == string.Empty && TotalSeconds != 0)
        {
            m_InitSetTime = false;
            dailyProgress.AccelerateAddInTime(TotalSeconds);
        }
        else if (time != string.Empty && TotalSeconds != 0)
        {
            Debug.LogError($"{this.GetType()}: 设置吃食物的时间失败 *********  ");
        }
    }

    /// <summary>
    /// CharacterMove feeds this every frame with the stall position's time while the character
    /// waits there.
    /// </summary>
    private void UpdateDaily(int dailyTime)
    {
        if (this.isEatOver())
        {
            return;
        }
        dailyProgress.UpdateDaily(dailyTime);
    }

    void Update()
    {
        if (isMoveEnd)
            return;
        if (characterMove != null)
        {
            // Writes straight into dailyProgress.progressStatus and isMoveEnd; once isMoveEnd is
            // true, Update does nothing until InitData runs again.
            characterMove.UpdatePosition(out dailyProgress.progressStatus, out isMoveEnd);
        }
    }

    /// <summary>
    /// Run by CharacterMove when no path node is left. The reset places the transform first,
    /// Dispose sets isMoveEnd so Update stops, and the object returns to the pool last.
    /// </summary>
    private void DespawnCharacter()
    {
        characterMove.ResetData((v3) =>
        {
            this.transform.position = v3;
        });
        Dispose();
        m_SpAnimationSystem.Stop();
        m_characterMgr.CharacterDespawn(this.gameObject);
    }
    /// <summary>
    /// Null is ignored, so earlier data stays.
    /// </summary>
    public void SetStallPosCharacterData(StallPosCharacterData stallPosCharacterData)
    {
        if (stallPosCharacterData != null) //刚开始，没有初始化数据
        {
            m_stallPosCharacterData = stallPosCharacterData;
        }
    }

    public StallPosCharacterData GetStallPosCharacterData()
    {
        return m_stallPosCharacterData;
    }

    public void SetStartPos(Transform trans)
    {
        this.transform.position = trans.position;
    }

    //布局刷新之后 点位需要刷新
    public void RefreshPos()
    {
        characterMove.RefreshDailyPos();
    }

    #region 进食中的处理方式
    /// <summary>
    /// 食物角色吃完食物 ， isEat == true
    /// </summary>
    public bool isEatOver()
    {
        // A finished bar counts only once saved stall data has been loaded.
        return progressOver && m_stallPosCharacterData != null;
    }

    public bool isEating()
    {
        return dailyProgress.HasBeginEat();
    }

    /// <summary>
    /// 加速角色吃完食物
    /// </summary>
    public void AccelerateEat()
    {
        // Marks the character as eaten and sets the grow time directly, without waiting for
        // ProgressCallBack.
        progressOver = true;
        dailyProgress.Accelerate();
        SetGrowTime();
    }

    private void SetGrowTime()
    {
        if (m_stallPosCharacterData != null)
        {
            // Writes a timestamp 100 days before today, then stores the data back in the stall's
            // slot at characterIndex.
            m_stallPosCharacterData.growTime = TimeUtil.GetTimeStamp(DateTime.Today.AddDays(-100));

            m_gameStallItem.GetFoodStall().characters[characterIndex] = m_stallPosCharacterData;
        }
    }

    /// <summary>
    /// Clears per-spawn state only; cached components, CharacterMove and the animation system are
    /// kept for the next spawn.
    /// </summary>
    public void Dispose()
    {
        isMoveEnd = true;
        progressOver = false;
        m_movePathType = MovePathType.None;
        m_gameStallItem = null;
        m_stallPosCharacterData = null;
    }
    #endregion



    public void PlayAni_Bool(string thisAniName, string lastAniName)
    {
        // Uses Play's default closeSwitch, so any switching loop ends; lastAniName is not passed
        // on.
        m_SpAnimationSystem.Play(thisAniName);
    }
}
