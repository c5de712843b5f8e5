/*
 * FSMBase carries one agent's animator, flags and times, which the states read and change; each
 * FSMState subclass sets its StateID in Init.
 */
using System;
using UnityEngine;

/// <summary>
/// 状态机的数据
/// </summary>
public class FSMBase
{
    public Animator anim;
    public bool toPatrol, toEat, eatOver, standOver;
    public DateTime eatTime, standTime;
}

public abstract class FSMState
{
    public FSMStateID StateID { get; protected set; }

    public FSMState()
    {
        // Init runs from the base constructor, before a subclass's own constructor body.
        Init();
    }

    public abstract void Init();

    public virtual void EnterState(FSMBase fsm)
    {
    }

    public virtual void ActionState(FSMBase fsm)
    {
    }

    public virtual void ExitState(FSMBase fsm)
    {
    }
}
