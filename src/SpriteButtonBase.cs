/*
 * An EventTrigger for sprite objects that stores one click callback together with extra arguments
 * given at registration. After the base EventTrigger click handling, it calls that callback with
 * the event data and those arguments. Unity adds BoxCollider2D and BoxCollideAdaptSize alongside
 * it.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;

#region 挂件特效组件
/*====================================Spine游戏对象按钮挂载==============================================================*/
//SpineGameObject组件
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(BoxCollideAdaptSize))]
public sealed class SpriteButtonBase : EventTrigger
{
    private Action<PointerEventData, object[]> ClickActionFun;
    public override void OnPointerClick(PointerEventData eventData) { base.OnPointerClick(eventData); ClickActionFun?.Invoke(eventData, objs); }
    public void SetClickListener(Action<PointerEventData, object[]> action, params object[] obj)
    {
        // A later call replaces both the action and the arguments. Called with no extra arguments,
        // obj is an empty array rather than null.
        ClickActionFun = action; objs = obj;
    }
    private object[] objs; //附带值

}
#endregion
