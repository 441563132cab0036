/*
 * Passes when the context resolves to a PlayerController whose combat Defend value is positive.
 * Other controller types fail.
 */
using UnityEngine;

public class ConditionPlayerDefend : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;
    
    public override bool Check()
    {
        PlayerController player = BehaviourUtils.GetContextController(this, m_context) as PlayerController;

        if (ReferenceEquals(player, null))
        {
            return false;
        }

        return player.Combat.Defend > 0;
    }
}
