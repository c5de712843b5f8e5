/*
 * Parameter bundles passed as value types. These are currency collect animation settings, with a
 * start position, target and maximum count, plus chip list refresh inputs that carry the HTTP
 * arguments, a list view, an item factory and a loading callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;
using SuperScrollView;
using DG.Tweening;

public struct UIAnimationParams{
    public UICurrencyCollect.CollectType collectType;
    public Vector3 startPos;
    public Vector3 target;
    public int maxCount;
}

/// <summary>
/// Because this is a struct, its reference-type fields such as loopListCallBack and loadingCallBack
/// are null unless they are assigned.
/// </summary>
public struct ChipItemParaStruct{
    public bool isRefetch;
    public HttpCallBackArgs args;
    public GetJBPDataCheckBack getJBPDataCheckBack;
    public LoopListView2 mLoopListView;
    public Func<LoopListView2, int, LoopListViewItem2> loopListCallBack;
    public Action loadingCallBack;
}

public struct AniParams{
    public UICurrencyCollect.CollectType collectType;
    public int valueCount;
}
