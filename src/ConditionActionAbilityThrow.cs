/*
 * True only while the referenced ability action is running and reports a throw. An unassigned
 * action gives false.
 */
using UnityEngine;

public class ConditionActionAbilityThrow : Condition
{
    [SerializeField] private ActionAbility m_actionAbility;

    public override bool Check()
    {
        if (!ReferenceEquals(m_actionAbility, null))
        {
            if (!m_actionAbility.IsRunning)
                return false;

            return m_actionAbility.IsThrow;
        }

        return false;
    }
}
