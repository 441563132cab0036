/*
 * Passes when the agent is a FloatAgent and the player's current health plus the agent's value
 * stays below 1.0, for example 0.4 plus 0.5.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

// Local imports.

[Category("Bespoke")]
[Name("Indomitable Will")]
public class ConditionTaskIndomitableWill : ConditionTask
{
    protected override bool OnCheck()
    {
        FloatAgent floatAgent = agent.Component as FloatAgent;
        if( floatAgent == null )
        {
            return false;
        }

        float health = Player.Instance.Health.Get();
        if( health + floatAgent.Get() >= 1.0f )
        {
            return false;
        }

        return true;
    }
}
