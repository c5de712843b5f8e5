/*
 * Moves a character along path nodes with DOTween, one node at a time. Character polls
 * UpdatePosition every frame. While the index is valid it tweens toward currentPos or advances,
 * and once the index passes the end it runs the end callback. A node holding a stall redirects the
 * character to the stall's waiting position and sets startDaily. When the tween completes,
 * DailyMove starts DailyFun once; it waits for arrival, reports through isDailyFun and switches to
 * standing. While canCallDailyFun is set, each update passes the position's time to dailyFun, and
 * CharacterOut clears the flags so stepping resumes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using ZALTANO;
using UnityEngine;

public class CharacterMove
{
    public float speed = 3;
    public PathNode[] m_paths { get; private set; }
    public bool canCallDailyFun;
    private Sequence sq;
    private Tweener tweener;

    private CharacterPath characterPath;
    private int pathIndex;
    private Vector3 currentPos;
    private Transform m_transform;
    private bool startDaily;
    private List<SpriteRenderer> m_spriteRenderer;
    private int layer;
    private Action m_callBack;

    private Action<int> dailyFun;
    private Action<bool, bool> isDailyFun;

    private bool isEnd;
    private bool isComing;
    private GameStallItem gameStallItem;
    private StallDailyPos stallDailyPos;
    private Character m_Character;

    /// <summary>
    /// The renderer list is the one Character owns, and action is the callback run when the path
    /// runs out.
    /// </summary>
    public CharacterMove(List<SpriteRenderer> spriteRenderer, Action action, Character character)
    {
        m_Character = character;
        characterPath = new CharacterPath();
        m_spriteRenderer = spriteRenderer;
        m_callBack = action;
    }
    public void InitTrans(Transform transform, PathNode[] paths, GameStallItem gameStallItemData)
    {
        isEnd = false;
        m_transform = transform;
        m_paths = paths;
        layer = m_spriteRenderer[0].sortingOrder;
        characterPath.RefreshPath(m_paths);
        pathIndex = 0;
        currentPos = characterPath.GetPoint(pathIndex);
        gameStallItem = gameStallItemData;
        stallDailyPos = gameStallItem.GetStallDailyPos();
        // Claims the stall's waiting position now; RefreshDailyPos and CharacterOut release it.
        stallDailyPos.SetCharacterComing();
        m_Character.PlayAni_Bool(Character.AniType.walk.ToString(), Character.AniType.stand.ToString());
    }

    /// <summary>
    /// Moves to the stall's current position after a layout change; clearing isComing lets that
    /// arrival run DailyFun again.
    /// </summary>
    public void RefreshDailyPos()
    {
        stallDailyPos.SetCharacterOut();
        stallDailyPos = gameStallItem.GetStallDailyPos();
        stallDailyPos.SetCharacterComing();

        currentPos = stallDailyPos.GetPosition;
        isComing = false;
        m_Character.PlayAni_Bool(Character.AniType.walk.ToString(), Character.AniType.stand.ToString());
        DOMove();
        SetSortLayer(stallDailyPos.GetSortLayer);
    }

    public void SetDailyFun(Action<int> dailyAction, Action<bool, bool> isDailyAction)
    {
        dailyFun = dailyAction;
        isDailyFun = isDailyAction;
    }

    internal void ResetData(Action<Vector3> action)
    {
        isEnd = true;
        m_paths = null;
        characterPath.RefreshPath(m_paths);
        pathIndex = 0;
        // The action receives this reset position, Vector3.one times int.MaxValue.
        currentPos = Vector3.one * int.MaxValue;
        this.canCallDailyFun = this.startDaily = isComing = false;
        gameStallItem = null;
        stallDailyPos = null;
        sq = null;
        tweener = null;

        pathIndex = 0;
        m_transform = null;
        dailyFun = null;
        isDailyFun = null;

        action?.Invoke(currentPos);
    }

    public void UpdatePosition(out bool isMove, out bool isMoveEnd)
    {
        isMove = this.canCallDailyFun;
        isMoveEnd = isEnd;
        // Once pathIndex is past the last node, the end callback runs on every update until the
        // owner stops polling.
        if (characterPath.HasPath(pathIndex))
        {
            ToEndPointMove();
        }
        else
        {
            m_callBack?.Invoke();
        }
        if (canCallDailyFun)
        {
            if (stallDailyPos != null)
            {
                dailyFun?.Invoke(stallDailyPos.GetDailyTime);
            }
        }
    }

    private void ToEndPointMove()
    {
        // While the character is more than 0.1 units away, a new tween starts each frame; once it
        // is close, NextPoint picks the next target.
        if (Vector3.Distance(currentPos, m_transform.position) >= 0.1f)
        {
            DOMove();
        }
        else
        {
            NextPoint();
        }
    }

    private void NextPoint()
    {
        // While the character waits at a stall the index is frozen, until CharacterOut clears
        // startDaily.
        if (!startDaily)
        {
            // Pre-increment. Stepping past the last node changes nothing here, and the next update
            // sees no path and runs the end callback.
            if (characterPath.HasPath(++pathIndex))
            {
                if (characterPath.GetStallItem(pathIndex) != null)
                {
                    DailyBuyFood();
                    ///等于GameStallItem 摊位才进行等待进食和移动位置
                }
                else
                {
                    currentPos = characterPath.GetPoint(pathIndex);
                }
            }
        }
    }



    /// <summary>
    /// Jumps straight to the first stall node, marks arrival at once, and faces the character by
    /// path type.
    /// </summary>
    internal void SetMoveIndex()
    {
        int index = this.characterPath.GetStallItem_Index();
        if (index == -1)
        {
            Debug.LogError($"{this.GetType()}: 数据出错！！！！！");
        }
        pathIndex = index;
        DailyBuyFood();
        DailyMove(true);
        SetFaceDirection(0, true);
    }

    public void DailyBuyFood()
    {
        startDaily = true;
        currentPos = stallDailyPos.GetPosition;
        SetSortLayer(stallDailyPos.GetSortLayer);

    }

    public async Task StartEat()
    {
        await DailyFun();
        //摊位用餐
    }

    private void DOMove()
    {
        sq.Kill();
        tweener.Kill();
        sq = DOTween.Sequence();
        // Duration follows the remaining distance, so speed holds; for example, 6 units at speed 3
        // take 2 seconds.
        float duration = Vector3.Distance(m_transform.position, currentPos) / speed;
        tweener = m_transform.DOMove(currentPos, duration).SetEase(Ease.Linear).OnComplete(moveCallBack);
        sq.Append(tweener);
        // Moving left (a smaller target x) gives a positive x scale.
        SetFaceDirection(m_transform.position.x - currentPos.x);
    }

    private void moveCallBack()
    {
        DailyMove();
    }


    private void DailyMove(bool isSetIndex = false)
    {
        // isComing makes the arrival work run only once per stall position.
        if (startDaily && !isComing) //只执行一次到点进食后边的设置
        {
            isComing = true;
            canCallDailyFun = true;
            DailyFun().WrapErrors();
        }
    }

    private async Task DailyFun()
    {
        float dis = 0;
        bool hasCanWait = false;
        // Polls each frame until the character is within 0.2 units of the stall position.
        await new WaitUntil(() =>
        {
            dis = Vector3.Distance(m_transform.position, stallDailyPos.GetPosition);
            hasCanWait = dis <= 0.2f;
            return hasCanWait;
        });

        if (hasCanWait)
        {
            isDailyFun?.Invoke(true, stallDailyPos.CanDaily);
            m_Character.PlayAni_Bool(Character.AniType.stand.ToString(), Character.AniType.walk.ToString());
        }
    }

    public void CharacterOut()
    {
        startDaily = canCallDailyFun = false;
        stallDailyPos.SetCharacterOut();
        DailySetLayer();
    }

    /// <summary>
    /// Puts the leaving character one order above the stall's total layer.
    /// </summary>
    private void DailySetLayer()
    {
        int totalLayer = m_Character.m_gameStallItem.GetTotalLayerOnStall();
        SetSortLayer(totalLayer + 1);
    }

    private void SetFaceDirection(float direction, bool InitPos = false)
    {
        Vector3 localScale = m_transform.localScale;
        if (InitPos)
        {
            // Flips the current scale when the path type checks as 0, rather than setting a fixed
            // sign.
            localScale.x *= PathMgr.CheckPathType(m_Character.m_movePathType) == 0 ? -1 : 1;
        }
        else
        {
            // Mathf.Sign gives 1 for zero, so a zero difference faces positive.
            localScale.x = Mathf.Abs(localScale.x) * Mathf.Sign(direction);
        }
        m_transform.localScale = localScale;
    }

    private void SetSortLayer(int sortLayer)
    {
        if (m_spriteRenderer != null && m_spriteRenderer.Count > 0)
        {
            for (int i = 0; i < m_spriteRenderer.Count; i++)
            {
                // Unity's bool check skips destroyed renderers.
                if (m_spriteRenderer[i])
                {
                    m_spriteRenderer[i].sortingOrder = sortLayer; //设置摊位走人位置
                }
            }
        }
        // Also moves the Spine sorting group and the progress canvas to the same order.
        m_Character.SetCharacterLayer(sortLayer);
    }
}
