/*
 * Runs one food stall on the map. InitData wires pointer events, finds child objects and takes the
 * saved FoodStall record; SetData must follow it to build the queue spots and respawn saved
 * customers. The stall level sets how many customers eat at once and shortens growth time. Clicks
 * open either the checkout view or the accelerate button, and drags pan the camera. Exp, level and
 * lock changes are written back through DataManager after each change.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine.Unity;
using ZALTANO;
using Fram;
using UniRx;
using System.Linq;
using LitJson;

public class GameStallItem : EventTriggerBase
{
	public FoodStallConfig stallConfig { get; private set; }
	bool isClick;
	bool isDraging;
	FoodStall m_FoodStall;
	public SpriteRenderer M_SpriteRenderer { get { return m_spriteRenderer; } }
	List<StallDailyPos> m_dailyPos;
	SpriteRenderer m_spriteRenderer;
	SpriteRenderer Lock;
	SpSliderProgress spSliderProgress;
	public AccelerateBtnItem m_AccelerateBtn { get; private set; }

	/// <summary>
	/// Customers served at once: stallLevel + 4, capped at m_SpawnAllCount, so level 0 gives 4 and
	/// level 1 or higher gives 5.
	/// </summary>
	int peopleNum
	{
		get
		{
			int ipeopleNum = m_FoodStall.stallLevel + 4;
			if (ipeopleNum >= m_SpawnAllCount)
			{
				ipeopleNum = m_SpawnAllCount;
			}
			return ipeopleNum;
		}
	}

	/// <summary>
	/// Config growth time divided by 1 + 0.1 per level and rounded up: a base of 30 at level 1
	/// gives ceil(30 / 1.1) = 28.
	/// </summary>
	int dailyTime { get { return Mathf.CeilToInt(NormalSingleton<Global>.Inst.gameConfig.GetGrowTime(m_FoodStall.ID.ToString()) / (1 + 0.1f * m_FoodStall.stallLevel)); } }

	public MovePathType stallPathType { get; set; }
	public QueueCharacter queueCharacter { get; private set; }
	StallLevelExpData m_stallLevelExpData;

	/// <summary>
	/// Loaded from DataManager on first access and reused afterwards.
	/// </summary>
	StallLevelExpData m_StallLevelExpData
	{
		get
		{
			if (m_stallLevelExpData == null)
			{
				m_stallLevelExpData = DataManager.Inst.foodStallsData.m_stallLevelExpData;
			}
			return m_stallLevelExpData;
		}
	}

	Transform dailyPosRoot;
	Button upgradeBtn;
	Button ADUnLockBtn;
	private const int m_SpawnAllCount = 5;
	SkeletonDataAsset m_SkeletonDataAsset;

	#region 出格子

	public void CharacterOut()
	{
		// Releases the front customer: drops its saved record, lets it walk on, re-spaces the
		// queue without awaiting it, and counts one daily-task step for this stall.
		if (queueCharacter.IsNotNull)
		{
			RemoveCharacter(queueCharacter.GetCharacter(0).GetStallPosCharacterData());
			queueCharacter.GetCharacter(0).ContinueToMove();
			queueCharacter.RefreshCharacterPos().WrapErrors();
			DailyTaskManager.Inst.AddTaskProgress(stallConfig.stallID);
		}
	}
	#endregion

	#region 进食相关

	/// <summary>
	/// 加速吃
	/// </summary>
	public void AccelerateEat(bool All, bool requestWeb = true)
	{
		// Only the first peopleNum queued customers are eating. With All false, only the first
		// unfinished one is sped up. The 20-diamond charge is requested only when someone was sped
		// up and requestWeb is true, while the sound plays in every case.
		bool canReward = false;
		for (int i = 0; i < peopleNum; i++)
		{
			if (i >= queueCharacter.GetCount)
			{
				break;
			}
			Character character = queueCharacter.GetCharacter(i);
			if (character != null)
			{
				if (!character.isEatOver())
				{
					canReward = true;
					character.AccelerateEat();
					if (!All)
					{
						break;
					}
				}
			}
		}
		if (canReward && requestWeb)
		{
			RewardUtil.CommonGetRes(sEventType.SkipGrowth, AddRewardType.Diamond, -20, () =>
			{
				CurrencyManager.Inst.ChangeCurr(CurrType.Dia, -20, true);
			});
		}
		AudioManager.Inst.PlayOnce(GameAudio.QuickEat.ToString());
	}

	/// <summary>
	/// Takes an object so that StallUpgradeCallBack can pass it to MainThreadDispatcher.Send. It
	/// restarts eating for the current peopleNum.
	/// </summary>
	void StartEat(object obj)
	{
		queueCharacter.StartCharacterEat(peopleNum).WrapErrors();
	}

	/// <summary>
	/// 是否有客人可以加速吃
	/// </summary>
	/// <returns></returns>
	public bool HasAccelerateEat()
	{
		// Same scan as AccelerateEat: only eating spots, stopping early when the queue is shorter
		// than peopleNum.
		for (int i = 0; i < peopleNum; i++)
		{
			if (i >= queueCharacter.GetCount)
			{
				break;
			}
			Character character = queueCharacter.GetCharacter(i);
			if (character != null)
			{
				if (!character.isEatOver())
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// 是否有吃完的客人了
	/// </summary>
	public bool HasEatOver()
	{
		for (int i = 0; i < peopleNum; i++)
		{
			if (i >= queueCharacter.GetCount)
			{
				break;
			}
			Character character = queueCharacter.GetCharacter(i);
			if (character != null)
			{
				if (character.isEatOver())
				{
					return true;
				}
			}
		}
		return false;
	}

	#endregion

	#region 管理逻辑
	//添加人
	public void AddCharacter(int chararcterID)
	{
		StallPosCharacterData stallPosCharacterData = null;
		// The saved list is capped at the number of built spots, so a full stall ignores the
		// customer without any notice.
		if (m_FoodStall.characters.Count < m_dailyPos.Count)
		{
			stallPosCharacterData = GetNewPosData(chararcterID);
			m_FoodStall.characters.Add(stallPosCharacterData);
			SaveStallData();
		}
	}

	public void RemoveCharacter(StallPosCharacterData stallPosCharacterData)
	{
		// Records are matched with Equals; an unmatched record leaves the data unchanged and
		// nothing is saved.
		for (int i = 0; i < m_FoodStall.characters.Count; i++)
		{
			if (m_FoodStall.characters[i].Equals(stallPosCharacterData))
			{
				m_FoodStall.characters.Remove(stallPosCharacterData);
				SaveStallData();
			}
		}
	}

	StallPosCharacterData GetNewPosData(int chararcterID)
	{
		// growTime is the current timestamp; InitHasChararcter later resumes the eating timer from
		// it.
		return new StallPosCharacterData()
		{
			characterID = chararcterID,
			growTime = TimeUtil.GetTimeStamp(),
			pathType = (int)stallPathType
		};
	}

	#endregion
	#region 点击事件
	public void StallClick()//点击事件
	{
		// HasLock returns true when the stall is unlocked, and it also refreshes the lock visuals.
		// A locked stall returns before the throttle flag is set. Otherwise the flag is set even
		// when the record is missing, and ClickReturn clears it after 0.8.
		if (isClick)
			return;
		// 检查是否锁上了
		if (!HasLock())
		{
			UIManager.Inst.ShowTip("到{0}级才能解锁", stallConfig.unlockLevel);
			return;
		}
		//检查是否有数据    
		if (ExtendUtil.IsNotNull(m_FoodStall))
		{
			if (queueCharacter.IsNotNull)
			{
				if (HasEatOver())
				{
					// At least one eater finished, so checkout takes priority over acceleration.
					ShowUI();
				}
				else
				{
					ShowAccelerate();
				}
			}
			else
			{
				UIManager.Inst.ShowTip("顾客还未进食完成");
			}
		}
		//实现简单节流处理
		isClick = true;
		ClickReturn().WrapErrors();

	}

	async Task ClickReturn()
	{
		await WaitForSecondsUtil.WaitForTaskDailyTime(0.8f);
		isClick = false;
	}

	public void ShowAccelerate()
	{
		m_AccelerateBtn.ShowAccelerate(transform, this);
	}

	public void ShowUI()
	{
		AudioManager.Inst.PlayOnce(GameAudio.Checkout.ToString());
		//广告  发送数据
		UIManager.Inst.ShowViewWithListener("UI/TOP_UI_UP/AD_TipView", EventMsgID.EVENT_GAME_SENDSTALLDATA, new object[] { this });
	}
	#endregion
	#region 按下移动操作

	public void OnPointerClickListener(GameObject gameObject, PointerEventData eventData)
	{
		// isDraging is cleared only in OnEndDragListener, so a click arriving while it is still
		// set does not count as a stall click.
		if (m_AccelerateBtn.isShow)
		{
			m_AccelerateBtn.HideSelf();
		}
		if (!isDraging)
		{
			StallClick();//点击
		}
	}

	public void OnDragListener(GameObject gameObject, PointerEventData eventData)//拖拽相机
	{
		if (m_AccelerateBtn.isShow)
		{
			m_AccelerateBtn.HideSelf();
		}
		OnDragCamera(eventData);
		isDraging = true;
	}

	public void OnEndDragListener(GameObject gameObject, PointerEventData eventData)//拖拽相机结束
	{
		isDraging = false;
	}

	#endregion

	//stallConfig
	internal void InitData(FoodStall foodStallConfig, int Index)
	{
		// InitComponent must run before SetStallConfigData and RefreshStallExp, because they use
		// the slider and lock buttons it finds. m_dailyPos starts empty here; RefreshStallExp(0)
		// skips SetPosCanDaily, which would otherwise log about missing spots.
		SetOnPointerClickListener(OnPointerClickListener, gameObject);
		SetOnDragListener(OnDragListener, gameObject);
		SetOnEndDragListener(OnEndDragListener, gameObject);
		dailyPosRoot = transform.Find("pos");
		InitComponent(Index);

		queueCharacter = new QueueCharacter();
		m_AccelerateBtn.gameObject.SetActive(false);
		SetStallConfigData(foodStallConfig);

		m_dailyPos = new List<StallDailyPos>();
		RefreshStallExp(0);
	}

	void InitComponent(int Index)
	{
		// The Spine child is named after this object plus SP, and its data asset is loaded from
		// Resources under SP/ with that same name. Setup happens only while the animation state is
		// null, and a state still null afterwards throws.
		string spineObjName = transform.name + "SP";
		SkeletonAnimation spineBG = transform.Find(spineObjName).GetComponent<SkeletonAnimation>();
		if (spineBG != null && spineBG.AnimationState == null)
		{
			SkeletonDataAsset asset = Resources.Load<SkeletonDataAsset>("SP/" + spineObjName);
			// 设置动画数据
			spineBG.skeletonDataAsset = asset;
			spineBG.Initialize(false);
			spineBG.gameObject.SetLayer("Game");
		}
		if (spineBG != null && spineBG.AnimationState == null)
		{
			throw new NullReferenceException($"{gameObject.name}  动画组件为空************* {spineBG}");
		}
		spSliderProgress = transform.Find("levelSliderBg").GetComponent<SpSliderProgress>();
		spSliderProgress.Init();
		m_spriteRenderer = GetComponent<SpriteRenderer>();
		// Each stall index gets its own sorting band: index 0 gives 100 and index 2 gives 300. The
		// queue spot layers are derived from this value.
		m_spriteRenderer.sortingOrder = (Index + 1) * 100;
		Lock = transform.Find("LOCK").GetComponent<SpriteRenderer>();
		if (m_AccelerateBtn == null)
		{
			// The button is looked up on the parent, so stalls that share a parent reach the same
			// object.
			m_AccelerateBtn = transform.parent.Find("AccelerateBtn").AddOrGet<AccelerateBtnItem>();
			m_AccelerateBtn.InitData();
		}
		upgradeBtn = transform.Find("UpgradeBtn").GetComponent<Button>();
		ADUnLockBtn = transform.Find("ADUnLockBtn").GetComponent<Button>();
		upgradeBtn.ButtonAction(UpgradeStall);
		ADUnLockBtn.ButtonAction(ADUnLockFun);


	}
	void ADUnLockFun()
	{
		ADUnLockStall();
	}
	void UpgradeStall()
	{
		StallUpgrade();
	}

	#region 角色初始化数据

	internal void SetData()
	{
		// Needs at least peopleNum children under pos; otherwise it logs and leaves the stall with
		// no spots or customers.
		if (dailyPosRoot.childCount < peopleNum)
		{
			Debug.LogError("配置错误::: 缺少路径点");
			return;
		}
		for (int i = 0; i < dailyPosRoot.childCount; i++)
		{

			dailyPosRoot.GetChild(i).gameObject.SetLayer(0);
		}
		RefreshDailyPos();
		InitHasChararcter();
	}

	//刷新stallConfig配置,刷新摊位站位,此2步是一个完整的摊位刷新操作
	public void SetStallConfigData(FoodStall foodStallConfig, bool refreshDailyPos = false)
	{
		m_FoodStall = foodStallConfig;
		stallConfig = DataManager.Inst.foodStallsData.GetStarFoodStall(m_FoodStall.ID);
		if (refreshDailyPos)
		{
			RefreshDailyPos();
		}
	}

	void InitHasChararcter()
	{
		// Saved customers are respawned onto spots in order, and records beyond the spot count are
		// skipped. Only those within the first peopleNum get their eating timer resumed from the
		// saved growTime.
		for (int i = 0; i < m_FoodStall.characters.Count; i++)
		{
			if (i >= m_dailyPos.Count)
			{
				break;
			}
			MovePathType pathType = (MovePathType)m_FoodStall.characters[i].pathType;
			int characterID = m_FoodStall.characters[i].characterID;
			Transform bornPos = m_dailyPos[i].GetTrans;
			var character = GameController.Inst.SpawnNewCharacter(bornPos, pathType, characterID);
			if (character != null)
			{
				var data = m_FoodStall.characters[i];
				character.SetStallPosCharacterData(data);
				character.characterMove.SetMoveIndex();
				if (i < peopleNum)
				{
					character.SetEatTime(m_FoodStall.characters[i].growTime.ToString(), 0f);
				}

			}

		}

	}
	#endregion
	#region 角色站位

	void RefreshDailyPos()
	{
		// Spots are taken from the last child of pos backwards. With 6 children and peopleNum 5,
		// it uses children 5 down to 1 and never child 0.
		m_dailyPos.Clear();
		for (int i = 0; i < peopleNum; i++)
		{
			Transform posTrans = dailyPosRoot.GetChild(dailyPosRoot.childCount - 1 - i);
			int lastDisLayer = m_spriteRenderer.sortingOrder;
			StallDailyPos dailyPos = new StallDailyPos(dailyTime, posTrans.position, lastDisLayer, posTrans);
			m_dailyPos.Add(dailyPos);
		}
		SetPosCanDaily();
		// Must follow the list rebuild, since the layers are computed from the new spots'
		// positions.
		SetStallWaitPosLayer(m_spriteRenderer.sortingOrder);

	}


	void SetPosCanDaily()
	{
		// Logs and marks nothing when a raised level makes peopleNum exceed the spots built so
		// far.
		if (m_dailyPos.Count < peopleNum)
		{
			Debug.LogError("配置错误::: 缺少路径点");
			return;
		}
		for (int i = 0; i < peopleNum; i++)
		{
			m_dailyPos[i].SetCanDaily();
		}
	}

	internal StallDailyPos GetStallDailyPos()
	{
		return FindDailyPos();
	}

	/// <summary>
	/// True when FindDailyPos finds any spot.
	/// </summary>
	internal bool isGetStallDailyPos(bool isFindCanDaily = false)
	{
		StallDailyPos sdp;
		if (isFindCanDaily)
		{
			sdp = FindDailyPos(true);
		}
		else
		{
			sdp = FindDailyPos();
		}
		if (sdp != null)
		{
			return true;
		}
		return false;
	}

	StallDailyPos FindDailyPos(bool isFindCanDaily = false)
	{
		// In both modes the loop takes the first spot whose HasDaily is false; it returns null
		// when every spot is taken.
		StallDailyPos stallDailyPos = default;
		for (int i = 0; i < m_dailyPos.Count; i++)
		{
			if (!m_dailyPos[i].HasDaily)
			{
				if (isFindCanDaily)
				{
					if (m_dailyPos[i].CanDaily)
					{
						stallDailyPos = m_dailyPos[i];
						break;
					}
				}
				stallDailyPos = m_dailyPos[i];
				break;
			}
		}
		return stallDailyPos;
	}

	#endregion
	public FoodStall GetFoodStall()
	{
		return m_FoodStall;
	}


	void SaveStallData()
	{
		NormalSingleton<DataManager>.Inst.SaveStallData(m_FoodStall);
	}

	#region 计算摊位站层

	public int GetTotalLayerOnStall()
	{
		// Starts at 0, so an empty list or all-negative layers give 0.
		int maxLayer = 0;
		for (int i = 0; i < m_dailyPos.Count; i++)
		{
			if (maxLayer < m_dailyPos[i].GetSortLayer)
			{
				maxLayer = m_dailyPos[i].GetSortLayer;
			}
		}
		return maxLayer;
	}

	float GetMinPos_Y_OnStall(out int minY_Index)
	{
		// Returns the lowest spot's y, with the index of the first spot at exactly that y; with no
		// spots it returns 1e9 and index -1.
		float minPosY = 1000000000f;
		for (int i = 0; i < m_dailyPos.Count; i++)
		{
			if (minPosY > m_dailyPos[i].GetPosition.y)
			{
				minPosY = m_dailyPos[i].GetPosition.y;
			}
		}
		minY_Index = m_dailyPos.FindIndex((pos) => { return pos.GetPosition.y == minPosY; });
		return minPosY;
	}

	void SetStallWaitPosLayer(int stallLayer)
	{
		int minY_Index;
		GetMinPos_Y_OnStall(out minY_Index);
		for (int i = 0; i < m_dailyPos.Count; i++)
		{
			m_dailyPos[i].GetSortLayer = CheckDis(minY_Index, stallLayer, i);
		}
	}

	int CheckDis(int minYIndex, int stallLayer, int index)
	{
		// The layer drops with world distance and with index gap from the lowest spot. Example:
		// stallLayer 300, distance 2.5 and a gap of 2 give floor(297.5) - 2 = 295, while the
		// lowest spot keeps 300.
		float dis = Vector3.Distance(m_dailyPos[minYIndex].GetPosition, m_dailyPos[index].GetPosition);
		return Mathf.FloorToInt(stallLayer - dis) - Mathf.Abs(minYIndex - index);
	}
	#endregion
	#region 升级事件操作

	public float GetStallExp(int totalExp)
	{
		// At or beyond the last entry's totalExp, it snaps stallLevel to the last level and
		// reports a full bar. Otherwise it finds the first entry whose totalExp exceeds the input
		// and subtracts the previous entry's totalExp, leaving the exp gained inside that level.
		int iMaxLevelExp = m_StallLevelExpData.levelExpDatas.Count - 1;
		float maxLevelExp = m_StallLevelExpData.levelExpDatas[iMaxLevelExp].totalExp;
		if (totalExp >= maxLevelExp)
		{
			m_FoodStall.stallLevel = m_StallLevelExpData.levelExpDatas[iMaxLevelExp].level;
			return 1;
		}
		int levelIndex = 0;

		for (; totalExp >= m_StallLevelExpData.levelExpDatas[levelIndex].totalExp; levelIndex++)
		{
			if (levelIndex >= m_StallLevelExpData.levelExpDatas.Count - 1)
				break;
		}
		if (levelIndex > 0)
		{
			totalExp -= (int)m_StallLevelExpData.levelExpDatas[levelIndex - 1].totalExp;
		}

		// The level's exp is a float, so this is the filled fraction: 10 of 50 gives 0.2.
		return totalExp / m_StallLevelExpData.levelExpDatas[m_FoodStall.stallLevel - 1].exp;
	}

	public bool HasLock()
	{
		// Returns true when isLock is 0. As a side effect, it shows the upgrade button and slider
		// for that case, and otherwise shows the lock sprite and the ad unlock button.
		if (m_FoodStall.isLock == 0)
		{
			SetLockGameObject(true);
		}
		else
		{
			SetLockGameObject(false);
		}
		return m_FoodStall.isLock == 0;
	}

	internal void SetUnLock()
	{
		// Adds the stall to the random path so customers can be routed here; saving is left to the
		// caller.
		m_FoodStall.isLock = 0;
		//加入路径...
		GameController.Inst.pathMgr.randomPath.AddPath(stallPathType, this);
	}

	public void ADUnLockStall()
	{
		// Stalls unlock in ID order: the stall with the next lower ID must report HasLock true
		// before the ad is offered.
		bool previousUnlocked = GameController.Inst.gameStalls.GetGameStallItem_ID(m_FoodStall.ID - 1).HasLock();

		if (previousUnlocked)
		{
			NormalSingleton<GameViewTool>.Inst.ShowActionADView(sEventType.RewardStallUnlock, VideoRewardCallBackType.Stall_Up, UnLockStallCallBack, null, CommonAdType.STALLUNLOCK);
		}
		else
		{
			UIManager.Inst.ShowTip("请依次解锁摊位");
		}
	}

	void UnLockStallCallBack()
	{
		// Unlock, then save, then RefreshData, which refreshes every stall's lock state and saves
		// once more.
		SetUnLock();
		SaveStallData();
		RefreshData();
		UIManager.Inst.ShowTip("摊位成功解锁");
	}

	public void SetStallLevelProgress(float exp = 0)
	{
		// A nonzero exp is used directly as the fill fraction; 0 makes it recompute the fill from
		// the saved exp through GetStallExp.
		if (exp != 0f)
		{
			spSliderProgress.SetProgress(exp, m_FoodStall.stallLevel);
		}
		else
		{
			spSliderProgress.SetProgress(GetStallExp(m_FoodStall.exp), m_FoodStall.stallLevel);
		}
	}
	/// <summary>
	/// 刷新摊位经验（每天数据、升级经验等）
	/// </summary>
	/// <param name="exp"></param>
	public void RefreshStallExp(int exp)
	{
		// totalExp is the cap for the current level; gained exp beyond it is cut off in isAddExp.
		int totalExp = GetCurrentLevelTotalExp();
		//是否需要增加经验并设置摊位等级
		if (isAddExp(totalExp, exp))
		{
			if (HasTotalExp()) { m_FoodStall.exp = totalExp; SetStallLevelProgress(1f); }
			else
			{ SetStallLevelProgress(0); }
		}
		//刷新数据
		if (exp != 0)
		{
			SetPosCanDaily();
			RefreshData();
		}
	}


	bool isAddExp(int totalExp, int exp)
	{
		bool isADUpgrade = false;
		// Adds exp only while at or under the cap, then clamps to the cap. Example: cap 150, exp
		// 140, adding 20 gives 150, sets isAD false and returns false. Below the cap, isAD becomes
		// true, so the upgrade button goes through an ad.
		if (m_FoodStall.exp <= totalExp)
		{
			m_FoodStall.exp += exp;
		}
		if (m_FoodStall.exp >= totalExp)//已到最大值
		{
			m_FoodStall.exp = totalExp;
			isAD = false;
			SetStallLevelProgress(1f);
			isADUpgrade = false;
		}
		else
		{
			isAD = true;
			isADUpgrade = true;
			SetStallLevelProgress(0);
		}
		return isADUpgrade;
	}

	void RefreshData()
	{
		//刷新摊位解锁状态
		GameController.Inst.gameStalls.RefreshStallLock();
		//存储经验
		SaveStallData();
	}

	/// <summary>
	/// Chooses the upgrade route: true routes StallUpgrade through an ad, false through
	/// NorUpgreade. isAddExp sets it, and NorUpgreade sets it back to true.
	/// </summary>
	bool isAD;
	void StallUpgrade()
	{
		if (!CanGrade())
			return;
		if (isAD)
		{
			ADUpgreade();
		}
		else
		{
			NorUpgreade();
		}
	}
	void NorUpgreade()
	{
		// A normal upgrade needs the exp cap reached. It calls StallUpgradeCallBack(false) so exp
		// is kept as it is.
		if (!HasTotalExp())
		{
			UIManager.Inst.ShowTip("摊位升级失败");
			return;
		}
		if (CanGrade())
		{
			Stall_UP();
			StallUpgradeCallBack(false);
			ADMgr.SendType(sEventType.StallLevelUp);
			isAD = true;
		}
	}

	void ADUpgreade()
	{
		if (CanGrade())
		{
			if (m_FoodStall.stallLevel >= 5)//测试发现的bug
			{
				return;
			}
			// The level change runs only in the ad callback, and the level and exp reset happen
			// there too.
			NormalSingleton<GameViewTool>.Inst.ShowActionADView(sEventType.RewardStallLevelUp, VideoRewardCallBackType.Stall_Up, () =>
			{
				Stall_UP();
				StallUpgradeCallBack();
				UIManager.Inst.ShowTip("摊位成功升级");
			}, null, CommonAdType.STALLUP);
			DebugManager.logData("看广告升级摊位");
		}
	}
	void StallUpgradeCallBack(bool setTotalExp = true)
	{
		// Eating restarts through the main-thread dispatcher so a raised peopleNum takes effect.
		// At or beyond the table size, exp is set to the current level's totalExp; otherwise it
		// uses the entry two below the level, e.g. level 3 reads index 1.
		MainThreadDispatcher.Send(StartEat, null);
		if (setTotalExp)
		{
			int m_StallLevelExpDataCount = m_StallLevelExpData.levelExpDatas.Count;
			if (m_FoodStall.stallLevel >= m_StallLevelExpDataCount)
			{
				m_FoodStall.exp = (int)m_StallLevelExpData.levelExpDatas[m_FoodStall.stallLevel - 1].totalExp;//如果摊位已满级
			}
			else
			{
				m_FoodStall.exp = (int)m_StallLevelExpData.levelExpDatas[m_FoodStall.stallLevel - 2].totalExp;
			}
		}

		SetStallLevelProgress(0);
		SetPosCanDaily();
		RefreshData();
	}

	int GetCurrentLevelTotalExp()
	{
		// Reads the entry at stallLevel - 1, so stallLevel must lie between 1 and the table count.
		return (int)m_StallLevelExpData.levelExpDatas[m_FoodStall.stallLevel - 1].totalExp;
	}

	bool HasTotalExp()
	{
		return m_FoodStall.exp >= GetCurrentLevelTotalExp();
	}

	//用于判断点击按钮升级还是爆金币数量判断 
	bool CanGrade()
	{
		int m_StallLevelExpDataCount = m_StallLevelExpData.levelExpDatas.Count;
		// At the last level with full exp, it pins stallLevel to the table count and refuses the
		// upgrade.
		if (m_FoodStall.stallLevel >= m_StallLevelExpDataCount && m_FoodStall.exp >= m_StallLevelExpData.levelExpDatas[m_StallLevelExpDataCount - 1].totalExp)
		{
			m_FoodStall.stallLevel = m_StallLevelExpData.levelExpDatas.Count;
			UIManager.Inst.ShowTip("摊位已满级");
			return false;
		}
		if (GetStallExp(m_FoodStall.exp) >= GetCurrentLevelTotalExp())
		{
			UIManager.Inst.ShowTip("经验不够");
			return false;
		}
		return true;
	}
	#endregion
	#region 解锁、经验相关的UI刷新
	void SetLockGameObject(bool active)
	{
		//exp
		SetLockGameObject(upgradeBtn.gameObject, active);
		SetLockGameObject(spSliderProgress.gameObject, active);
		//解锁
		SetLockGameObject(ADUnLockBtn.gameObject, !active);
		SetLockGameObject(Lock.gameObject, !active);
	}

	void SetLockGameObject(GameObject obj, bool active)
	{
		obj.gameObject.SetActiveOptimize(active);
	}

	void Stall_UP()
	{
		// The level rises by one and never past the table count.
		int m_StallLevelExpDataCount = m_StallLevelExpData.levelExpDatas.Count;
		if (m_FoodStall.stallLevel < m_StallLevelExpDataCount)
			m_FoodStall.stallLevel++;
	}
	#endregion
}


/// <summary>
/// One queue spot at a stall, holding a world position and transform, a daily time and a sort
/// layer. HasDaily marks occupancy and is toggled by SetCharacterComing and SetCharacterOut.
/// CanDaily, once set by SetCanDaily, stays set.
/// </summary>
public class StallDailyPos
{
	int m_dailyTime;
	Vector3 m_pos;
	bool isHasDaily;//是否已经有人正时停在这里
	bool isCanDaily;
	int m_sortLayer;//层数
	Transform m_Transform;
	public StallDailyPos(int dailyTime, Vector3 pos, int sortLayer, Transform trans)
	{
		m_dailyTime = dailyTime;
		m_pos = pos;
		m_Transform = trans;
		isHasDaily = false;
		isCanDaily = false;
	}

	public int GetDailyTime { get { return m_dailyTime; } }

	public bool HasDaily { get { return isHasDaily; } }

	//是否可以吃
	public bool CanDaily { get { return isCanDaily; } }

	public Vector3 GetPosition { get { return m_pos; } }

	public Transform GetTrans { get { return m_Transform; } }

	//当前位置层数
	public int GetSortLayer { get => m_sortLayer; set => m_sortLayer = value; }

	public void RefreshDailyTime(int dailyTime)
	{
		m_dailyTime = dailyTime;
	}

	public void SetCharacterComing()
	{
		isHasDaily = true;
	}

	public void SetCharacterOut()
	{
		isHasDaily = false;
	}

	public bool IsNotNull()
	{
		// A spot at the world origin or with zero time counts as empty.
		return m_pos != Vector3.zero && m_dailyTime != 0;
	}

	public void SetCanDaily()
	{
		isCanDaily = true;
	}
}
