/*
 * Plays one preset DOTween entrance or exit on a UI object: a scale pop, a CanvasGroup fade, or a
 * slide from or to an edge of the parent rect. PlayAnimation kills any running tween, builds the
 * preset chosen by ChoseAnimationType, applies the time-scale setting and keeps the result in
 * currentTween. OnEnable and OnDisable consult currentTween to autoplay or stop it. Slide
 * distances come from the object's bounds plus its gap to the parent's edge, and a callback set
 * beforehand runs when the inner tween completes.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// CanvasGroup is required for the fades. ExecuteAlways runs OnEnable in edit mode too, but AutoPlay
/// tweens start only in play mode.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
[ExecuteAlways]
public class UIAnimation : MonoBehaviour
{
    /// <summary>
    /// Custom has no case in PlayAnimation, so choosing it plays nothing. In types set their start
    /// state first and tween back to the state the object had. Out types tween from the current
    /// state and leave the object at the end.
    /// </summary>
    public enum AnimationType
    {
        PopIn,
        FadeIn,
        LeftIn,
        RightIn,
        TopIn,
        DownIn,
        PopOut,
        FadeOut,
        LeftOut,
        RightOut,
        TopOut,
        DownOut,
        Custom
    }

    /// <summary>
    /// Within this class only AutoPlay starts anything by itself, from OnEnable in play mode.
    /// </summary>
    public enum AnimationPlayType
    {
        AutoPlay,
        PlayOnShow,
        PlayOnHide,
        Custom,
        PlayOnSceneShow,
        PlayOnSceneHide
    }

    public enum LoopType
    {
        Once,
        Always
    }

    #region 基础属性

    [SerializeField]
    public AnimationPlayType PlayType = AnimationPlayType.AutoPlay;

    [HideInInspector]
    public AnimationType ChoseAnimationType = AnimationType.Custom; //动画类型

    /// <summary>
    /// Used only when IsUseDoTweenEase is false; the default runs linearly from 0 to 1.
    /// </summary>
    [HideInInspector]
    public AnimationCurve Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)); //动画插值

    [HideInInspector]
    public Ease DoTweenEase = Ease.InOutQuad; //动画插值

    [HideInInspector]
    public bool IsUseDoTweenEase = true; //是否使用DoTween自带的插值

    [HideInInspector]
    public Vector3 TargetValue = Vector3.zero; //动画变化的目标值---动画插值曲线末等于该值

    [HideInInspector]
    public float AnimationDuration = 0.5f; //动画持续时间

    [HideInInspector]
    public float LoopInterval = 1.0f; //循环动画间隔时间

    [Header("动画播放之前几秒")]
    public bool IsSnapping = false;
    public GameObject Effect;

    /// <summary>
    /// When false, CalculateDisToScreenBoundry returns 0, so slides travel just the object's own
    /// width or height.
    /// </summary>
    [HideInInspector]
    public bool IsOutOfScreen = true; //是否始终动画内容移出屏幕（动画开始播放前隐藏物体）（仅动画类型选对应IN/OUT类型才有效）

    /// <summary>
    /// PopIn snaps the scale to this value on all axes before growing to one; with 0 the object
    /// grows from nothing.
    /// </summary>
    [HideInInspector]
    public float Scala = 0; //弹出动画起始大小

    [HideInInspector]
    public bool AutoKillOnDisable = true; //禁用时是否销毁动画

    [HideInInspector]
    public bool IsLoop = true; //是否循环

    [HideInInspector]
    public bool IsAddShowAni = true; //是否添加进入动画

    /// <summary>
    /// Applied only by SetSequenceDelay, which the In presets use; Out presets return a bare
    /// tweener and start at once.
    /// </summary>
    public float Delay = 0; //动画开始前的延迟时间

    /// <summary>
    /// Passed to SetUpdate, where true runs the tween on unscaled time, so it plays even when
    /// Time.timeScale is 0.
    /// </summary>
    public bool IgnoreTimeScale = false; //是否不受TimeScale影响

    /// <summary>
    /// 是否添加隐藏动画
    /// </summary>
    public bool IsAddHideAni = false;

    #endregion

    private RectTransform UIRoot;

    private void OnEnable()
    {
        // The null check keeps a tween that survived a disable (AutoKillOnDisable off) from being
        // rebuilt when the object is enabled again.
        if (PlayType == AnimationPlayType.AutoPlay && currentTween == null && Application.isPlaying)
        {
            PlayAnimation();
        }
    }

    public void PlayAnimation()
    {
        // A running tween is finished first, so a slide starts again from its rest point.
        currentTween.Kill(true);
        currentTween = null;
        // Each builder applies its start state to the transform immediately, even when Delay
        // postpones the motion.
        switch (ChoseAnimationType)
        {
            case AnimationType.PopIn:
                currentTween = PopInAnimation();
                break;
            case AnimationType.FadeIn:
                currentTween = FadeInAnimation();
                break;
            case AnimationType.LeftIn:
                currentTween = LeftInAnimation();
                break;
            case AnimationType.RightIn:
                currentTween = RightInAnimation();
                break;
            case AnimationType.TopIn:
                currentTween = TopInAnimation();
                break;
            case AnimationType.DownIn:
                currentTween = DownInAnimation();
                break;
            case AnimationType.PopOut:
                currentTween = PopOutAnimation();
                break;
            case AnimationType.FadeOut:
                currentTween = FadeOutAnimation();
                break;
            case AnimationType.LeftOut:
                currentTween = LeftOutAnimation();
                break;
            case AnimationType.RightOut:
                currentTween = RightOutAnimation();
                break;
            case AnimationType.TopOut:
                currentTween = TopOutAnimation();
                break;
            case AnimationType.DownOut:
                currentTween = DownOutAnimation();
                break;
        }

        // Reached with null for Custom, so SetUpdate is applied only to a built tween.
        if (currentTween != null)
        {
            currentTween.SetUpdate(IgnoreTimeScale);
        }
    }

    private Tween currentTween;
    private TweenCallback finishCallBack;

    private void OnDisable()
    {
        // Kill(false) stops without jumping to the end values, so the object keeps its mid-tween
        // pose; clearing the field lets OnEnable autoplay again.
        if (AutoKillOnDisable)
        {
            currentTween.Kill(false);
            currentTween = null;
        }
    }

    #region 根据参数获取Tween

    /// <summary>
    /// Both branches set the ease on the same tweener and return it, so callers can keep chaining.
    /// </summary>
    private Tween SetEaseOrCurve(Tween tweener)
    {
        if (IsUseDoTweenEase)
        {
            tweener.SetEase(DoTweenEase);
        }
        else
        {
            tweener.SetEase(Curve);
        }

        return tweener;
    }

    /// <summary>
    /// The delay sits on the sequence, not on the inner tween, so the inner tween's OnComplete
    /// fires Delay plus AnimationDuration seconds after start.
    /// </summary>
    private Sequence SetSequenceDelay(Sequence sq, Tween tween)
    {
        if (Delay > 0)
        {
            sq.SetDelay(Delay);
        }

        sq.Append(tween);
        return sq;
    }

    /// <summary>
    /// 渐显式动画
    /// </summary>
    /// <returns></returns>
    private Tween PopInAnimation()
    {
        // This is set before the sequence's delay, so during Delay the object already sits at
        // Scala.
        transform.localScale = new Vector3(Scala, Scala, Scala);
        Tweener tweener = transform.DOScale(Vector3.one, AnimationDuration).OnComplete(finishCallBack);
        var tween = SetEaseOrCurve(tweener);
        Sequence sq = DOTween.Sequence();
        sq = SetSequenceDelay(sq, tween);

        return sq;
    }

    /// <summary>
    /// 淡入
    /// </summary>
    /// <returns></returns>
    private Tween FadeInAnimation()
    {
        CanvasGroup canvasGroup = GetOrAddComponent<CanvasGroup>(gameObject);
        // Alpha drops to 0 at once, which hides the object for the whole delay.
        canvasGroup.alpha = 0;
        Tweener tweener = canvasGroup.DOFade(1, AnimationDuration).OnComplete(finishCallBack);
        var tween = SetEaseOrCurve(tweener);
        Sequence sq = DOTween.Sequence();
        sq = SetSequenceDelay(sq, tween);
        return sq;
    }

    /// <summary>
    /// 从左边滑入动画
    /// </summary>
    /// <returns></returns>
    private Tween LeftInAnimation()
    {
        Bounds bound = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        float disLeftBoundry = GetLeftBoundryDis(bound.size);
        Vector3 needMove = Vector3.zero;

        // Travel is the object's width plus its gap to the parent's left edge, so it starts just
        // past that edge; see the example at CalculateDisToScreenBoundry.
        needMove = new Vector3((bound.size.x + disLeftBoundry), 0, 0);
        return MoveInByLocalSpace(needMove);
    }

    /// <summary>
    /// 从右边滑入动画
    /// </summary>
    /// <returns></returns>
    private Tween RightInAnimation()
    {
        Bounds bound = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        float disRightBoundry = GetRightBoundryDis(bound.size);
        Vector3 needMove = Vector3.zero;

        // Negated so that MoveInByLocalSpace places the object to the right and slides it left.
        needMove = new Vector3((bound.size.x + disRightBoundry), 0, 0) * (-1);
        return MoveInByLocalSpace(needMove);
    }

    /// <summary>
    /// 从上面滑入动画
    /// </summary>
    /// <returns></returns>
    private Tween TopInAnimation()
    {
        Bounds bound = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        float disTopBoundry = GetTopBoundryDis(bound.size);
        Vector3 needMove = Vector3.zero;

        // Only the height is used: needMove (0, -h) puts the start h above the rest point, and the
        // object slides down.
        needMove = new Vector3(0, bound.size.y) * -1;
        return MoveInByLocalSpace(needMove);
    }

    /// <summary>
    /// 从下面滑入动画
    /// </summary>
    /// <returns></returns>
    private Tween DownInAnimation()
    {
        Bounds bound = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        float disDownBoundry = GetDownBoundryDis(bound.size);
        Vector3 needMove = Vector3.zero;

        // Starts h below the rest point and slides up.
        needMove = new Vector3(0, (bound.size.y));
        return MoveInByLocalSpace(needMove);
    }

    /// <summary>
    /// 移动UI （左下AnchorPoint）
    /// </summary>
    /// <param name="needMove">世界空间移动向量</param>
    /// <returns></returns>
    private Tween MoveInByWorldSpace(Vector3 needMove)
    {
        transform.localPosition += needMove;
        Tweener tweener = transform.DOMove(transform.position + needMove, AnimationDuration).OnComplete(finishCallBack);
        var tween = SetEaseOrCurve(tweener);
        Sequence sq = DOTween.Sequence();
        sq = SetSequenceDelay(sq, tween);
        return sq;
    }

    /// <summary>
    /// 获取移动UI的tween
    /// </summary>
    /// <param name="needMove">本地空间移动向量</param>
    /// <returns></returns>
    private Tween MoveInByLocalSpace(Vector3 needMove)
    {
        // Example: rest at local (0, 0) with needMove (740, 0); the object jumps to (-740, 0) and
        // tweens back to (0, 0) in local space.
        Vector3 lastPos = transform.localPosition;
        transform.localPosition -= needMove;
        Tweener tweener = transform.DOLocalMove(lastPos, AnimationDuration).OnComplete(finishCallBack);
        var tween = SetEaseOrCurve(tweener);
        Sequence sq = DOTween.Sequence();
        sq = SetSequenceDelay(sq, tween);
        return sq;
    }

    /// <summary>
    /// 获取距左侧边界距离
    /// </summary>
    /// <param name="currentSize"></param>
    /// <returns></returns>
    private float GetLeftBoundryDis(Vector2 currentSize)
    {
        // rect is the parent's real size, stretched anchors or not.
        Vector3 screenBoundryPos = new Vector3(transform.parent.GetComponent<RectTransform>().rect.width * -0.5f, 0, 0);
        // These are the parent's left edge and the object's left edge, both taken from a centre
        // point; the Right, Top and Down variants flip the sign or the axis.
        Vector3 currentBoundryPos = new Vector3(currentSize.x * -0.5f,0, 0);
        return CalculateDisToScreenBoundry(screenBoundryPos, currentBoundryPos);
    }

    /// <summary>
    /// 获取距右侧边界距离
    /// </summary>
    /// <param name="currentSize"></param>
    /// <returns></returns>
    private float GetRightBoundryDis(Vector2 currentSize)
    {
        Vector3 screenBoundryPos = new Vector3(transform.parent.GetComponent<RectTransform>().rect.width * 0.5f, 0, 0);
        Vector3 currentBoundryPos = new Vector3(currentSize.x * 0.5f,0, 0);
        return CalculateDisToScreenBoundry(screenBoundryPos, currentBoundryPos);
    }

    /// <summary>
    /// 获取距上侧边界距离
    /// </summary>
    /// <param name="currentSize"></param>
    /// <returns></returns>
    private float GetTopBoundryDis(Vector2 currentSize)
    {
        Vector3 screenBoundryPos = new Vector3(0, transform.parent.GetComponent<RectTransform>().rect.height * 0.5f, 0);
        Vector3 currentBoundryPos = new Vector3(0, currentSize.y * 0.5f, 0);
        return CalculateDisToScreenBoundry(screenBoundryPos, currentBoundryPos);
    }

    /// <summary>
    /// 获取距下侧边界距离
    /// </summary>
    /// <param name="currentSize"></param>
    /// <returns></returns>
    private float GetDownBoundryDis(Vector2 currentSize)
    {
        Vector3 screenBoundryPos = new Vector3(0, transform.parent.GetComponent<RectTransform>().rect.height * -0.5f, 0);
        Vector3 currentBoundryPos = new Vector3(0, currentSize.y * -0.5f, 0);
        return CalculateDisToScreenBoundry(screenBoundryPos, currentBoundryPos);
    }

    /// <summary>
    /// 渐隐式退出动画
    /// </summary>
    /// <returns></returns>
    private Tween PopOutAnimation()
    {
        // Shrinks from whatever scale the object has, and the end scale of zero remains after the
        // tween.
        Tweener tweener = transform.DOScale(Vector3.zero, AnimationDuration).OnComplete(finishCallBack);
        return SetEaseOrCurve(tweener);
    }

    /// <summary>
    /// 渐隐退出
    /// </summary>
    /// <returns></returns>
    private Tween FadeOutAnimation()
    {
        CanvasGroup canvasGroup = GetOrAddComponent<CanvasGroup>(gameObject);
        // Alpha is forced to 1 first, so the fade always spans the full range.
        canvasGroup.alpha = 1;
        Tweener tweener = canvasGroup.DOFade(0, AnimationDuration).OnComplete(finishCallBack);
        return SetEaseOrCurve(tweener);
    }

    /// <summary>
    /// 滑出左边
    /// </summary>
    /// <returns></returns>
    private Tween LeftOutAnimation()
    {
        Bounds bound = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        float disLeftBoundry = GetLeftBoundryDis(bound.size);
        // TransformVector turns the local offset into world space, scaled and rotated by the
        // transform hierarchy, because MoveOut tweens the world position.
        Vector3 needMove = transform.TransformVector(new Vector3(-(bound.size.x + disLeftBoundry), 0));
        return MoveOut(needMove);
    }

    /// <summary>
    /// 滑出右边
    /// </summary>
    /// <returns></returns>
    private Tween RightOutAnimation()
    {
        Bounds bound = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        float disRightBoundry = GetRightBoundryDis(bound.size);
        Vector3 needMove = transform.TransformVector(new Vector3((bound.size.x + disRightBoundry), 0));
        return MoveOut(needMove);
    }

    /// <summary>
    /// 滑出上边
    /// </summary>
    /// <returns></returns>
    private Tween TopOutAnimation()
    {
        Bounds bound = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        float disTopBoundry = GetTopBoundryDis(bound.size);
        Vector3 needMove = transform.TransformVector(new Vector3(0, (bound.size.y + disTopBoundry)));
        return MoveOut(needMove);
    }

    /// <summary>
    /// 滑出下边
    /// </summary>
    /// <returns></returns>
    private Tween DownOutAnimation()
    {
        Bounds bound = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        float disDownBoundry = GetDownBoundryDis(bound.size);
        Vector3 needMove = transform.TransformVector(new Vector3(0, -(bound.size.y + disDownBoundry)));
        return MoveOut(needMove);
    }

    /// <summary>
    /// 移动对象(当前物体加动画之前，左下角为Anchor)
    /// </summary>
    /// <param name="needMove"></param>
    /// <returns></returns>
    private Tween MoveOut(Vector3 needMove)
    {
        // Unlike the In presets, nothing is stored for a return trip; the object stays at the end
        // position.
        Tweener tweener = transform.DOMove(transform.position + needMove, AnimationDuration).OnComplete(finishCallBack);
        return SetEaseOrCurve(tweener);
    }

    #endregion

    /// <summary>
    /// Returns the component of type T already on go, or adds and returns a new one.
    /// </summary>
    public T GetOrAddComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }

        return component;
    }

    private float CalculateDisToScreenBoundry(Vector3 screenBoundryPos, Vector3 currentBoundryPos)
    {
        // Example: parent width 1080, object width 400 at the parent's centre. The boundary is
        // (-540, 0, 0) and the object edge is (-200, 0, 0), so the distance is 340. LeftIn then
        // travels 400 + 340 = 740 and starts with its right edge on the parent's left edge.
        // Vector3.Distance is unsigned and counts every axis of the offset.
        if (!IsOutOfScreen) return 0;
        // The panel's position in its parent's space, so an off-centre panel keeps its offset.
        Vector3 localTranPos = transform.parent.InverseTransformPoint(transform.position);
        Vector3 boundaryPos = screenBoundryPos;
        Vector3 currentPos = localTranPos + currentBoundryPos;
        return Vector3.Distance(boundaryPos, currentPos);
    }

    /// <summary>
    /// 设置动画结束回调
    /// </summary>
    /// <param name="finishCallBack"></param>
    public void SetAnimationFinishCallBack(TweenCallback finishCallBack)
    {
        // Each builder passes the current value to OnComplete, so set it before PlayAnimation; a
        // later change does not reach a tween already built.
        this.finishCallBack = finishCallBack;
    }
}
