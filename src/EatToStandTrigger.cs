/// <summary>
/// Fires once EatState's ActionState has set eatOver; its ID is EatToStand.
/// </summary>
public class EatToStandTrigger : FSMTrigger
{
    //吃饭状态切换到站立状态
    public override bool HandleTrigger(FSMBase fsm)
    {
        return fsm.eatOver ;
    }
    
    public override void Init()
    {
        TriggerID = FSMTriggerID.EatToStand;
    }
}
