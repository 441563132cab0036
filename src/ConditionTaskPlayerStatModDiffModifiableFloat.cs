/*
 * Makes the same inclusive comparison as the float Diff condition, but here the modification's
 * Diff is a ModifiableFloat, read through its Value.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("PlayerStatModification")]
[Name("Diff (Modifiable Float)")]
public class ConditionTaskPlayerStatModDiffModifiableFloat : ConditionTask<StatModification<ModifiableFloat>>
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
    public BBParameter<float> m_value = new BBParameter<float>();

    #endregion Fields

    #region Methods

    protected override bool OnCheck()
    {
        // Value is read at check time, so the comparison uses the modifiable's current value.
        float diff = agentObject.Diff.Value;
        float value = m_value.value;

        switch (m_checkType)
        {
            case CheckType.GreaterEqual:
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
