/*
 * Standing state that waits until fsm.standTime passes, then picks a next step by setting flags
 * that the Stand triggers read. Entry and exit toggle the animator's isStand flag.
 */
using System;

public class StandState : FSMState
{
    private int randSeed;
    private int randEatCount;
    private int standTime;
    public override void Init()
    {
        StateID = FSMStateID.Standing;
    }

    public override void ActionState(FSMBase fsm)
    {
        base.ActionState(fsm);
        if (System.DateTime.Now >= fsm.standTime)
        {
            SetNextState(fsm);
        }


    }

    public override void EnterState(FSMBase fsm)
    {
        base.EnterState(fsm);
        if (fsm.anim)
        {
            fsm.anim.SetBool("isStand",true);
        }
    }

    public override void ExitState(FSMBase fsm)
    {
        base.ExitState(fsm);
        if (fsm.anim)
        {
            fsm.anim.SetBool("isStand", false);
        }
    }
    private void SetNextState(FSMBase fsm)
    {
        if (randEatCount < 0)
        {
            randSeed = 0;
        }
        switch (randSeed)
        {
            // The first pass, with randSeed at 0, sets toEat and drops randSeed to -1; later
            // passes reach default and only mark standOver.
            case 0:
                fsm.toEat = true;
                randSeed--;
            break;
            case 1:
                fsm.toPatrol = true;

                break;
            case 2:
                break;
            default:
                break;
        }
        // standOver is set on every path, so StandToEatTrigger can fire unless toPatrol was set.
        fsm.standOver = true;
    }
}
