/*
 * Drives a fill-image countdown. ShowProgress arms it, and UpdateDaily is polled with a duration,
 * filling the image by elapsed over duration. When elapsed reaches the duration, it hides the bar
 * and fires the callback set by SetDailyCallBack. The accelerate methods jump to or add to the
 * elapsed time, and isAccelerateTime keeps the following ShowProgress from overwriting that time.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class DailyProgress : IDisposable
{
	private Image progressSprite;//进度
	private Image progressBG;
	private float time;//时间
	public bool progressStatus;
	private bool isSetProgress;//是否是显示的时间
	private bool isAccelerateTime;
	Action DailyCallBack;

	Canvas canvas;

	public DailyProgress(Image progressImage)//创建实例化
	{
		progressSprite = progressImage;
		// The image must sit under a background Image whose own parent holds the Canvas.
		canvas = progressImage.transform.parent.parent.GetComponent<Canvas>();
		progressBG = progressImage.transform.parent.GetComponent<Image>();
	}

	public void SetCanvasLayerSort(int layerSort)
	{
		canvas.overrideSorting = true;
		canvas.sortingLayerName = "Game";
		canvas.sortingOrder = layerSort;
	}

	public void UpdateDaily(int dailyTime)
	{
		if (!isSetProgress) {
			return;
		}

		time += Time.deltaTime;
		if (time < dailyTime)//进度更新
		{
			// Example: dailyTime 10 with 2.5 elapsed gives a fill of 0.25.
			float progress = time / dailyTime;
			progressSprite.fillAmount = progress;
		}
		else//时间过了就刷新消除UI面板   达成某个时间满足要求 取消调用类 
		{
			HideProgress();//查询界面  开关关着就删除
			DailyCallBack?.Invoke();
		}
	}
	public void SetDailyCallBack(Action action)
	{
		DailyCallBack = action;
	}

	public void ShowProgress(float currentTime = 0)//显示进度
	{
		if (isShow())
		{
			if (!isAccelerateTime)
				time = currentTime;//当前时间
			isSetProgress = true;
			progressBG.gameObject.SetActive(true);
		}
	}
	public void HideProgress()//关闭进度
	{
		if (!isShow())
		{
			Dispose();
		}
	}

	bool isShow()
	{
		// Requires progressStatus and a background that is not yet active, so a bar already on
		// screen is not restarted by ShowProgress.
		return progressStatus && !progressBG.gameObject.activeInHierarchy;
	}

	public void Dispose()
	{
		isAccelerateTime = false;
		isSetProgress = false;
		progressBG.gameObject.SetActive(false);
	}

	public void Accelerate()//加速
	{
		time = 9999;
		HideProgress();
		DailyCallBack?.Invoke();
	}

	public void AccelerateInTime(float accelerateTime)//加速事假+
	{
		isAccelerateTime = true;
		time = accelerateTime;
		ShowProgress(time);
	}

	public void AccelerateAddInTime(float accelerateTime)//加速事假
	{
		isAccelerateTime = true;
		time += accelerateTime;
		ShowProgress(time);
	}
	
	public bool HasBeginEat()
	{
		return isSetProgress;
	}

	public void StopProgress()
	{
		isSetProgress = false;
	}
}
