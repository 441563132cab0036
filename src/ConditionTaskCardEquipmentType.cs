//------------------------------------------------------------------------------
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Equipment Type")]
[Category("Card")]
public class ConditionTaskCardEquipmentType : ConditionTaskCard, IKeywordOwner
{
    /// <summary>
    /// Treated as a set of flags: both the condition and the keyword list test it bit by bit
    /// against each enum value.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<Equipment.EquipmentType> m_equipmentType;

    protected override string info
    {
        get
        {
            // The label starts with the parameter in angle brackets when it is set to none or has
            // a variable name. It then lists each enum value whose bits overlap the current value,
            // each followed by a comma.
            string eqTypeStr = string.Empty;

            if (m_equipmentType != null)
            {
                if (m_equipmentType.isNone || !string.IsNullOrEmpty(m_equipmentType.name))
                {
                    eqTypeStr += ("<" + m_equipmentType + ">");
                }

                Array equipmentValues = System.Enum.GetValues(m_equipmentType.value.GetType());
                foreach (object item in equipmentValues)
                {
                    if (((int)item & (int)m_equipmentType.value) != 0)
                    {
                        eqTypeStr += ((Equipment.EquipmentType)item + ",");
                    }
                }
            }

            // With no bits set and no prefix, the label reads "Nothing". Otherwise the trailing
            // comma is removed, so a value covering Weapon and Shield reads "equipment is
            // Weapon,Shield".
            if (string.IsNullOrEmpty(eqTypeStr))
            {
                eqTypeStr = "Nothing";
            }
            return "equipment is " + eqTypeStr.TrimEnd(',');
        }
    }
    
    /// <summary>
    /// Overrides the base value of 0.
    /// </summary>
    public override int Visibility
    {
        get
        {
            return 1;
        }
    }
    
    /// <summary>
    /// Passes when the equipment card's category shares at least one bit with the parameter, so a
    /// parameter covering several types accepts a card of any of them. Non-equipment cards fail.
    /// </summary>
    protected override bool OnCheck()
    {
        EquipmentCard card = Card as EquipmentCard;
        if (card == null)
        {
            return false;
        }

        return ((card.EquipmentCategory & m_equipmentType.value) != 0);
    }
    
    /// <summary>
    /// Yields one keyword per enum value whose bits overlap the parameter, in enum order. Helm maps
    /// to Keyword.Helmet, and values outside the six listed cases yield nothing. A null parameter
    /// gives an empty sequence.
    /// </summary>
    public IEnumerable<Keyword> Keywords
    {
        get
        {
            if (m_equipmentType != null)
            {
                Array equipmentValues = System.Enum.GetValues(typeof(Equipment.EquipmentType));
                foreach (object item in equipmentValues)
                {
                    Equipment.EquipmentType equipmentType = (Equipment.EquipmentType)item;
                    if ((equipmentType & m_equipmentType.value) != 0)
                    {
                        switch (equipmentType)
                        {
                            case Equipment.EquipmentType.Weapon:
                            {
                                yield return Keyword.Weapon;
                            }
                            break;
                            case Equipment.EquipmentType.Shield:
                            {
                                yield return Keyword.Shield;
                            }
                            break;
                            case Equipment.EquipmentType.Armour:
                            {
                                yield return Keyword.Armour;
                            }
                            break;
                            case Equipment.EquipmentType.Helm:
                            {
                                yield return Keyword.Helmet;
                            }
                            break;
                            case Equipment.EquipmentType.Artifact:
                            {
                                yield return Keyword.Artifact;
                            }
                            break;
                            case Equipment.EquipmentType.Ring:
                            {
                                yield return Keyword.Ring;
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
}
//------------------------------------------------------------------------------
