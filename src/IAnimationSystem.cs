using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 动画管理
/// </summary>
public interface IAnimationSystem {
    /// <summary>
    /// 是否初始化动画组件（需要调用InitAnimator）
    /// </summary>
    bool HasInitComponent {get;}

    /// <summary>
    /// 动画开关
    /// </summary>
    bool IsRunningSwitch { get; }

    /// <summary>
    /// 初始化组件动画
    /// </summary>
    void InitAnimator(params object[] animatorOBJ);

    /// <summary>
    /// 创建层(动画部件)
    /// </summary>
    /// <param name="sortingLayerName">层名称</param>
    void SetDefaultAnimationLayer(string sortingLayerName = null,int sortingLayer = 0);

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="thisAniName">this</param>
    /// <param name="lastAniName">last</param>
    /// <param name="closeSwitch">动画播放完成后是否自动关闭</param>
    void Play(string thisAniName, string lastAniName = null, bool closeSwitch = true);

    /// <summary>
    /// 异步播放动画
    /// </summary>
    /// <param name="thisAniName">this</param>
    /// <param name="lastAniName">last</param>
    /// <param name="closeSwitch">动画播放完成后是否自动关闭</param>
    Task PlayAsync(string thisAniName, string lastAniName = null, bool closeSwitch = true);

    /// <summary>
    /// 循环播放动画(无回调)
    /// </summary>
    void PlayDefaultAnimation(string defaultAnimationName);

    /// <summary>
    /// 停止动画
    /// </summary>
    void Stop();

    /// <summary>
    /// 两两切换动画(无回调)
    /// </summary>
    /// <param name="firstAniName">name1</param>
    /// <param name="secondAniName">name2</param>
    /// <param name="firstintervalTime">play_name1_time</param>
    /// <param name="secondintervalTime">play_name2_time</param>
    void PlaySwitchingAnimations(string firstAniName, string secondAniName,float firstintervalTime,float secondintervalTime);

    /// <summary>
    /// 多个切换动画(无回调)
    /// </summary>
    /// <param name="AniNames">name array</param>
    /// <param name="intervalTime">play_name_time array</param>
    void PlaySwitchingAnimations(string[] AniNames,float[] intervalTime);

    /// <summary>
    /// close
    /// </summary>
    void DisableComponent();
}
