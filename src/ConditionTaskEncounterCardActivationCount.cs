/*
 * A card condition comparing an encounter card's ActivationCount with a configured integer, using
 * one of five operators picked by m_checkType. OnCheck and info switch on the same enum, so a new
 * operator needs a case in both switches, otherwise each throws NotSupportedException for it.
 * Agents that are not encounter cards fail the check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;

/// <summary>
/// checks an encounter for how many times it has been activated
/// </summary>
[Name("Encounter Activation Count")]
[Category("Card")]
public class ConditionTaskEncounterCardActivationCount : ConditionTaskCard
{
    /// <summary>
    /// count checking types
    /// </summary>
    public enum CountCheckType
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
    /// Operator applied as count OP m_value, with the card's count on the left.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public CountCheckType m_checkType;
    /// <summary>
    /// Threshold read from a blackboard parameter at check time; both OnCheck and info read
    /// m_value.value directly, so the parameter must be assigned before either runs.
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public BBParameter<int> m_value;

    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        EncounterCard encounter = Card as EncounterCard;
        if (encounter == null)
            return false;

        // Example: with an activation count of 2 and a value of 3, LessThan and LessThanEqual give
        // true, while Equal, GreaterThan and GreaterThanEqual give false.
        int value = encounter.ActivationCount;
        switch (m_checkType)
        {
            case CountCheckType.Equal:
                return value == m_value.value;
            case CountCheckType.LessThan:
                return value < m_value.value;
            case CountCheckType.LessThanEqual:
                return value <= m_value.value;
            case CountCheckType.GreaterThan:
                return value > m_value.value;
            case CountCheckType.GreaterThanEqual:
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
            // Builds the label from the same operator and the current threshold, case for case
            // with OnCheck's switch.
            switch (m_checkType)
            {
                case CountCheckType.Equal:
                    return "Encounter's activation count is equal to " + m_value.value;
                case CountCheckType.LessThan:
                    return "Encounter's activation count is less than " + m_value.value;
                case CountCheckType.LessThanEqual:
                    return "Encounter's activation count is less than or equal to " + m_value.value;
                case CountCheckType.GreaterThan:
                    return "Encounter's activation count is greater than " + m_value.value;
                case CountCheckType.GreaterThanEqual:
                    return "Encounter's activation count is greater than or equal to " + m_value.value;
                default:
                    throw new NotSupportedException();
            }
        } 
    }

    #endregion
}
