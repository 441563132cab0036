//------------------------------------------------------------------------
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>
/// The attribute permits a null agent. In that case Card is null and the check returns false.
/// </summary>
[Category("Card")]
[Name("Handedness")]
[Task.AllowNullAgent]
public class ConditionTaskCardHandedness : ConditionTaskCard 
{
    [SerializeField, HideInInspector] public BBParameter<Handedness> m_handedness = new BBParameter<Handedness>();

    protected override string info
    {
        get
        {
            // Guards the label when no parameter object is assigned.
            if (m_handedness == null)
            {
                return "handedness is ???";
            }
            return "handedness is " + m_handedness.value;
        }
    }

    /// <summary>
    /// Only equipment cards whose Equipment is a WeaponRef are compared, and their Handedness must
    /// equal the parameter's value. Every other card fails.
    /// </summary>
    protected override bool OnCheck()
    {
        EquipmentCard equipCard = Card as EquipmentCard;
        if (equipCard == null)
        {
            return false;
        }

        WeaponRef weaponRef = equipCard.Equipment as WeaponRef;

        if (weaponRef == null)
        {
            return false;
        }

        return weaponRef.Handedness == (Handedness)m_handedness;
    }
}
//------------------------------------------------------------------------
