/*
 * Patrolling state: on entry it turns the animator's isPatrol flag on. On exit it clears that flag
 * and resets toPatrol, so StandToPatrolTrigger stops firing.
 */
using UnityEngine;

public class PatrollingState : FSMState
{

    public override void Init()
    {
        StateID = FSMStateID.Patrolling;
    }


    public override void EnterState(FSMBase fsm)
    {
        base.EnterState(fsm);
        if (fsm.anim)
        {
            fsm.anim.SetBool("isPatrol", true);
        }
    }
    public override void ExitState(FSMBase fsm)
    {
        base.ExitState(fsm);
        fsm.toPatrol = false;
        if (fsm.anim)
        {
            fsm.anim.SetBool("isPatrol", false);
        }
    }


}
