// Stand-in for the async-await helper plug-in: `await` on Unity's yield instructions, on an AsyncOperation and on
// a coroutine method, and Task.WrapErrors(). Every continuation resumes on the frame loop, at least a frame later.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;

public static class IEnumeratorAwaitExtensions
{
    public static SimpleCoroutineAwaiter GetAwaiter(this WaitForSeconds instruction) => new SimpleCoroutineAwaiter(instruction);
    public static SimpleCoroutineAwaiter GetAwaiter(this WaitForEndOfFrame instruction) => new SimpleCoroutineAwaiter(instruction);
    public static SimpleCoroutineAwaiter GetAwaiter(this WaitForFixedUpdate instruction) => new SimpleCoroutineAwaiter(instruction);
    public static SimpleCoroutineAwaiter GetAwaiter(this WaitUntil instruction) => new SimpleCoroutineAwaiter(instruction);
    public static SimpleCoroutineAwaiter GetAwaiter(this WaitWhile instruction) => new SimpleCoroutineAwaiter(instruction);
    public static SimpleCoroutineAwaiter GetAwaiter(this AsyncOperation instruction) => new SimpleCoroutineAwaiter(instruction);
    public static SimpleCoroutineAwaiter GetAwaiter(this IEnumerator coroutine) => new SimpleCoroutineAwaiter(coroutine);
}

public sealed class SimpleCoroutineAwaiter : INotifyCompletion
{
    readonly object instruction;
    bool done;

    public SimpleCoroutineAwaiter(object instruction) { this.instruction = instruction; }

    public bool IsCompleted => done;
    public void GetResult() { }

    public void OnCompleted(Action continuation) => Engine.StartOnRunner(Wait(continuation));

    IEnumerator Wait(Action continuation)
    {
        int frame = Time.frameCount;
        yield return instruction;
        if (Time.frameCount == frame) yield return null;
        done = true;
        continuation();
    }
}

public static class TaskExtensions
{
    /// <summary>Fire and forget, but an exception still reaches the log.</summary>
    public static async void WrapErrors(this Task task) => await task;
}
