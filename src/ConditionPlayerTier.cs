/*
 * Passes when the context resolves to a PlayerController whose current combat tier exactly equals
 * m_tier.
 */
using UnityEngine;

public class ConditionPlayerTier : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;
    [SerializeField] private int m_tier;

    public override bool Check()
    {
        PlayerController player = BehaviourUtils.GetContextController(this, m_context) as PlayerController;

        if (ReferenceEquals(player, null))
        {
            return false;
        }

        return player.Combat.CurrentTier == m_tier;
    }
}
