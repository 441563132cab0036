//------------------------------------------------------------------------------
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class ConditionTaskCardScore : ConditionTaskCard 
{
    /// <summary>
    /// Each value selects a comparison of the card's score against m_value, with the score on the
    /// left-hand side.
    /// </summary>
    public enum CheckType
    {
        Equal,
        LessThan,
        LessThanEqual,
        GreaterThan,
        GreaterThanEqual
    }
    [SerializeField, HideInInspector] public CheckType m_checkType;
    [SerializeField, HideInInspector] public BBParameter<int> m_value;
    /// <summary>
    /// When true, the card's OriginalScoreValue is tested instead of ScoreValue, and the label
    /// gains an "Original " prefix.
    /// </summary>
    [SerializeField, HideInInspector] public BBParameter<bool> m_getOriginalScoreValue = new BBParameter<bool>();
    
    protected override string info
    {
        get
        {
            // For example, GreaterThan with m_value 10 reads "Score value is greater than 10".
            switch (m_checkType)
            {
                case CheckType.Equal:
                    return (m_getOriginalScoreValue ? "Original " : string.Empty) + "Score value is equal to " + m_value.value;
                case CheckType.LessThan:
                    return (m_getOriginalScoreValue ? "Original " : string.Empty) + "Score value is less than " + m_value.value;
                case CheckType.LessThanEqual:
                    return (m_getOriginalScoreValue ? "Original " : string.Empty) + "Score value is less than or equal to " + m_value.value;
                case CheckType.GreaterThan:
                    return (m_getOriginalScoreValue ? "Original " : string.Empty) + "Score value is greater than " + m_value.value;
                case CheckType.GreaterThanEqual:
                    return (m_getOriginalScoreValue ? "Original " : string.Empty) + "Score value is greater than or equal to " + m_value.value;
            }

            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The comparison is score-first. LessThan with m_value 5 passes for a score of 4 and fails for
    /// a score of 5, while LessThanEqual passes for both.
    /// </summary>
    protected override bool OnCheck()
    {
        int checkValue = m_getOriginalScoreValue ? Card.OriginalScoreValue : Card.ScoreValue;
        switch (m_checkType)
        {
            case CheckType.Equal:
                return checkValue == m_value.value;
            case CheckType.LessThan:
                return checkValue < m_value.value;
            case CheckType.LessThanEqual:
                return checkValue <= m_value.value;
            case CheckType.GreaterThan:
                return checkValue > m_value.value;
            case CheckType.GreaterThanEqual:
                return checkValue >= m_value.value;
        }

        // Reached only for a CheckType outside the five declared values, such as one cast from an
        // unlisted integer. The label throws in the same way.
        throw new NotSupportedException();
    }
}
//------------------------------------------------------------------------------
