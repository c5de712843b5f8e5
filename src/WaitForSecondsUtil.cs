/*
 * Gives out four shared WaitForSeconds instances for 0, 1, 2 and 5 seconds. Each is created once
 * in a static field, so coroutines can yield them repeatedly without a new allocation per wait. It
 * also offers a Task-based delay that does not need a coroutine.
 */
using System.Threading.Tasks;
using System;
using UnityEngine;
/// <summary>
/// 延时等待函数封装
/// </summary>
public class WaitForSecondsUtil
{
    private static WaitForSeconds waitForSecondsZero = new WaitForSeconds(0);
    private static WaitForSeconds waitForSecondsOne = new WaitForSeconds(1);
    private static WaitForSeconds waitForSecondsTwo = new WaitForSeconds(2);
    private static WaitForSeconds waitForSecondsFive = new WaitForSeconds(5);

    /// <summary>
    /// 0秒后执行协程等待
    /// </summary>
    /// <returns></returns>
    public static WaitForSeconds WaitForSecondsZero()
    {
        return waitForSecondsZero;
    }

    /// <summary>
    /// 1秒后执行协程等待
    /// </summary>
    /// <returns></returns>
    public static WaitForSeconds WaitForSecondsOne()
    {
        return waitForSecondsOne;
    }

    /// <summary>
    /// 2秒后执行协程等待
    /// </summary>
    /// <returns></returns>
    public static WaitForSeconds WaitForSecondsTwo()
    {
        return waitForSecondsTwo;
    }

    /// <summary>
    /// 5秒后执行协程等待
    /// </summary>
    /// <returns></returns>
    public static WaitForSeconds WaitForSecondsFive()
    {
        return waitForSecondsFive;
    }


    /// <summary>
    /// 异步任务 延迟执行
    /// </summary>
    public static async Task WaitForTaskDailyTime(float delayTime)
    {
        if (delayTime < 0) return;
        // The span is the difference of two DateTime.Now reads, so 1.5 gives about 1.5 seconds
        // less the tiny gap between the reads. Task.Delay counts real time and ignores
        // Time.timeScale, unlike WaitForSeconds; a delayTime of zero gives an immediate delay.
        await Task.Delay(DateTime.Now.AddSeconds(delayTime) - DateTime.Now);
    }
}
