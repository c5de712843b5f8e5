/*
 * Controls a pooled critic character that OtherMove walks along path nodes. InitData runs Init,
 * which sets up the renderer, OtherMove and Spine, then starts the walk with the button disabled.
 * When OtherMove pauses at the second-to-last node, MoveEnd switches animations and enables the
 * button. A click shows an ad view through GameViewTool: EpicUsed resumes the walk, and EpicClose
 * only logs, so the critic stays paused and clickable. After the last node EpicDis deactivates the
 * object, and OnDisable clears GameController.IsEpic.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class Epicure : MonoBehaviour
{
    private enum AniName
    {
        Zou, //行走
        ZhanLi, //站立
        MSJSJ_HB, //听讲
    }

    private OtherMove otherMove;
    private bool IsMoveEnd;
    private EpicureMgr epicureMgr;
    private Button selfBtn;
    private SpriteRenderer selfSpriteRenderer;
    private MovePathType pathType = MovePathType.EpicPath;
    private Action action;
    private Action actionClose;
    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    private IAnimationSystem m_AnimationSystem;
    [SerializeField] private Spine.Unity.SkeletonDataAsset m_SkeletonDataAsset;

    private void Init(EpicureMgr epicuremgr)
    {
        m_AnimationSystem = m_AnimationSystem ?? new SPAnimationSystem();
        // Runs while epicureMgr is unset, so the renderer is added before OtherMove is built and
        // reads its sortingOrder.
        if (epicureMgr == null)
        {
            epicureMgr = epicuremgr;
            selfSpriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderers.Add(selfSpriteRenderer);
            IsMoveEnd = false;
        }

        if (otherMove == null)
        {
            otherMove = new OtherMove(spriteRenderers);
        }

        if (m_SkeletonDataAsset == null)
        {
            m_SkeletonDataAsset = Resources.Load<Spine.Unity.SkeletonDataAsset>("SP/MSJ");
            if (m_SkeletonDataAsset == null)
            {
                throw new NullReferenceException($"动画组件为空*************{m_SkeletonDataAsset}");
            }
        }
        // The transform needs at least one child, whose name is passed to the animator.
        m_AnimationSystem.InitAnimator(transform, transform.GetChild(0).name, "Game", selfSpriteRenderer.sortingOrder, m_SkeletonDataAsset);
        m_AnimationSystem.Play(AniName.Zou.ToString(), AniName.ZhanLi.ToString(), true);
        // Subscribed on every Init, so each reuse adds the handler again; UpdatePoint clears
        // endAction after it runs once.
        otherMove.endAction += EpicDis;
    }


    /// <summary>
    /// 结束后销毁
    /// </summary>
    private void EpicDis()
    {
        gameObject.SetActive(false);
    }

    private void EpicUsed()
    {
        m_AnimationSystem.Play(AniName.Zou.ToString(), AniName.ZhanLi.ToString(), true);
        IsMoveEnd = false;
        selfBtn.interactable = false;
        // isUsed makes UpdatePoint walk past the pause node on to the end.
        otherMove.isUsed = true;
    }

    private void EpicClose()
    {
        DebugManager.logData("关闭弹窗后，美食评论家未被使用");
    }

    public void InitData(PathNode[] pathNodes, EpicureMgr epicuremgr)
    {
        Init(epicuremgr);
        this.otherMove.InitTras(transform, pathNodes);
        selfBtn = gameObject.GetComponent<Button>();
        ExtendUtil.ButtonAction(selfBtn, () =>
        {
            // The callbacks are set on each click and handed to the ad view with
            // CommonAdType.EPIC.
            action = EpicUsed;
            actionClose = EpicClose;
            GameViewTool.Inst.ShowActionADView(sEventType.GetGast, VideoRewardCallBackType.Common, action, actionClose, CommonAdType.EPIC);
        });
        gameObject.SetActive(true);
        selfBtn.interactable = false;
        this.otherMove.pauseAction = MoveEnd;
    }

    private void MoveEnd()
    {
        // 播放美食评论家的动画
        Debug.Log("MSJ 移动结束后可以被点击 ");
        m_AnimationSystem.PlaySwitchingAnimations(AniName.ZhanLi.ToString(), AniName.MSJSJ_HB.ToString(), 10, 10);
        selfBtn.interactable = true;
    }

    private void Update()
    {
        // While IsMoveEnd is true (paused or finished) the path is not advanced; EpicUsed clears
        // it.
        if (IsMoveEnd) return;
        this.otherMove.UpdatePoint(out IsMoveEnd);
    }

    private void OnDisable()
    {
        if (GameController.Inst)
        {
            // Clearing IsEpic restarts GameController's 10-second spawn count.
            GameController.Inst.IsEpic = false;
        }
        if (m_AnimationSystem != null)
        {
            m_AnimationSystem.DisableComponent();
        }
    }
}
