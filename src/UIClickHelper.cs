/*
 * Static checks for whether the pointer is over UI. The public IsClickPointInUI uses the touch
 * test: if at least one touch exists, it asks the current EventSystem whether touch 0's finger is
 * over an EventSystem object. With no touches it returns false, so mouse-only input never counts
 * as over UI. The private raycast variants collect hits into a list and report whether any exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// 检测当前点击是否在ui上
/// </summary>
public class UIClickHelper
{
    /// <summary>
    /// 检测点击点是否在UI上
    /// </summary>
    /// <returns></returns>
    public static bool IsClickPointInUI()
    {
        ///判断手机上点击的点是否在UI上
        return IsPointerOverGameObjectTouch();
    }

    /// <summary>
    /// 判断当前鼠标位置是否位于UI上
    /// </summary>
    /// <returns></returns>
    private static bool IsPointerOverGameObject()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> list = new List<RaycastResult>();
        // Goes through every raycaster registered with the EventSystem, so any hit on any canvas
        // or physics raycaster counts.
        EventSystem.current.RaycastAll(eventData, list);
        return list.Count > 0;
    }


    /// <summary>
    /// 检测是否为触摸UI点 
    /// </summary>
    /// <param name="canvas">检测画布上是否为触摸UI点</param>
    /// <returns></returns>
    private static bool IsPointerOverGameObject(Canvas canvas)
    {
        // Needs an active touch, but the position below is read from Input.mousePosition and not
        // from the touch itself.
        if (Input.touchCount <= 0) return false;

        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        // The canvas must carry a GraphicRaycaster; without one gr is null and the Raycast call
        // throws.
        GraphicRaycaster gr = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> list = new List<RaycastResult>();
        gr.Raycast(eventData, list);

        return list.Count > 0;
    }

    /// <summary>
    /// 触摸检测 返回是否为触摸UI点
    /// </summary>
    /// <returns></returns>
    private static bool IsPointerOverGameObjectTouch()
    {
        if (Input.touchCount > 0)
        {
            // Only touch index 0 is checked, so a second finger over UI is ignored when the first
            // is not.
            return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }
        return false;
    }
}
