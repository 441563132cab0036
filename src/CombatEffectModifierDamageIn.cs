/*
 * Changes incoming damage through the ModifyDamageIn event on the target's Controller. Each call
 * reaches the inherited Modify only if the damage type and blocked state pass this component's
 * filters. Targets without a Controller are never hooked.
 */
using UnityEngine;

public class CombatEffectModifierDamageIn : CombatEffectModifier
{
    [SerializeField] [EnumFlagAttribute]
    private Destroyable.DamageType m_damageTypes;

    /// <summary>
    /// If both blocked flags are set, every call returns early, because each blocked state is
    /// rejected by one of the two flags.
    /// </summary>
    [SerializeField]
    private bool m_onlyModifyBlockedDamage;

    [SerializeField]
    private bool m_onlyModifyUnblockedDamage;

    protected override string Name
    {
        get
        {
            return "Damage In";
        }
    }

    protected override void Subscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyDamageIn += ModifyDamage;
        }
    }

    protected override void Unsubscribe( Targetable a_target )
    {
        Controller l_controller = a_target.GetComponent<Controller>();
        if( l_controller != null )
        {
            l_controller.ModifyDamageIn -= ModifyDamage;
        }
    }

    private void ModifyDamage( ICombatEffectContainer a_container, Targetable a_target, ref float a_damage, Destroyable.DamageType a_damageType, bool a_blocked )
    {
        // A zero mask accepts every damage type. Otherwise, sharing a single bit with the incoming
        // type is enough to pass.
        if( m_damageTypes != 0 && ( m_damageTypes & a_damageType ) == 0 )
        {
            return;
        }
        if( m_onlyModifyBlockedDamage == true && a_blocked == false )
        {
            return;
        }
        if( m_onlyModifyUnblockedDamage == true && a_blocked == true )
        {
            return;
        }
        Modify( a_container, a_target, ref a_damage );
    }
}
