/*
 * True when the referenced boss-fight action's State equals m_state. It is false when the action
 * is unassigned.
 */
using Fentera;
using UnityEngine;

public class ConditionActionDealerBossFight : Condition
{
    [SerializeField] private ActionDealerKallasBossFight m_action;
    [SerializeField] private BossBattleManager.State m_state;

    public override bool Check()
    {
        if (ReferenceEquals(m_action, null))
        {
            return false;
        }

        return m_action.State == m_state;
    }
}
