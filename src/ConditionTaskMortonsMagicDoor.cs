/*
 * Passes when the map layout has an exit slot and the last selected slot is not that exit. A map
 * with no exit always fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Bespoke")]
[Name("Morton's Magic Door")]
public class ConditionTaskMortonsMagicDoor : ConditionTask
{
    protected override bool OnCheck()
    {
        if( Map.Instance.MapLayout.ExitSlot == null )
        {
            return false;
        }

        if( Map.Instance.LastSelectedSlot == Map.Instance.MapLayout.ExitSlot )
        {
            return false;
        }

        return true;
    }
}
