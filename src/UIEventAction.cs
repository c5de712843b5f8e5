/*
 * Forwards four EventSystem pointer events (click, down, enter and exit) to parameterless
 * callbacks and discards the event data. Each Register method overwrites the single stored
 * callback for its event, so registering twice keeps only the second. Each Remove method clears
 * that callback to null. An event with no callback does nothing, because each handler invokes
 * through the null-conditional operator. Pointer up is not handled by this component.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// 添加UI组件响应事件工具
/// </summary>

public class UIEventAction : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler,
                              IPointerExitHandler
{
    /// <summary>
    /// 点击时触发
    /// </summary>
    private Action PointerClickAction;
    /// <summary>
    /// 按下时触发
    /// </summary>
    private Action PointerDownAction;
    /// <summary>
    /// 鼠标进入时触发
    /// </summary>
    private Action PointerEnterAction;

    /// <summary>
    /// 鼠标离开时触发
    /// </summary>
    private Action PointerExitAction;

    public void RegisterClickListener(Action callBack)
    {
        PointerClickAction = callBack;
    }
    public void RegisterClickDownListener(Action callBack)
    {
        PointerDownAction = callBack;
    }
    public void RegisterClickEnterListener(Action callBack)
    {
        PointerEnterAction = callBack;
    }

    public void RegisterClickExitListener(Action callBack)
    {
        PointerExitAction = callBack;
    }

    public void RemoveClickListener()
    {
        PointerClickAction = null;
    }

    public void RemoveClickDownListener()
    {
        PointerDownAction = null;
    }

    public void RemoveClickEnterListener()
    {
        PointerEnterAction = null;
    }

    public void RemoveClickExitListener()
    {
        PointerExitAction = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Listeners get no PointerEventData, so a callback cannot tell which button was used or
        // where the click happened.
        PointerClickAction?.Invoke();
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        PointerDownAction?.Invoke();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        PointerEnterAction?.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PointerExitAction?.Invoke();
    }
}
