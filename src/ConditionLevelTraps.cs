/*
 * Passes straight through the static Trap.LevelHasTraps flag.
 */
using UnityEngine;

public class ConditionLevelTraps : Condition
{
    public override bool Check()
    {
        return Trap.LevelHasTraps;
    }
}
