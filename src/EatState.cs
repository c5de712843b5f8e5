/*
 * Eating state that sets a random 5 to 10 second deadline on entry and raises eatOver for
 * EatToStandTrigger once that deadline passes. On exit it clears toEat, eatOver and the isEat
 * animation flag.
 */
using System;
public class EatState : FSMState
{

    public override void Init()
    {
        StateID = FSMStateID.Eating;
    }

    public override void EnterState(FSMBase fsm)
    {
        base.EnterState(fsm);
        // RandomSeedEnhanced adds 1 to max before calling Next, so 10 is possible; a pick of 7
        // puts eatTime 7 seconds after now.
        int time = RandomSystemUtil.RandomSeedEnhanced(5,10);
        fsm.eatTime = System.DateTime.Now;
        fsm.eatTime=fsm.eatTime.AddSeconds(time);

        if (fsm.anim)
        {
            
            fsm.anim.SetBool("isEat",true);
        }
    }

    public override void ActionState(FSMBase fsm)
    {
        base.ActionState(fsm);
      

        if (System.DateTime.Now >= fsm.eatTime)
        {
            fsm.eatOver = true;
        }
    }

    public override void ExitState(FSMBase fsm)
    {
        base.ExitState(fsm);
        fsm.toEat = false;
        fsm.eatOver = false;
        if (fsm.anim)
        {
            fsm.anim.SetBool("isEat", false);
        }
    }

}
