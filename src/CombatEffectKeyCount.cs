/*
 * Adds m_key to the target Controller's key counts on Apply and removes it on Revert, so the two
 * calls must pair for the same key; targets with no Controller are skipped.
 */
using UnityEngine;


public class CombatEffectKeyCount : CombatEffect
{
    /// <summary>
    /// Key passed unchanged to both AddKeyCount and RemoveKeyCount.
    /// </summary>
    [SerializeField] private string m_key;

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                controller.AddKeyCount(m_key);
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                controller.RemoveKeyCount(m_key);
            }
        }
    }

    public override string ToString()
    {
        return "Adds and removes KeyCount on target";
    }
}
