/*
 * UI event relay built on Unity's EventTrigger: each of eight pointer and drag callbacks forwards
 * the event data, plus a GameObject stored at registration, to one listener action. Callers wire a
 * listener with the matching Set method and drop it with the matching Remove method. OnDestroy
 * clears every action and object. OnDragCamera is a separate helper that pans the global camera by
 * a pointer delta, kept inside a fixed box.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerBase : EventTrigger
{
    /// <summary>
    /// One action per event; while it is null, the ?.Invoke in the matching override does nothing.
    /// </summary>
    private System.Action<GameObject, PointerEventData> OnBeginDragListener;

    private System.Action<GameObject, PointerEventData> OnDragListener;

    private System.Action<GameObject, PointerEventData> OnEndDragListener;

    private System.Action<GameObject, PointerEventData> OnPointerClickListener;

    private System.Action<GameObject, PointerEventData> OnPointerDownListener;

    private System.Action<GameObject, PointerEventData> OnPointerEnterListener;

    private System.Action<GameObject, PointerEventData> OnPointerExitListener;

    private System.Action<GameObject, PointerEventData> OnPointerUpListener;

    /// <summary>
    /// Object passed as the first argument of the matching action when its event fires.
    /// </summary>
    private GameObject OnBeginDragListener_OBJ;

    private GameObject OnDragListener_OBJ;

    private GameObject OnEndDragListener_OBJ;

    private GameObject OnPointerClickListener_OBJ;

    private GameObject OnPointerDownListener_OBJ;

    private GameObject OnPointerEnterListener_OBJ;

    private GameObject OnPointerExitListener_OBJ;

    private GameObject OnPointerUpListener_OBJ;

    /// <summary>
    /// Divisor for pointer deltas in OnDragCamera; at 1, one pixel of delta moves the camera one
    /// local-position unit.
    /// </summary>
    public const float dragSpeed = 1f;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        OnBeginDragListener?.Invoke(OnBeginDragListener_OBJ, eventData);
    }

    /// <summary>
    /// The object is replaced on every call, but the action is stored only when none is set. A
    /// second call therefore keeps the first action and pairs it with the new object until
    /// RemoveOnBeginDragListener clears it. Every other Set method follows the same rule.
    /// </summary>
    public void SetOnBeginDragListener(System.Action<GameObject, PointerEventData> action, GameObject beginDragObj)
    {
        OnBeginDragListener_OBJ = beginDragObj;
        if (OnBeginDragListener == null)
        {
            OnBeginDragListener = action;
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        OnDragListener?.Invoke(OnDragListener_OBJ, eventData);
    }

    public void SetOnDragListener(System.Action<GameObject, PointerEventData> action, GameObject dragObj)
    {
        OnDragListener_OBJ = dragObj;
        if (OnDragListener == null)
        {
            OnDragListener = action;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        OnEndDragListener?.Invoke(OnEndDragListener_OBJ, eventData);
    }
    public void SetOnEndDragListener(System.Action<GameObject, PointerEventData> action, GameObject endDragObj)
    {
        OnEndDragListener_OBJ = endDragObj;
        if (OnEndDragListener == null)
        {
            OnEndDragListener = action;
        }
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        OnPointerClickListener?.Invoke(OnPointerClickListener_OBJ, eventData);
    }

    public void SetOnPointerClickListener(System.Action<GameObject, PointerEventData> action, GameObject pointerClickObj)
    {
        OnPointerClickListener_OBJ = pointerClickObj;
        if (OnPointerClickListener == null)
        {
            OnPointerClickListener = action;
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        OnPointerDownListener?.Invoke(OnPointerDownListener_OBJ, eventData);
    }
    public void SetOnPointerDownListener(System.Action<GameObject, PointerEventData> action, GameObject pointerDownObj)
    {
        OnPointerDownListener_OBJ = pointerDownObj;
        if (OnPointerDownListener == null)
        {
            OnPointerDownListener = action;
        }
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        OnPointerEnterListener?.Invoke(OnPointerEnterListener_OBJ, eventData);
    }

    public void SetOnPointerEnterListener(System.Action<GameObject, PointerEventData> action, GameObject pointerEnterObj)
    {
        OnPointerEnterListener_OBJ = pointerEnterObj;
        if (OnPointerEnterListener == null)
        {
            OnPointerEnterListener = action;
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        OnPointerExitListener?.Invoke(OnPointerExitListener_OBJ, eventData);
    }

    public void SetOnPointerExitListener(System.Action<GameObject, PointerEventData> action, GameObject pointerExitObj)
    {
        OnPointerExitListener_OBJ = pointerExitObj;
        if (OnPointerExitListener == null)
        {
            OnPointerExitListener = action;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        OnPointerUpListener?.Invoke(OnPointerUpListener_OBJ, eventData);
    }
    public void SetOnPointerUpListener(System.Action<GameObject, PointerEventData> action, GameObject pointerUpObj)
    {
        OnPointerUpListener_OBJ = pointerUpObj;
        if (OnPointerUpListener == null)
        {
            OnPointerUpListener = action;
        }
    }
    /// <summary>
    /// Clears only the action; the stored object stays until the next Set call or OnDestroy. The
    /// other Remove methods behave the same way.
    /// </summary>
    public void RemoveOnBeginDragListener()
    {
        OnBeginDragListener = null;
    }
    public void RemoveOnDragListener()
    {
        OnDragListener = null;
    }
    public void RemoveOnEndDragListener()
    {
        OnEndDragListener = null;
    }
    public void RemoveOnPointerClickListener()
    {
        OnPointerClickListener = null;
    }
    public void RemoveOnPointerDownListener()
    {
        OnPointerDownListener = null;
    }
    public void RemoveOnPointerEnterListener()
    {
        OnPointerEnterListener = null;
    }
    public void RemoveOnPointerExitListener()
    {
        OnPointerExitListener = null;
    }
    public void RemoveOnPointerUpListener()
    {
        OnPointerUpListener = null;
    }
    /// <summary>
    /// Drops every action and object reference when the component is destroyed, so it holds no
    /// callbacks or GameObjects afterwards.
    /// </summary>
    private void OnDestroy()
    {
        OnBeginDragListener = null;
        OnDragListener = null;
        OnEndDragListener = null;
        OnPointerClickListener = null;
        OnPointerDownListener = null;
        OnPointerEnterListener = null;
        OnPointerExitListener = null;
        OnPointerUpListener = null;
        OnBeginDragListener_OBJ = null;
        OnDragListener_OBJ = null;
        OnEndDragListener_OBJ = null;
        OnPointerClickListener_OBJ = null;
        OnPointerDownListener_OBJ = null;
        OnPointerEnterListener_OBJ = null;
        OnPointerExitListener_OBJ = null;
        OnPointerUpListener_OBJ = null;
    }

    /// <summary>
    /// Pan limits for the camera's local position: x from -230 to 220, y from -300 to 186.
    /// </summary>
    private float maxY = 186f;
    private float minY = -300f;
    private float maxX = 220f;
    private float minX = -230f;
    public void OnDragCamera(PointerEventData eventData) {
        // Works on localPosition, so the limits are relative to the camera's parent.
        Vector3 cameraP = Fram.Global.Inst.Camera.transform.localPosition;
        // Subtracting the delta moves the camera opposite to the drag; a delta of (10, -5) from
        // (0, 0) gives (-10, 5).
        cameraP.y += -eventData.delta.y / dragSpeed;
        cameraP.x += -eventData.delta.x / dragSpeed;
        // Clamping after the move keeps the position in the box: x 215 with delta.x -10 becomes
        // 225, which is clamped to 220.
        cameraP.y = Mathf.Clamp(cameraP.y, minY, maxY);
        cameraP.x = Mathf.Clamp(cameraP.x, minX, maxX);
        Fram.Global.Inst.Camera.transform.localPosition = cameraP;
    }



}
