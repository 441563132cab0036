/*
 * Changes the target Destroyable's max health once on Apply by m_amount, sent as a Heal that
 * carries this effect's container; targets without a Destroyable are skipped.
 */
using UnityEngine;


public class CombatEffectMaxHealth : CombatEffect
{
    [SerializeField] private float m_amount;


    protected override void Apply(ApplyContext a_context)
    {
        var target = a_context.Target.Targetable;
        if (target != null)
        {
            var destroyable = target.GetComponent<Destroyable>();
            if (destroyable != null)
            {
                float amount = m_amount;
                // A zero amount sends no change at all; a negative m_amount is passed on as it is.
                if (amount != 0.0f) {
                    var heal = new Destroyable.Heal {
                        Container = Container,
                        Amount = amount,
                    };
                    destroyable.ApplyMaxHealthChange(heal);
                }
            }
        }
    }

    public override string ToString()
    {
        return "Adds Max Health " + m_amount +" on target" ;
    }
}
