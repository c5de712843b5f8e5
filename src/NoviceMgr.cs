/*
 * Stores guide steps keyed by insertion order from 0 upward, and StepKey holds the next free key.
 */
using ZALTANO;
using System.Collections.Generic;

public class NoviceMgr : NormalSingleton<NoviceMgr>
{
    private int StepKey = 0;

    public Dictionary<int, Step> NovStep = new Dictionary<int, Step>();
    public void AddStep(Step step)
    {
        NovStep.Add(StepKey, step);
        StepKey++;
    }
    public void StartStep()
    {
        for (int i = 0; i < StepKey; i++)
        {
            
        }
    }
}
