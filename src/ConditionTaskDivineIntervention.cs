/*
 * Passes only while a dice roll task is running, none of its rolls have been counted yet, and its
 * result still falls short of the target, for example 3 against 5.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category( "Bespoke" )]
[Name( "Divine Intervention" )]
public class ConditionTaskDivineIntervention : ConditionTask
{
    protected override bool OnCheck()
    {
        if( DiceRollTask.RunningTask == null )
        {
            return false;
        }

        if( DiceRollTask.RunningTask.RollCount > 0 )
        {
            return false;
        }

        if( DiceRollTask.RunningTask.Result >= DiceRollTask.RunningTask.Target )
        {
            return false;
        }

        return true;
    }
}
