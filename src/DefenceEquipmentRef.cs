using UnityEngine;

/// <summary>
/// Defence equipment that the player can use in combat.
/// </summary>
public abstract class DefenceEquipmentRef : EquipmentRef
{
    #region Exposed Fields

    [SerializeField]
    private float m_defenceValue;

    #endregion // Exposed Fields

    #region Properties

    public override float ReplacementPriority
    {
        // Priority is simply the defence value, so comparing two defence items by priority
        // compares their defence.
        get { return DefenceValue; }
    }

    /// <summary>
    /// Gets the defence value.
    /// </summary>
    /// <value>The defence value.</value>
    public float DefenceValue
    {
        get { return m_defenceValue; }
    }

    /// <summary>
    /// provides access to the stat linked
    /// </summary>
    /// <value>The stat.</value>
    public abstract PlayerDefenceStat Stat
    {
        // Each subclass names the single player stat its defence counts towards.
        get;
    }

    #endregion // Properties
}
