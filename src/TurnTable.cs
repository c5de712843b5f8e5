/*
 * Wraps a TurnTableObj built on a given Transform and exposes its state, rotation reset and timing
 * parameters as getter and setter pairs. StartMove starts one spin, and when the spin finishes
 * CompleteFun receives rewardVideoCheckBackData; callers set both through the internal setters.
 */
using UnityEngine;

public class TurnTable
{
    public TurnTableObj turnTable { get; private set; }

    /// <summary>
    /// Read only when the spin finishes, so it can be set after StartMove as long as the wheel is
    /// still turning.
    /// </summary>
    public RewardVideoCheckBack rewardVideoCheckBackData { get; internal set; }

    public System.Action<RewardVideoCheckBack> CompleteFun { get; internal set; }

    public TurnTable(Transform transform)
    { 
        turnTable = new TurnTableObj(transform);
    }
    public void SetTurnTableObjCurrentState(TurnTableObj.State state)
    {
        turnTable.CurState = state;
    }
    public void ResetTurnTableObjRotate()
    { 
       turnTable.ResetRotate();
    }

    /// <summary>
    /// index picks one of rewardCount slots, and randomAngle is the jitter in degrees around that
    /// slot. The finish callback is registered before the spin starts; a call while a spin is
    /// running is ignored.
    /// </summary>
    public void StartMove(int index, int rewardCount, int randomAngle)
    {
        if (turnTable.CurState != TurnTableObj.State.None) return;
        turnTable.SetOnFinishCallback(CallBackFun);
        turnTable.OnStart(index,rewardCount, randomAngle);
    }

    void CallBackFun() 
    {
        CompleteFun?.Invoke(rewardVideoCheckBackData);
    }

    public float GetAcceleateTime()
    {
       return turnTable.AcceleateTime;
    }

    public void SetAcceleateTime(float acceleateTime)
    {
        turnTable.AcceleateTime = acceleateTime;
    }

    public float GetMinTime()
    {
        return turnTable.MinTime;
    }

    public void SetMinTime(float minTime)
    {
        turnTable.MinTime = minTime;
    }

    /// <summary>
    /// Restores acceleration time, minimum time and K to their defaults; DailyStop keeps its value.
    /// </summary>
    internal void ClearData()
    {
        turnTable.ClearData();
    }

    public float GetRotate_Coefficient()
    {
        return turnTable.K;
    }

    public void SetRotate_Coefficient(float coefficient)
    {
        turnTable.K =coefficient;
    }

    /// <summary>
    /// DailyStop is the delay in seconds before the stop angle is chosen.
    /// </summary>
    public float GetRotate_DailyTime()
    {
        return turnTable.DailyStop;
    }

    public void SetRotate_DailyTime(float time)
    {
        turnTable.DailyStop = time;
    }
}
