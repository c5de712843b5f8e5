using System.Collections.Generic;
using ZALTANO;

/// <summary>
/// 小人引导信息
/// </summary>
public class GuideMsg
{
    /// <summary>
    /// ID used to pick this tip message.
    /// </summary>
    public int msgTipID;
    public string tipDescription;
}

/// <summary>
/// 小人引导列表
/// </summary>
public class GuideMsgList
{
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public List<GuideMsg> msgs = new List<GuideMsg>();
}
