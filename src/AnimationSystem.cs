/*
 * Drives a Unity Animator by switching bool parameters: to enter a state, it clears every
 * parameter, sets the new state's bool to true and sets the previous state's bool to false. Each
 * constructor adds its instance to a static list, and ClearAnimation disposes every listed
 * instance and then empties the list. The Transform constructor calls InitAnimator, which must run
 * before Play can reach an Animator. The base class's HasInitComponent flag keeps that setup to a
 * single pass. Stop disables the Animator, and the next Play or PlayAsync enables it again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

 

/// <summary>
/// 动画系统类
/// </summary>
public class AnimationSystem : AnimationSystemBase, IDisposable
{

    //static field
    private static List<AnimationSystem> s_animations = new List<AnimationSystem>();

    //property
    private Animator m_Animator;

    /// <summary>
    /// Play and PlayAsync clear this flag when closeSwitch is true, and DisableComponent clears it
    /// as well.
    /// </summary>
    bool IsRunning = false;

    /// <summary>
    /// Works the same as the Transform constructor: the new instance joins the static registry and
    /// takes its Animator from animatorOBJ.
    /// </summary>
    public static AnimationSystem InitAniSys(Transform animatorOBJ)
    {
        return new AnimationSystem(animatorOBJ);
    }

    /// <summary>
    /// 清空动画 
    /// </summary>
    public static void ClearAnimation()
    {

        // Disposes each registered instance and then empties the registry. Dispose itself leaves
        // an instance in the list, so this Clear is what removes them.
        for (int i = 0; i < s_animations.Count; i++)
        {
            s_animations[i].Dispose();
        }
        s_animations.Clear();
    }


#region method

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="animatorOBJ"></param>
    public AnimationSystem(Transform animatorOBJ)
    {
        // The instance is registered before InitAnimator runs, so it stays in the list even if the
        // Animator lookup throws.
        s_animations.Add(this);
        InitAnimator(animatorOBJ);
    }

    /// <summary>
    /// Leaves m_Animator unset, so InitAnimator must be called with a Transform before Play can
    /// reach an Animator.
    /// </summary>
    public AnimationSystem()
    {
        s_animations.Add(this);
    }

    /// <summary>
    /// 初始化动画节点
    /// </summary>
    /// <param name="animatorOBJ"></param>
    public override void InitAnimator(params object[] animatorOBJ)
    {
        // Only the first call takes effect. HasInitComponent is set even when the argument array
        // is null, so a later call cannot attach an Animator.
        if (!HasInitComponent)
        {
            if (animatorOBJ != null)
            {
                // Only the first argument is read, and it must be a Transform. If its GameObject
                // has no Animator, m_Animator stays null and Play logs an error.
                m_Animator = (animatorOBJ[0] as Transform).GetComponent<Animator>();
            }
            HasInitComponent = true;
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="thisAniName">当前的名字</param>
    /// <param name="lastAniName">上一个状态名字</param>
    /// <param name="closeSwitch">是否重置Switch</param>
    public override void Play(string thisAniName, string lastAniName, bool closeSwitch = true)
    {
        // The base call runs first, even when this instance has no Animator yet.
        base.Play(thisAniName, lastAniName, closeSwitch);
        if (!HasInitComponent) 
        {
            return;
        }
        if (m_Animator != null)
        {
            if (!m_Animator.enabled)
            {
                m_Animator.enabled = true;
            }
            // Clearing every parameter first leaves at most thisAniName true. Example: Play("Run",
            // "Idle") ends with Run true, and Idle and every other parameter false. If both names
            // are the same, the later SetBool(false) wins and nothing stays true.
            ResetAniParameters();
            //重置动画
            if (IsRunning && closeSwitch)
            {
                IsRunning = false;
            }
            m_Animator.SetBool(thisAniName, true);
            m_Animator.SetBool(lastAniName, false);
           
        }
        else {
            // m_Animator is null in this branch, so the message shows only its prefix.
            Debug.LogError(string.Format(" 动画组件为空:::::: {0}",m_Animator));
        }
    }

    public override async Task PlayAsync(string thisAniName, string lastAniName, bool closeSwitch = true)
    {
        await base.PlayAsync( thisAniName,  lastAniName,  closeSwitch);
        // Unlike Play, this checks lastAniName instead of HasInitComponent. It throws
        // ArgumentNullException when lastAniName is null, after the base call has already run.
        if (lastAniName != null)
        {
            // A null Animator is skipped silently here, without the log that Play writes.
            if (m_Animator != null)
            {
                if (!m_Animator.enabled)
                {
                    m_Animator.enabled = true;
                }
                ResetAniParameters();
                //重置动画
                if (IsRunning && closeSwitch)
                {
                    IsRunning = false;
                }
                m_Animator.SetBool(thisAniName, true);
               
                m_Animator.SetBool(lastAniName, false);
                // The returned task completes only after this end-of-frame wait, so callers that
                // await PlayAsync resume once the frame that set the parameters has ended.
                await new WaitForEndOfFrame();
            }
        } else {
            throw(new ArgumentNullException(nameof(lastAniName)));
        }
    }

    /// <summary>
    /// 结束动画
    /// </summary>
    public override void Stop()
    {
        // Without an Animator there is nothing to stop, as Play only logs it.
        if (m_Animator != null)
        {
            // Play and PlayAsync re-enable the Animator before they set parameters.
            m_Animator.enabled = false;
        }

    }

    /// <summary>
    /// 重置参数
    /// </summary>
    public void ResetAniParameters()
    {
        // Writes false through SetBool for each parameter the Animator reports. m_Animator must be
        // non-null; Play and PlayAsync check this before calling.
        for (int i = 0; i < m_Animator.parameterCount; i++)
        {
            m_Animator.SetBool(m_Animator.parameters[i].name, false);
        }
    }

    /// <summary>
    /// 禁用组件
    /// </summary>
    public override void DisableComponent()
    {
        // The base behaviour runs first, and then the running flag is cleared.
        base.DisableComponent();
        IsRunning = false;
    }

    /// <summary>
    /// Only disables the component. The instance stays in the static registry until ClearAnimation
    /// runs.
    /// </summary>
    public void Dispose()
    {
        DisableComponent();
    }

    /// <summary>
    /// 实际设置
    /// </summary>
    /// <param name="sortingLayerName"></param>
    /// <param name="sortingLayer"></param>
     public override void SetDefaultAnimationLayer(string sortingLayerName = null, int sortingLayer = 0)
     {

     }
#endregion

}
