/*
 * Writes an equipment card's defence value, rounded to a whole number, to an int parameter, a
 * float parameter, or both. With m_original set, the base value comes from the DefenceEquipmentRef
 * instead of the card's current value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>Store the Defence Value of the Card.</summary>
[Category("✫ Blackboard/Card")]
public class PutDefenceValueInBB : ActionTaskCard
{
    [SerializeField, HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>();

    [SerializeField, HideInInspector]
    public BBParameter<float> m_floatValue = new BBParameter<float>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_original = new BBParameter<bool>();

    /// <summary>
    /// The node label lists only the outputs that are bound to a value.
    /// </summary>
    protected override string info { get { return string.Format("Store Defence Value of {0}", agentInfo) + (!m_value.isNone && !m_value.isNull ? "\n Int " + m_value : "") + (!m_floatValue.isNone && !m_floatValue.isNull ? "\n Float " + m_floatValue : ""); } }

    protected override void OnExecute()
    {
        // Stays 0 for non-equipment cards, or in original mode for equipment without a
        // DefenceEquipmentRef.
        int defenceValue = 0;

        var equipmentCard = Card as EquipmentCard;
        if (equipmentCard != null)
        {
            if (m_original.value)
            {
                var defenceRef = equipmentCard.Equipment as DefenceEquipmentRef;
                defenceValue = defenceRef != null ? Mathf.RoundToInt(defenceRef.DefenceValue) : 0;
            }
            else
            {
                defenceValue = Mathf.RoundToInt(equipmentCard.DefenceValue);
            }
        }

        if (!m_value.isNone && !m_value.isNull)
        {
            m_value.value = defenceValue;
        }

        if (!m_floatValue.isNone && !m_floatValue.isNull)
        {
            // The float output gets the rounded integer, so a defence of 3.6 is stored as 4 in
            // both outputs.
            m_floatValue.value = defenceValue;
        }

        EndAction();
    }
}
