/// <summary>
/// Fires whenever toPatrol is set; PatrollingState's ExitState clears it again.
/// </summary>
public class StandToPatrolTrigger : FSMTrigger
{
    //站立状态过度到巡逻状态
    public override bool HandleTrigger(FSMBase fsm)
    {
        return fsm.toPatrol;
    }

    public override void Init()
    {
        TriggerID = FSMTriggerID.StandToPatrol;
    }


}
