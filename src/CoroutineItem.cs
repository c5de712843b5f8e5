/*
 * Wraps an enumerator so that outside code can gate it through State. Body waits while the state
 * is WAITTING, steps the inner routine while RUNNING, and yields empty frames while PASUED. It
 * ends once State becomes STOP or the routine runs out.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 协程类
/// </summary>
public class CoroutineItem
{
    /// <summary>
    /// 协程状态
    /// </summary>
    public enum CoroutineState
    {
        WAITTING,
        RUNNING,
        PASUED,
        STOP
    }

    /// <summary>
    /// 状态
    /// </summary>
    public CoroutineState State { get; set; }
    /// <summary>
    /// 协程主体
    /// </summary> 
    public IEnumerator Body(IEnumerator routine)
    {
        while (State == CoroutineState.WAITTING)
        {
            yield return null;
        }

        while (State == CoroutineState.RUNNING || State == CoroutineState.PASUED)
        {
            if (State == CoroutineState.PASUED)
            {
                yield return null;
            }
            else
            {
                if (null != routine && routine.MoveNext())//持续执行
                {
                    yield return routine.Current;
                }
                else
                {
                    // A finished or null routine sets STOP, and the loop condition then exits on
                    // its next check.
                    State = CoroutineState.STOP;
                }
            }
        }
    }
}
