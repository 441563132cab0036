/*
 * Passes when the context destroyable's most recently applied damage type equals the configured
 * type. It fails when no destroyable resolves.
 */
using UnityEngine;

public class ConditionLastDamageTypeApplied : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;
    [SerializeField] private Destroyable.DamageType m_damageType = Destroyable.DamageType.Default;

    public override bool Check()
    {
        Destroyable destroyable = BehaviourUtils.GetContextDestroyable(this, m_context);

        if (ReferenceEquals(destroyable, null))
        {
            return false;
        }

        return destroyable.LastDamageTypeApplied == m_damageType;
    }
}
