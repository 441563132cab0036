/*
 * Armour reference that supplies the asset bundle name of the armour prefab, its category and the
 * counters needed for a charged bash, and reports itself as the armour equipment type.
 */
using UnityEngine;

/// <summary>
/// A reference to a specific type of armour.
/// </summary>
public class ArmourRef : DefenceEquipmentRef
{
    #region Exposed Fields

    [SerializeField, AssetBundleLink(typeof(Armour), "eq/armour/{0}")]
    private string m_armour;

    [SerializeField]
    private ArmourCategory m_category;

    /// <summary>
    /// Defaults to 1 when not set in the inspector.
    /// </summary>
    [SerializeField]
    private int m_countersForChargedBash = 1;

    #endregion // Exposed Fields

    #region Properties

    public override Equipment.EquipmentType Type { get { return Equipment.EquipmentType.Armour; } }

    public override string EquipmentPrefabPath { get { return m_armour; } }

    public override PlayerDefenceStat Stat
    {
        // Read from the player singleton on each access, so Player.Instance must exist when this
        // is used.
        get { return Player.Instance.DefenceArmour; }
    }

    /// <summary>
    /// The type of armour this as
    /// </summary>
    public ArmourCategory Category
    {
        get { return m_category; }
    }

    public int CountersForChargedBash
    {
        get { return m_countersForChargedBash; }
    }

    #endregion // Properties
}
