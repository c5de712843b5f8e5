/*
 * Base class for animation wrappers. Subclasses supply setup, sorting, playback and stopping, and
 * this class runs timed loops that switch between animations. Play and PlayAsync here clear
 * IsRunningSwitch only when closeSwitch is true. The loops pass false so they keep running, and
 * any outside Play with the default ends them. One loop alternates two names with two waits; the
 * other steps through an array with one wait per name and restarts itself after each pass. Each
 * loop keeps its switch number and stops once the flag is cleared or a newer call has taken a new
 * number.
 */
using System;
using System.Threading.Tasks;
using ZALTANO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;

public abstract class AnimationSystemBase : IAnimationSystem
{
    public bool HasInitComponent { get; protected set; }
    public bool IsRunningSwitch { get; protected set; }
    // Each switching call takes a new number, so a loop still waiting from an earlier call ends.
    int m_SwitchID;

    protected const string m_SortingLayerName = "Game";
    protected const int m_SortingLayer = 3;

    public abstract void InitAnimator(params object[] animatorOBJ);

    public abstract void SetDefaultAnimationLayer(string sortingLayerName = null, int sortingLayer = 0);
    /// <summary>
    /// Clears the flag before Stop, so no running loop plays again after the subclass has stopped.
    /// </summary>
    public virtual void DisableComponent()
    {
        IsRunningSwitch = false;
        Stop();
    }
    public virtual void Play(string thisAniName, string lastAniName = null, bool closeSwitch = true)
    {
        if (closeSwitch)
        {
            IsRunningSwitch = false;
        }
    }

    public virtual async Task PlayAsync(string thisAniName, string lastAniName = null, bool closeSwitch = true)
    {
        if (closeSwitch)
        {
            IsRunningSwitch = false;
        }
        await new WaitForSeconds(0);
    }
    /// <summary>
    /// Passes closeSwitch true, so it also ends any switching loop.
    /// </summary>
    public void PlayDefaultAnimation(string defaultAnimationName)
    {
        Play(defaultAnimationName, null, true);
    }

    /// <summary>
    /// This is async void, so the loop runs detached. It keeps alternating until IsRunningSwitch is
    /// cleared by Play, PlayAsync or DisableComponent, or until a later switching call starts.
    /// </summary>
    public async void PlaySwitchingAnimations(string firstAniName, string secondAniName, float firstintervalTime, float secondintervalTime)
    {
        IsRunningSwitch = true;
        await SwitchAnimation(firstAniName, secondAniName, firstintervalTime, secondintervalTime, ++m_SwitchID);
    }

    private async Task SwitchAnimation(string firstAniName, string secondAniName, float intervalTime, float secondintervalTime, int switchID)
    {
        while (IsRunningSwitch && switchID == m_SwitchID)
        {
            if (IsRunningSwitch) //要把Play 动画之后才改变 IsRunningSwitch
            {
                Play(firstAniName, secondAniName, false);
            }
            await WaitForSecondsUtil.WaitForTaskDailyTime(intervalTime);
            // Checked again after the wait, because another call may have ended or replaced this
            // loop in the meantime.
            if (IsRunningSwitch && switchID == m_SwitchID)
            {
                Play(secondAniName, firstAniName, false);
            }
            await WaitForSecondsUtil.WaitForTaskDailyTime(secondintervalTime);
        }
    }
    public abstract void Stop();

    public async void PlaySwitchingAnimations(string[] AniNames, float[] intervalTime)
    {
        // On a length mismatch it returns without touching IsRunningSwitch, so a loop that is
        // already running keeps going.
        if (AniNames.Length != intervalTime.Length)
        {
            Debug.LogError($" 动画的数量与等待时间不相同 ");
            return;
        }

        IsRunningSwitch = true;
        int switchID = ++m_SwitchID;
        for (int i = 0; i < AniNames.Length; i++)
        {
            if (!IsRunningSwitch || switchID != m_SwitchID)
                break;
            // The last name is paired with the first as lastAniName, so with three names the pairs
            // are 0-1, 1-2 and 2-0.
            if (i + 1 >= AniNames.Length)
            {
                Play(AniNames[i], AniNames[0], false);
            }
            else
            {
                Play(AniNames[i], AniNames[i + 1], false);
            }
            await WaitForSecondsUtil.WaitForTaskDailyTime(intervalTime[i]);
        }
        // The pass ended without a cancel, so it calls itself again; that call takes a new number
        // and becomes the current loop.
        if (IsRunningSwitch && switchID == m_SwitchID)
        {
            PlaySwitchingAnimations(AniNames, intervalTime);
        }
    }
}
