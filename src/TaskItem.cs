using UnityEngine;

/// <summary>
/// Per-task UI state keyed by TaskID, with progress and button state as ints.
/// </summary>
public class TaskItem
{
    /// <summary>
    /// 任务进度条
    /// </summary>
    public int Taskporgress;
    /// <summary>
    /// 按钮状态
    /// </summary>
    public int Buttonstate;
    /// <summary>
    /// 任务ID
    /// </summary>
    public int TaskID;
}
