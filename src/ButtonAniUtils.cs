/*
 * Relays Unity EventSystem pointer events (click, down, up, enter and exit) to one caller-supplied
 * callback per event, passing this GameObject and the event data. When isScale is true, pointer
 * enter starts a DOTween scale to Scala times coefficient over time seconds, and pointer exit
 * tweens back to Scala. OnDisable snaps the scale straight back to Scala. Each Add method replaces
 * the stored callback, and each Remove method sets it to null.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonAniUtils : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler,
    IPointerUpHandler
{
    private Action<GameObject, PointerEventData> m_PointerClickAction;
    public bool isScale = true;

    /// <summary>
    /// Rest scale that the exit tween and OnDisable return to. It is fixed at one, so an object
    /// authored at another scale is driven back to one.
    /// </summary>
    private Vector3 Scala = Vector3.one;

    /// <summary>
    /// With the default Scala the hover target is (1.1, 1.1, 1.1), reached over the 0.5 seconds in
    /// time.
    /// </summary>
    private float coefficient = 1.1f;
    private float time = 0.5f;

    private Action<GameObject, PointerEventData> m_PointerClickDownAction;
    private Action<GameObject, PointerEventData> m_PointerClickUpAction;
    private Action<GameObject, PointerEventData> m_PointerEnterAction;
    private Action<GameObject, PointerEventData> m_PointerExitAction;

    public void OnPointerClick(PointerEventData eventData)
    {
        m_PointerClickAction?.Invoke(gameObject, eventData);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        m_PointerClickDownAction?.Invoke(gameObject, eventData);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        m_PointerClickUpAction?.Invoke(gameObject, eventData);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The tween is only started here and runs over later frames, so the enter callback below
        // runs while the scale is still changing.
        if (isScale) gameObject.transform.DOScale(Scala * coefficient, time);
        m_PointerEnterAction?.Invoke(gameObject, eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit restores Scala itself rather than dividing by coefficient, so the object returns to
        // one no matter how far the enter tween had got.
        if (isScale) gameObject.transform.DOScale(Scala, time);
        m_PointerExitAction?.Invoke(gameObject, eventData);
    }

    private void OnDisable()
    {
        // Sets the scale directly, so an object disabled while hovered comes back at rest size
        // instead of enlarged.
        gameObject.transform.localScale = Scala;

    }

    /// <summary>
    /// 添加点击事件
    /// </summary>
    /// <param name="clickListener"></param>
    public void AddBtnUtil_ClickListener(Action<GameObject, PointerEventData> clickListener)
    {
        // Plain assignment keeps only one listener, so a second call drops the first; the other
        // Add methods behave the same way.
        m_PointerClickAction = clickListener;
    }
    /// <summary>
    /// 添加点击按下事件
    /// </summary>
    /// <param name="clickDownListener"></param>
    public void AddBtnUtil_ClickDownListener(Action<GameObject, PointerEventData> clickDownListener)
    {
        m_PointerClickDownAction = clickDownListener;
    }
    /// <summary>
    /// 添加点击弹起事件
    /// </summary>
    /// <param name="clickUpListener"></param>
    public void AddBtnUtil_ClickUpListener(Action<GameObject, PointerEventData> clickUpListener)
    {
        m_PointerClickUpAction = clickUpListener;
    }
    /// <summary>
    /// 添加鼠标进入事件
    /// </summary>
    /// <param name="enterListener"></param>
    public void AddBtnUtil_EnterListener(Action<GameObject, PointerEventData> enterListener)
    {
        m_PointerEnterAction = enterListener;
    }

    /// <summary>
    /// 添加鼠标离开事件
    /// </summary>
    /// <param name="exitListener"></param>
    public void AddBtnUtil_ExitListener(Action<GameObject, PointerEventData> exitListener)
    {
        m_PointerExitAction = exitListener;
    }


    /// <summary>
    /// 移除点击事件
    /// </summary>
    public void RemoveBtnUtil_ClickListener()
    {
        m_PointerClickAction = null;
    }
    /// <summary>
    /// 移除点击按下事件
    /// </summary>
    public void RemoveBtnUtil_ClickDownListener()
    {
        m_PointerClickDownAction = null;
    }
    /// <summary>
    /// 移除点击弹起事件
    /// </summary>
    public void RemoveBtnUtil_ClickUpListener()
    {
        m_PointerClickUpAction = null;
    }
    /// <summary>
    /// 移除鼠标进入事件
    /// </summary>
    public void RemoveBtnUtil_EnterListener()
    {
        m_PointerEnterAction = null;
    }

    /// <summary>
    /// 移除鼠标离开事件
    /// </summary>
    public void RemoveBtnUtil_ExitListener()
    {
        m_PointerExitAction = null;
    }
}
