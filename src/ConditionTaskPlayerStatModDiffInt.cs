/*
 * Compares an int stat modification's Diff with a blackboard int, inclusive in both directions.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("PlayerStatModification")]
[Name("Diff (Int)")]
public class ConditionTaskPlayerStatModDiffInt : ConditionTask<StatModification<int>>
{
    #region Enums

    public enum CheckType
    {
        GreaterEqual = 0,
        LessEqual = 1,
    }

    #endregion Enums

    #region Fields

    [SerializeField]
    [HideInInspector]
    public CheckType m_checkType;

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_value = new BBParameter<int>();

    #endregion Fields

    #region Methods

    protected override bool OnCheck()
    {
        int diff = agentObject.Diff;
        int value = m_value.value;

        switch (m_checkType)
        {
            case CheckType.GreaterEqual:
                // A Diff of 3 against 3 passes both checks; a Diff of 2 against 3 passes only
                // LessEqual.
                return diff >= value;

            case CheckType.LessEqual:
                return diff <= value;

            default:
                // Reached only for enum values outside the two named ones, such as a cast integer.
                throw new NotSupportedException();
        }
    }

    #endregion Methods
}
