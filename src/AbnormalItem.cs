/*
 * A popup panel whose only button quits the game. InitBase adds and initializes a UiUtil and must
 * run before InitChild, which wires the "btn" node and hides the panel; ShowContent then fills the
 * "content" node. The two subclasses add nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挂机异常界面里的一种提示面板，按钮退出游戏
/// </summary>
public class AbnormalItem : MonoBehaviour
{
    protected UiUtil Util;

    public void InitBase()
    {
        Util = gameObject.AddComponent<UiUtil>();
        Util.Init();
    }

    public virtual void InitChild()
    {
        Util.Get("btn").AddButtonClick(MonoSingletonAutoAdd<GameManager>.Inst.QuitApplicationGame);
        HideView();
    }

    public void ShowView()
    {
        gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    public void ShowContent(object data)
    {
        // Anything but a string dictionary holding a "content" key leaves the text as it was.
        Dictionary<string, string> content = data as Dictionary<string, string>;
        if (content != null && content.ContainsKey("content"))
        {
            Util.Get("content").SetText(content["content"]);
        }
    }
}

/// <summary>
/// 排行重置异常
/// </summary>
public class AbnormalTimeItem : AbnormalItem
{
}

/// <summary>
/// GM警告
/// </summary>
public class AbnormalWarnningItem : AbnormalItem
{
}
