/// <summary>
/// Fires once standing has ended, unless toPatrol is set; ID StandToEat.
/// </summary>
public class StandToEatTrigger : FSMTrigger
{
    //站立状态切换到吃饭状态
    public override bool HandleTrigger(FSMBase fsm)
    {
        return  fsm.standOver && !fsm.toPatrol;
    }

    public override void Init()
    {
        TriggerID = FSMTriggerID.StandToEat;
    }
    
}
