using ZALTANO;
using UnityEngine;
using DG.Tweening;
using System;
using ZALTANO.UI;
using UnityEngine.UI;

public class GeneralTipMgr : NormalSingleton<GeneralTipMgr>
{

    /// <summary>
    /// 调用此接口，创建提示弹窗
    /// </summary>
    /// <param name="tips">飘字类型</param>
    /// <param name="info">飘字信息</param>
    /// <param name="action">用作特殊处理的委托</param>
    public void CreatTip(TipsType tips, string info,Action action = null)
    {
    }

}
