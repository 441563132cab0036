/*
 * Writes an equipment card's weapon damage, rounded to a whole number, to whichever of the int and
 * float parameters are bound. With m_original set, it uses the WeaponRef's base Damage instead of
 * the card's current WeaponDamage.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the Weapon Damage Value of the Card.</summary>
[Category("✫ Blackboard/Card")]
public class PutWeaponDamageInBB : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>();

    [SerializeField, HideInInspector]
    public BBParameter<float> m_floatValue = new BBParameter<float>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_original = new BBParameter<bool>();

    protected override string info { get { return string.Format("Store Damage Value of {0}", agentInfo) + (!m_value.isNone && !m_value.isNull ? "\n Int " + m_value : "") + (!m_floatValue.isNone && !m_floatValue.isNull ? "\n Float " + m_floatValue : ""); } }

    protected override void OnExecute()
    {
        // Stays 0 for non-equipment cards, or in original mode for equipment that is not a
        // WeaponRef.
        int damageValue = 0;

        var equipmentCard = Card as EquipmentCard;
        if (equipmentCard != null)
        {
            if (m_original.value)
            {
                var weaponRef = equipmentCard.Equipment as WeaponRef;
                damageValue = weaponRef != null ? Mathf.RoundToInt(weaponRef.Damage) : 0;
            }
            else
            {
                damageValue = Mathf.RoundToInt(equipmentCard.WeaponDamage);
            }
        }

        if (!m_value.isNone && !m_value.isNull)
        {
            m_value.value = damageValue;
        }

        if (!m_floatValue.isNone && !m_floatValue.isNull)
        {
            // The float output receives the rounded value, so a damage of 7.4 is stored as 7 in
            // both outputs.
            m_floatValue.value = damageValue;
        }

        EndAction();
    }
}
