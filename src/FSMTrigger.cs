/// <summary>
/// Base transition check; its constructor calls the subclass Init, which sets TriggerID.
/// </summary>
public abstract class FSMTrigger
{
    public FSMTriggerID TriggerID { get; set; }
    public FSMTrigger()
    {
        Init();
    }
    public abstract void Init();
    public abstract bool HandleTrigger(FSMBase fsm);
}
