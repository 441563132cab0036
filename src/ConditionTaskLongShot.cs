/*
 * Passes only while a dice roll task is running and its result equals the target exactly, so one
 * above or one below fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


[Category("Bespoke")]
[Name("Long Shot")]
public class ConditionTaskLongShot : ConditionTask
{
    protected override bool OnCheck()
    {
        if( DiceRollTask.RunningTask == null )
        {
            return false;
        }

        if( DiceRollTask.RunningTask.Result != DiceRollTask.RunningTask.Target )
        {
            return false;
        }

        return true;
    }
}
