/*
 * Writes a weapon card's ability attack counter to the blackboard. m_original chooses between the
 * card's current counter and the target stored on the equipment's AbilityRef component.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the ability attack counter of the card. Target must be a EquipmentCard, a weapon card and must have a AbilityRef.</summary>
[Category("✫ Blackboard/Card")]
public class PutAbilityAttackCounterInBB : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_original = new BBParameter<bool>();

    protected override void OnExecute()
    {
        // Stays 0 when the card is not equipment, is not a weapon, or, in original mode, has no
        // AbilityRef.
        int abilityAttackCounter = 0;

        EquipmentCard equipmentCard = Card as EquipmentCard;

        if( equipmentCard != null && equipmentCard.EquipmentCategory == Equipment.EquipmentType.Weapon )
        {
            // True reads the AbilityRef's AttackCounterTarget, and false reads the card's current
            // AbilityAttackCounter.
            if( m_original.value )
            {
                var refInfo = equipmentCard.Equipment.GetComponent<AbilityRef>();
                abilityAttackCounter = refInfo != null ? refInfo.AttackCounterTarget : 0;
            }
            else
            {
                abilityAttackCounter = equipmentCard.AbilityAttackCounter;
            }
        }

        if( m_value != null )
        {
            m_value.value = abilityAttackCounter;
        }

        EndAction();
    }
}
