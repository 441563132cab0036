/*
 * Passes when a dice roll is running and any of its active dice shows a 2 or a 5 on its upward
 * face. It fails when no roll is running or no die matches.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Bespoke")]
[Name("Gambler's Hood")]
public class ConditionTaskGamblersHood : ConditionTask
{
    protected override bool OnCheck()
    {
        DiceRollTask task = DiceRollTask.RunningTask;
        if( task == null )
        {
            return false;
        }

        foreach( Die die in task.Roller.ActiveDice )
        {
            int value = die.GetSideValue( Vector3.up );
            if( value == 2 || value == 5 )
            {
                return true;
            }
        }

        return false;
    }
}
