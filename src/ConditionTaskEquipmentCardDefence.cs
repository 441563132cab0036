/*
 * A card condition comparing an equipment card's DefenceValue with a configured float, using one
 * of five operators chosen by m_checkType. OnCheck and info follow the enum through parallel
 * switches, and each throws NotSupportedException for a value it does not list. Agents that are
 * not equipment cards fail the check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;

/// <summary>
/// checks an agent card for defence value
/// </summary>
[Name("Equipment Defence")]
[Category("Card")]
public class ConditionTaskEquipmentCardDefence : ConditionTaskCard
{
    /// <summary>
    /// defence value check types
    /// </summary>
    public enum DefenceCheckType
    {
        /// <summary>
        /// equal
        /// </summary>
        Equal,

        /// <summary>
        /// less than
        /// </summary>
        LessThan,

        /// <summary>
        /// less than or equal
        /// </summary>
        LessThanEqual,

        /// <summary>
        /// greater than
        /// </summary>
        GreaterThan,

        /// <summary>
        /// greater than or equal
        /// </summary>
        GreaterThanEqual
    }

    /// <summary>
    /// Operator applied as defence OP m_value, with the card's defence on the left.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public DefenceCheckType m_checkType;
    /// <summary>
    /// Float threshold, read as m_value.value in both OnCheck and info, so the parameter must be
    /// assigned before either runs.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public BBParameter<float> m_value;

    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        EquipmentCard equipment = Card as EquipmentCard;
        if (equipment == null)
            return false;

        float value = equipment.DefenceValue;
        switch (m_checkType)
        {
            case DefenceCheckType.Equal:
                // Exact float comparison: a defence of 2.5 matches 2.5, but any other value,
                // however close, does not; the ordered operators have no such sensitivity at the
                // boundary.
                return value == m_value.value;
            case DefenceCheckType.LessThan:
                return value < m_value.value;
            case DefenceCheckType.LessThanEqual:
                return value <= m_value.value;
            case DefenceCheckType.GreaterThan:
                return value > m_value.value;
            case DefenceCheckType.GreaterThanEqual:
                return value >= m_value.value;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// info
    /// </summary>
    protected override string info 
    { 
        get 
        {
            // Builds the label from the same operator and threshold that OnCheck compares.
            switch (m_checkType)
            {
                case DefenceCheckType.Equal:
                    return "Equipment's defence value is equal to " + m_value.value;
                case DefenceCheckType.LessThan:
                    return "Equipment's defence value is less than " + m_value.value;
                case DefenceCheckType.LessThanEqual:
                    return "Equipment's defence value is less than or equal to " + m_value.value;
                case DefenceCheckType.GreaterThan:
                    return "Equipment's defence value is greater than " + m_value.value;
                case DefenceCheckType.GreaterThanEqual:
                    return "Equipment's defence value is greater than or equal to " + m_value.value;
                default:
                    throw new NotSupportedException();
            }
        } 
    }

    #endregion
}
