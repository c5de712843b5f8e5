/*
 * Spends a stored spawn count to add a new character. Awake credits one count per 10 seconds away,
 * caps the stored value at 10 and copies it into count; InitItem wires the button and a repeating
 * slider fill that adds one count each time it fills. A click passes a 0.5-second lock and stall
 * checks, then spawns, or with no count left offers an ad that refills to 10. Spawns, fills and ad
 * refills go through RefreshSpawnCount(true), which mirrors count into gSpawnCount and saves.
 */
using DG.Tweening;
using Fram;
using ZALTANO;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class SpawnNewCharacterItem : MonoBehaviour
{
    private Button m_newCharacterBtn;
    Image slider;
    Text spawnCount;

    int count = -1;

    Tweener tweener;
    bool ADToAddCount;
    int farmTimes;
    bool isRed = true;

    void Awake()
    {
        // The offline credit is secondsAway / 10; for example, 45 seconds gives 4.5, which is cast
        // down to 4.
        float secondsAway = (float)(DateTime.Now - TimeUtil.StampToDateTime(Global.Inst.userData.cUserData.gExitLoginTime)).TotalSeconds;

        // More than 100 seconds away gives the cap of 10.
        int offlineCount = (int)(secondsAway / 10f > 10 ? 10 : secondsAway / 10f);

        Global.Inst.userData.cUserData.gSpawnCount += offlineCount;

        // The stored count is capped at 10 before it is copied into count.
        if (Global.Inst.userData.cUserData.gSpawnCount >= 10)
            Global.Inst.userData.cUserData.gSpawnCount = 10;

        count = Global.Inst.userData.cUserData.gSpawnCount;

        InitItem();
    }

    public void InitItem()
    {
        m_newCharacterBtn = GetComponent<Button>();
        ExtendUtil.ButtonAction(m_newCharacterBtn, SpawnCharacter, false, true, GameAudio.FarmNewCows);

        slider = transform.Find("sliderbg/slider").GetComponent<Image>();
        spawnCount = transform.Find("bg/num").GetComponent<Text>();

        InvokeRepeating(nameof(AddSpawnCount), 1, 1);
        slider.fillAmount = 0;

        ObservableMgr.RegisterRefreshUpdateFun(AddSpawnCount);
        // false: the offline-adjusted count is shown but not saved here.
        RefreshSpawnCount(false);
    }
    bool isCanClick = true;
    public void SpawnCharacter()
    {
        if (!isCanClick)
        {
            Debug.Log($"{this.GetType()}: 无法产生新的小人");
            return;
        }
        var hasPath = GameController.Inst.gameStalls.GetNotNullStall();

        if (!CanSpawn(hasPath))
            return;

        // Further clicks are ignored until WaitToClick's 0.5-second wait clears the flag.
        isCanClick = false;
        WaitToClick().WrapErrors();

        if (!hasPath)
        {
            NormalSingleton<UIManager>.Inst.ShowTip("当前摊位已满，无需招揽顾客");
            return;
        }

        if (GetCount > 0)
        {
            SpawnNew();
            return;
        }

        // While this is set, AddSpawnCount holds the slider at zero; the ad's reward callback or
        // its second callback clears it.
        ADToAddCount = true;
        NormalSingleton<GameViewTool>.Inst.ShowActionADView(sEventType.RewardFarmNewCows, VideoRewardCallBackType.Common, CallBackFun, () => { ADToAddCount = false; });
    }

    private void CallBackFun()
    {
        // The ad sets the count to the cap of 10 rather than adding one, and it also saves through
        // SaveGameData besides the local save.
        Global.Inst.userData.cUserData.gSpawnCount = 10;
        count = Global.Inst.userData.cUserData.gSpawnCount;
        RefreshSpawnCount(true);
        ADToAddCount = false;
        DataSaveUtil.SaveGameData();
    }

    async Task WaitToClick()
    {
        await WaitForSecondsUtil.WaitForTaskDailyTime(0.5f);
        isCanClick = true;
    }

    private void SpawnNew()
    {
        GameController.Inst.SpawnNewCharacter();
        count--;
        RefreshSpawnCount(true);
        ShowFreeReward();
    }

    private void ShowFreeReward()
    {
        ADMgr.SendType(sEventType.FarmNewCows);
        farmTimes++;
        // With cFarmBannerRate 3, the fourth spawn triggers a reward and resets the counter.
        // Rewards alternate, red first because isRed starts true, then diamonds.
        if (farmTimes > Global.Inst.gameConfig.cFarmBannerRate)
        {
            farmTimes = 0;

            if (isRed)
            {
                RewardUtil.CommonGetRed(sEventType.FarmNewCows);
                isRed = false;
            }
            else
            {
                RewardUtil.CommonGetRes(sEventType.FarmNewCows, AddRewardType.Diamond, Global.Inst.gameConfig.cPlantClickDiamondValue);
                isRed = true;
            }
        }
    }

    private void AddSpawnCount()
    {
        // At the cap of 10, or while an ad is pending, the slider is kept empty so no count
        // accrues.
        if (GetCount >= 10 || ADToAddCount)
        {
            slider.fillAmount = 0;
            return;
        }

        // Each call adds a tenth of the last frame's deltaTime; CheckAddCount turns a full slider
        // into one count and empties it.
        slider.fillAmount += Time.deltaTime / 10;
        CheckAddCount();
    }

    private void CheckAddCount()
    {
        if (slider.fillAmount >= 1)
        {
            slider.fillAmount = 0;
            count++;
            RefreshSpawnCount(true);
        }
    }

    private void RefreshSpawnCount(bool save)
    {
        spawnCount.text = count.ToString();
        if (save)
        {
            Global.Inst.userData.cUserData.gSpawnCount = count;
            DataSaveUtil.SaveLocalGameData();
        }
    }

    private int GetCount => count;

    private bool CanSpawn(bool hasPath)
    {
        // The daily limit is checked before any stall state, so it blocks spawning even when a
        // stall is free.
        if (Global.Inst.userData.cUserData.cFeedMax <= 0)
        {
            NormalSingleton<UIManager>.Inst.ShowTip("您今日招揽顾客的数量已达上限");
            return false;
        }

        // With no free stall, the first match decides the prompt: a locked stall offers its ad
        // unlock, else a stall that has finished eating shows its UI, else a random stall offers
        // acceleration. Each of these returns false, so true means a free stall exists.
        GameStallItem stallItem = null;

        //未解锁摊位
        if (!hasPath && GameController.Inst.gameStalls.StallsHasLock(out stallItem))
        {
            stallItem.ADUnLockStall();
            return false;
        }

        //摊位需收摊
        if (!hasPath && GameController.Inst.gameStalls.StallsHasEatOver(out stallItem))
        {
            stallItem.ShowUI();
            return false;
        }

        if (!hasPath)
        {
            var stallIndex = RandomSystemUtil.RandomSeedNormally(0, GameController.Inst.gameStalls.GetCount() - 1);
            GameController.Inst.gameStalls.GetStallItemIndex(stallIndex).ShowAccelerate();

            return false;
        }

        return true;
    }

    /// <summary>
    /// Changes count only; the text and saved count update at the next refresh.
    /// </summary>
    public void AddSpawnCount(int spawnCount)
    {
        count += spawnCount;
    }


}
