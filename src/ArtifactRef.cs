using UnityEngine;

/// <summary>
/// A reference to a specific artifact.
/// </summary>
public class ArtifactRef : EquipmentRef
{
    #region Exposed Fields

    /// <summary>
    /// The stored name fills the {0} in "eq/artifact/{0}".
    /// </summary>
    [SerializeField, AssetBundleLink(typeof(Artifact), "eq/artifact/{0}")]
    private string m_artifact;

    /// <summary>
    /// Returned exactly as serialized; there is no clamping, so zero or negative values pass
    /// through.
    /// </summary>
    [SerializeField]
    private int m_quantity;

    /// <summary>
    /// When set, the quantity counts per combat instead of overall.
    /// </summary>
    [SerializeField]
    private bool m_quantityAppliesPerCombat;

    #endregion // Exposed Fields

    #region Properties

    public override Equipment.EquipmentType Type { get { return Equipment.EquipmentType.Artifact; } }

    public override string EquipmentPrefabPath { get { return m_artifact; } }

    /// <summary>
    /// The quantity the player has of this artefact
    /// </summary>
    public int Quantity
    {
        get
        {
            return m_quantity;
        }
    }

    /// <summary>
    /// True if this uses the quantity per combat.
    /// </summary>
    public bool QuantityAppliesPerCombat
    {
        get { return m_quantityAppliesPerCombat; }
    }

    #endregion // Properties
}
