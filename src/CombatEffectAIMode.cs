/*
 * Sets the target's AIController mode to the configured value. Revert does not restore the earlier
 * mode; it sets the opposite of the configured one, so Combat becomes IgnoreCombat and any other
 * setting becomes Combat. Targets without a Targetable or an AIController are left alone.
 */
using UnityEngine;

public class CombatEffectAIMode : CombatEffect
{
    #region Editor
    [SerializeField] private AIMode m_mode = AIMode.Combat;
    #endregion

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            AIController controller = a_context.Target.Targetable.GetComponent<AIController>();
            if (controller != null)
            {
                controller.Mode = m_mode;
            }
        }
    }
    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            AIController controller = a_context.Target.Targetable.GetComponent<AIController>();
            if (controller != null)
            {
                controller.Mode = m_mode == AIMode.Combat ? AIMode.IgnoreCombat : AIMode.Combat;
            }
        }
    }

    public override string ToString()
    {
        return "Changes the target's ai mode";
    }
}
