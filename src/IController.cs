/*
 * IController combines the Init, Show, Hide and UpdateFun contracts, which bring HideDailyTime and
 * the Times/UpdateTimes counters. It adds AddUpdateListener and Reacquire.
 */
using System;
using UnityEngine;

public interface IController : IControllerInit, IInit, IControllerShow, IShow, IControllerHide, IHide, IControllerUpdate, IUpdate
{
    void AddUpdateListener(Action update);
    void Reacquire();
}

public interface IInit
{
    void Init();
}

public interface IShow
{
    void Show();
}

public interface IHide
{
    void Hide();
    float HideDailyTime { get; set; }
}

public interface IUpdate
{
    void UpdateFun();
    int Times { get; set; }  //赋值时就判断时是否是调度，不是调度次数就需要+1，赋值0 表示调度
    int UpdateTimes { get; } //获取0表示调度，初始为-1
}

/// <summary>
/// These marker interfaces declare no members. Implementing them only tags the type.
/// </summary>
public interface IControllerInit { }
public interface IControllerShow { }
public interface IControllerHide { }
public interface IControllerUpdate { }
