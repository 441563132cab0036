/*
 * Stores an equipment card's weapon speed as a rounded integer. It uses the WeaponRef's base Speed
 * when m_original is true and the card's current WeaponSpeed otherwise.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the Weapon Speed Value of the Card.</summary>
[Category("✫ Blackboard/Card")]
public class PutWeaponSpeedInBB : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_original = new BBParameter<bool>();

    protected override void OnExecute()
    {
        // Stays 0 for non-equipment cards, or for a missing WeaponRef in original mode; a speed of
        // 1.7 is stored as 2.
        int speedValue = 0;

        var equipmentCard = Card as EquipmentCard;
        if (equipmentCard != null)
        {
            if (m_original.value)
            {
                var weaponRef = equipmentCard.Equipment as WeaponRef;
                speedValue = weaponRef != null ? Mathf.RoundToInt(weaponRef.Speed) : 0;
            }
            else
            {
                speedValue = Mathf.RoundToInt(equipmentCard.WeaponSpeed);
            }
        }

        if (m_value != null)
        {
            m_value.value = speedValue;
        }

        EndAction();
    }
}
