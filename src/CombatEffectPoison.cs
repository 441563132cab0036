/*
 * Poisons a player target once on Apply, provided this effect's container source has a Controller.
 * Damage is m_amount times that controller's poison damage, divided by
 * PlayerController.Instance.PoisonResistance. For example, m_amount 2, poison damage 5 and
 * resistance 2 give 5.
 */
using System.Diagnostics;
using UnityEngine;


public class CombatEffectPoison : CombatEffect
{
    [SerializeField] private float m_amount = 1.0f;

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var testController = Container.Source.GetComponent<Controller>();
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();

            if (testController != null && player != null)
            {
                float damage = m_amount * testController.CalculatePoisonDamage();
                damage /= PlayerController.Instance.PoisonResistance;

                player.Poison(Container , damage);
            }
        }
    }

    /// <summary>
    /// Calls to this method are dropped unless the COMBAT_EFFECT_DEBUG_LOG symbol is defined.
    /// </summary>
    [Conditional("COMBAT_EFFECT_DEBUG_LOG")]
    private void CombatEffectDebugLog(string a_message)
    {
        UnityEngine.Debug.Log(a_message);
    }

    public override string ToString()
    {
        return "Applies Poison Damage to the Target";
    }
}
