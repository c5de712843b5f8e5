/*
 * IView combines the Init, Show, Hide and UpdateFun contracts with Reacquire and GetTrans, which
 * returns the view's Transform.
 */
using UnityEngine;

public interface IView : IViewInit, IInit, IViewShow, IShow, IViewHide, IHide, IViewUpdate, IUpdate
{
    void Reacquire();
    Transform GetTrans();
}

public interface IViewInit { }
public interface IViewShow { }
public interface IViewHide { }
public interface IViewUpdate { }
