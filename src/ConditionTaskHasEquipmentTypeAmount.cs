/*
 * Counts how much equipment the player holds whose type falls within a flag mask, and passes when
 * that count reaches a threshold. The count adds the filled equipped slots, every ring and the
 * matching cards in the reserve. Armour can be narrowed to one category, and this applies to both
 * the equipped armour and reserve armour cards. The info text lists each selected type by walking
 * the enum values and testing them against the mask.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Name("Has Amount of Equipment of Type")]
public class ConditionTaskHasEquipmentTypeAmount : ConditionTask
{
    /// <summary>
    /// Threshold compared with &gt;= at the end, so a value of 0 passes even when nothing is held.
    /// </summary>
    [SerializeField, HideInInspector]
    public int m_amount = 0;

    /// <summary>
    /// Used as a bit mask: several types can be selected at once, and each check below tests its
    /// own bit with &amp;.
    /// </summary>
    [SerializeField, HideInInspector]
    public Equipment.EquipmentType m_equipmentType;

    [SerializeField, HideInInspector]
    public bool m_checkArmourCategory = false;

    [SerializeField, HideInInspector]
    public ArmourCategory m_armourCategory;

    //-----------------------------------------------------------------------

    protected override string info
    {
        get
        {
            // With Weapon and Ring selected and an amount of 2, this builds text such as " has 2
            // or more of equipment type: Weapon, Ring" once the trailing separator is trimmed.
            string text = " has " + m_amount + " or more of equipment type: ";
            foreach (Equipment.EquipmentType eqType in Enum.GetValues(typeof(Equipment.EquipmentType)))
            {
                // An enum value of 0 never appears here, since & with any mask gives 0.
                if ((eqType & m_equipmentType) != 0)
                {
                    string eqString = eqType.ToString();

                    if (eqType == Equipment.EquipmentType.Armour && m_checkArmourCategory)
                        eqString += " (" + m_armourCategory + ")";

                    text += eqString + ", ";
                }
            }
            return text.TrimEnd(new char[] { ',', ' ' });
        }
    }
    
    //-----------------------------------------------------------------------

    protected override bool OnCheck()
    {
        int amount = 0;

        Inventory.Data data = Player.Instance.InventoryData;

        // Each equipped slot adds at most one, and only when its bit is selected and the slot is
        // filled.
        if ((m_equipmentType & Equipment.EquipmentType.Weapon) != 0 && data.Weapon != null)
            amount++;

        if ((m_equipmentType & Equipment.EquipmentType.Shield) != 0 && data.Shield != null)
            amount++;

        if ((m_equipmentType & Equipment.EquipmentType.Armour) != 0 && data.Armour != null)
            if (!m_checkArmourCategory || data.Armour.Prefab.Category == m_armourCategory)
                amount++;

        if ((m_equipmentType & Equipment.EquipmentType.Helm) != 0 && data.Helm != null)
            amount++;

        // Selecting Gloves in the mask makes the whole check throw NotSupportedException instead
        // of returning a result.
        if ((m_equipmentType & Equipment.EquipmentType.Gloves) != 0)
            throw new NotSupportedException();

        if ((m_equipmentType & Equipment.EquipmentType.Artifact) != 0 && data.Artifact != null)
            amount++;

        // Rings add their full count rather than one.
        if ((m_equipmentType & Equipment.EquipmentType.Ring) != 0 && data.Rings != null)
            amount += data.Rings.Count;

        List<EquipmentCard> reserve = Player.Instance.InventoryData.Reserve;
        // Reserve armour under the category filter counts only when its Equipment is set and its
        // category, read through ArmourRef, matches; with the filter off, every reserve card whose
        // category bit is selected counts.
        for (int i = 0; i < reserve.Count; ++i)
        {
            if ((m_equipmentType & reserve[i].EquipmentCategory) != 0)
            {
                if (reserve[i].EquipmentCategory == Equipment.EquipmentType.Armour)
                {
                    if (!m_checkArmourCategory || (reserve[i].Equipment != null && (reserve[i].Equipment as ArmourRef).Category == m_armourCategory))
                        amount++;
                }
                else
                {
                    amount++;
                }
            }
        }

        // Example: with Weapon and Ring selected, an equipped weapon, two rings and one reserve
        // weapon card give 4, so an amount of 3 passes.
        return amount >= m_amount;
    }
}
