/// <summary>
/// Sets the PatrolToStand trigger ID; HandleTrigger returns false for any machine.
/// </summary>
public class PatrolToStandTrigger  : FSMTrigger
{
    //巡逻状态切换到站立状态
    public override bool HandleTrigger(FSMBase fsm)
    {
        return false;
    }

    public override void Init()
    {
        TriggerID = FSMTriggerID.PatrolToStand;
    }
}
