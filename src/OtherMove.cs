/*
 * Moves a transform through CharacterPath points with DOTween. InitTras loads the nodes, resets
 * the index to point 0 and starts a linear tween. The owner then calls UpdatePoint each frame: it
 * re-tweens toward the current point until within 0.1 units, then advances the index. Owners set
 * pauseAction and endAction and flip isUsed to continue past the pause. The facing is flipped by
 * the sign of horizontal movement.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZALTANO;
using UnityEngine;

/// <summary>
/// Walks a transform node by node with DOTween, pauses at the second-to-last node until used, and
/// calls endAction after passing the last node.
/// </summary>
public class OtherMove
{
    public bool canCallDailyFun;
    public PathNode[] m_paths { get; private set; }
    Sequence sq;
    Tweener tweener;
    private CharacterPath characterPath;
    int pathIndex;
    private Vector3 currentPos;
    private Transform m_transform;
    private bool startDaily;
    private List<SpriteRenderer> m_spriteRenderer;
    private int layer;
    public float speed = 3f;

    //播放结束回调
    private Action m_callBack;

    //客人占用摊位后回调
    private Action<int> dailyFun;
    private Action<bool> isDailyFun;

    //客人到达终点完成任务
    private bool isEnd;

    //正在入座
    private bool isComing;
    private GameStallItem gameStallItem;
    private StallDailyPos stallDailyPos;
    private int pointCount;
    public bool isUsed;

    public Action endAction;
    public Action pauseAction;

    public OtherMove(List<SpriteRenderer> sprites, Action action = null)
    {
        characterPath = new CharacterPath();
        if (action != null)
        {
            this.endAction = action;
        }

        m_spriteRenderer = sprites;
        // layer takes the first renderer's sortingOrder; an empty list leaves it at 0.
        if (m_spriteRenderer.Count != 0)
        {
            //最先渲染的是最上面的
            layer = m_spriteRenderer[0].sortingOrder;
        }
    }

    public void InitTras(Transform tras, PathNode[] nodes)
    {
        isEnd = false;
        m_transform = tras;
        this.m_paths = nodes;
        pointCount = nodes.Length;
        this.characterPath.RefreshPath(nodes);
        pathIndex = 0;
        currentPos = characterPath.GetPoint(pathIndex);
        DOMove();
        // isUsed is reset on each InitTras, so a reused walker pauses again.
        isUsed = false;
    }

    #region DOTween 移动相关函数

    private void DOMove()
    {
        // Because ToEndPointMove calls this on every update while the target is 0.1 or more away,
        // the tween is killed and rebuilt each call. Its duration is recomputed from the remaining
        // distance, which keeps the speed constant.
        sq.Kill();
        tweener.Kill();
        sq = DOTween.Sequence();
        // Example: 6 units at the default speed of 3 gives a 2-second tween.
        var time = Vector3.Distance(m_transform.position, currentPos) / speed;
        tweener = m_transform.DOMove(currentPos, time)
            .SetEase(Ease.Linear)
            .OnComplete(moveCallBack);
        sq.Append(tweener);
        SetFaceDirection(m_transform.position.x - currentPos.x);
    }
 

    private void moveCallBack()
    {
        DebugManager.logData("移动回调");
    }
    /// <summary>
    /// 设置朝向
    /// </summary>
    /// <param name="direction"></param>
    private void SetFaceDirection(float direction)
    {
        Vector3 scale = m_transform.localScale;
        // The argument is current x minus target x: moving left keeps scale.x positive, and moving
        // right makes it negative. Mathf.Sign(0) is 1.
        scale.x = Mathf.Abs(scale.x) * Mathf.Sign(direction);
        m_transform.localScale = scale;
    }

    #endregion

    private void NextPoint()
    {
        if (!startDaily)
        {
            // The index is incremented before the HasPath check. If HasPath rejects it, currentPos
            // stays at the last point, and UpdatePoint then takes its else branch.
            if (characterPath.HasPath(++pathIndex))
                currentPos = characterPath.GetPoint(pathIndex);
        }
    }

    private void ToEndPointMove()
    {
        if (Vector3.Distance(currentPos, m_transform.position) >= 0.1f)
        {
            DOMove();
        }
        else
        {
            NextPoint();
        }
    }

    /// <summary>
    /// 检测移动点
    /// </summary>
    public void UpdatePoint(out bool isMoveEnd)
    {
        isMoveEnd = this.isEnd;
        if (characterPath.HasPath(pathIndex))
        {
            ToEndPointMove();
            // Only pauses when not used. The caller stops calling UpdatePoint while isMoveEnd is
            // true, so pauseAction fires once per pause.
            if (pathIndex == (pointCount - 2) && !isUsed)
            {
                isMoveEnd = true;
                pauseAction?.Invoke();
            }
        }
        else
        {
            if (endAction != null)
            {
                // Cleared after one call, so owners subscribe again before each walk, as Init
                // does.
                endAction();
                endAction = null;
            }
        }
    }
}
