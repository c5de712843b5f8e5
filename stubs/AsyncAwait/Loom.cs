// Stand-in for the Loom plug-in: hands work from another thread to the frame loop, optionally after a delay.
using System;
using System.Collections;
using UnityEngine;

public class Loom : MonoBehaviour
{
    public static void QueueOnMainThread(Action<object> action, object param) => QueueOnMainThread(action, param, 0);

    public static void QueueOnMainThread(Action<object> action, object param, float time) =>
        Engine.StartOnRunner(Run(action, param, time));

    static IEnumerator Run(Action<object> action, object param, float time)
    {
        if (time > 0) yield return new WaitForSeconds(time);
        action(param);
    }
}
