/*
 * Controls a pooled character that OtherMove walks along path nodes. InitData must run first: Init
 * caches the renderer, builds OtherMove and sets up the Spine animation, and then walking starts.
 * The button stays disabled until OtherMove pauses at the second-to-last node and MoveEnd enables
 * it. A click opens FeedingView while the daily count is above zero, with DwwUsed and DWWClose as
 * callbacks. DwwUsed spends one count and resumes the walk. Passing the last node deactivates the
 * object, and OnDisable clears GameController.daweiwang so another can spawn.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Fram;
using ZALTANO;
using UnityEngine;
using UnityEngine.UI;


public class DaWeiWang : MonoBehaviour
{
    private enum AniName
    {
        walk, //行走
        stand, //站立
        eat, //进食
    }
    private OtherMove otherMove;
    private bool IsMoveEnd;
    private bool isStatMove;
    private DaWeiWangMgr DaWeiWangMgr;
    private Button selfBtn;
    private SpriteRenderer selfSpriteRenderer;
    private BubbleMgr mgr;
    /// <summary>
    /// Seconds since the last bubble; Update compares it with 5.
    /// </summary>
    private float time;
    private Action actionused;
    private Action actionclose;
    private MovePathType pathType = MovePathType.DaWeiWangPath;
    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    private IAnimationSystem m_SpAnimationSystem;
    [SerializeField] private Spine.Unity.SkeletonDataAsset m_SkeletonDataAsset;

    private void Start()
    {
        mgr = new BubbleMgr();
        actionclose = DWWClose;
        actionused = DwwUsed;
    }

    private void DwwUsed()
    {
        IsMoveEnd = false;
        selfBtn.interactable = false;
        // Marks the walker as used so UpdatePoint stops firing pauseAction at the second-to-last node.
        otherMove.isUsed = true;
        Global.Inst.userData.sUserData.DailyHTSYCount--;
        m_SpAnimationSystem.Play(AniName.walk.ToString(), AniName.stand.ToString(), true);
    }

    private void DWWClose()
    {
    }

    /// <summary>
    /// 结束后销毁
    /// </summary>
    private void DWWdisable()
    {
        gameObject.SetActive(false);
    }

    private void Init(DaWeiWangMgr daweiwangMgr)
    {
        // Runs while DaWeiWangMgr is unset, so a reused object keeps its cached renderer and list
        // entry. The renderer goes into spriteRenderers before OtherMove is built, which reads its
        // sortingOrder.
        if (DaWeiWangMgr == null)
        {
            DaWeiWangMgr = daweiwangMgr;
            selfSpriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderers.Add(selfSpriteRenderer);
            IsMoveEnd = false;
        }


        if (otherMove == null)
        {
            otherMove = new OtherMove(spriteRenderers);
        }

        // Subscribed on every Init, so each reuse adds DWWdisable again; UpdatePoint invokes
        // endAction once and then clears it.
        otherMove.endAction += DWWdisable;
        isStatMove = true;

        // The animation system is created once and reused. The skeleton comes from the inspector
        // field or from Resources, and Init throws if neither supplies one.
        m_SpAnimationSystem = m_SpAnimationSystem ?? new SPAnimationSystem();
        if (m_SkeletonDataAsset == null)
        {
            m_SkeletonDataAsset = Resources.Load<Spine.Unity.SkeletonDataAsset>("SP/DaWeiWang");
            if (m_SkeletonDataAsset == null)
            {
                throw new NullReferenceException($"动画组件为空*************{m_SkeletonDataAsset}");
            }
        }
        // The transform needs at least one child, because its first child's name and this
        // renderer's sortingOrder are handed to the animator.
        m_SpAnimationSystem.InitAnimator(transform, transform.GetChild(0).name, "Game", selfSpriteRenderer.sortingOrder, m_SkeletonDataAsset);
        m_SpAnimationSystem.Play(AniName.walk.ToString(), AniName.stand.ToString(), true);
    }


    private void MoveEnd()
    {
        Debug.Log(" 移动结束后可以被点击 ");
        m_SpAnimationSystem.PlaySwitchingAnimations(AniName.stand.ToString(), AniName.eat.ToString() , 10 , 10);
        selfBtn.interactable = true;
    }

    /// <summary>
    /// Init must come before InitTras so that otherMove exists when the first tween starts.
    /// pauseAction is assigned after it, before the next Update calls UpdatePoint.
    /// </summary>
    public void InitData(PathNode[] pathNodes, DaWeiWangMgr daWeiWangMgr)
    {
        Init(daWeiWangMgr);
        this.otherMove.InitTras(transform, pathNodes);
        selfBtn = gameObject.GetComponent<Button>();
        ExtendUtil.ButtonAction(selfBtn, () =>
        {
            // The count is checked at click time. It is decremented in DwwUsed, which reaches the
            // view as actionused together with EVENT_GAME_DWWUSEDEVENT.
            if (Global.Inst.userData.sUserData.DailyHTSYCount > 0)
            {
                UIManager.Inst.ShowViewWithListener("UI/TOP_UI/FeedingView", EventMsgID.EVENT_GAME_DWWUSEDEVENT, actionused, actionclose);
            }
            else
            {
                UIManager.Inst.ShowTip("今日喂食大胃王次数已用尽");
            }
        });
        gameObject.SetActive(true);
        selfBtn.interactable = false;
        this.otherMove.pauseAction = MoveEnd;
    }

    private void Update()
    {
        // Time grows by deltaTime while below 5. The first frame that finds it at 5 or more spawns
        // a bubble and resets it, so bubbles come about 5 seconds plus one frame apart.
        if (isStatMove && time >= 5)
        {
            mgr.CreatBubble(gameObject.transform);
            time = 0;
        }
        else if (isStatMove && time < 5)
        {
            time += Time.deltaTime;
        }

        // UpdatePoint sets IsMoveEnd when the walk pauses or ends. Path updates then stop until
        // DwwUsed sets it false again.
        if (IsMoveEnd) return;
        this.otherMove.UpdatePoint(out IsMoveEnd);
    }

    private void OnDisable()
    {
        // Clearing the flag lets GameController count toward the next spawn.
        if (GameController.Inst)
        {
            isStatMove = false;
            GameController.Inst.daweiwang = false;
        }

        if (m_SpAnimationSystem != null)
        {
            m_SpAnimationSystem.Stop();
        }
    }
}
