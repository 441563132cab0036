/*
 * Returns the hit-count action's BlockingStartedThisFrame for m_chance, or false when the action
 * is unassigned.
 */
using Fentera;
using UnityEngine;

public class ConditionActionSoldierBlockHit : Condition
{
    [SerializeField] private ActionHitByCount m_action;
    [SerializeField] private float m_chance = 1.0f;

    public override bool Check()
    {
		if (m_action == null)
		{
			return false;
		}

		return m_action.BlockingStartedThisFrame(m_chance);
    }
}
