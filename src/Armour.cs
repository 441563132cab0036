/*
 * Armour equipment component that supplies the model prefab asset names for each gender, maps
 * armour categories to string keys, and configures bash effects from its card. On Start it takes
 * the model prefab from the player's customisation before the base start runs. When a card is set,
 * it caps the tiered bash effects by the card's bash counter and instantiates the modifier prefabs
 * under its own transform. Model loading resolves the asset name for the gender and then loads it
 * through the asset bundle manager, either at once or asynchronously.
 */
using System;
using UnityEngine;

/// <summary>
/// The armour the player can equip.
/// </summary>
public class Armour : DefenceEquipment
{
    #region Exposed Fields

    [SerializeField, AssetBundleLink(typeof(Model), null, true)]
    private string m_femaleModelPrefab;
    [SerializeField, AssetBundleLink(typeof(Model), null, true)]
    private string m_maleModelPrefab;

    [SerializeField]
    private string m_effectSuffix;

    [SerializeField]
    private TieredCombatEffectsModifier[] m_tieredCombatEffectsModifierPrefabs;

    #endregion // Exposed Fields

    #region Data Fields

    private TieredCombatEffects m_tieredBashEffects;

    #endregion // Data Fields

    #region Properties

    public new ArmourRef Ref
    {
        get { return base.Ref as ArmourRef; }
    }

    public string EffectSuffix
    {
        get { return m_effectSuffix; }
    }

    public TieredCombatEffects TieredBashEffects
    {
        get { return m_tieredBashEffects; }
    }

    #endregion // Properties

    #region Event Handlers

    protected override void Start()
    {
        // Assigned before base.Start runs, so any use of ModelPrefab inside the base start sees
        // the customisation's armour model.
        ModelPrefab = Player.Instance.Customisation.ArmourModelPrefab;

        base.Start();
    }

    #endregion // Event Handlers

    protected override void OnCardSet()
    {

        // When the card is cleared nothing is reconfigured, and m_tieredBashEffects keeps whatever
        // it held before.
        if(Card != null)
        {
            m_tieredBashEffects = GetComponent<TieredCombatEffects>();

            if(m_tieredBashEffects != null)
            {
                // Every card set overwrites this ceiling, so it always follows the latest card's
                // BashCounter.
                m_tieredBashEffects.MaxDeterminant = Card.BashCounter;
            }

            if(m_tieredCombatEffectsModifierPrefabs != null)
            {
                foreach (TieredCombatEffectsModifier prefab in m_tieredCombatEffectsModifierPrefabs)
                {
                    // Each call with a non-null card instantiates a fresh set of modifiers under
                    // this transform; earlier instances are not removed here.
                    ObjectUtils.Instantiate<TieredCombatEffectsModifier>(prefab, transform, true);
                }
            }
        }
    }

    /// <summary>
    /// Get the string for a provided armour category
    /// </summary>
    /// <returns>The category string.</returns>
    /// <param name="a_category">Category.</param>
    public static string GetCategoryString(ArmourCategory a_category)
    {
        switch (a_category)
        {
            case ArmourCategory.Light:
                {
                    return "ARMOUR_CATEGORY_LIGHT";
                }
            case ArmourCategory.Medium:
                {
                    return "ARMOUR_CATEGORY_MEDIUM";
                }
            case ArmourCategory.Heavy:
                {
                    return "ARMOUR_CATEGORY_HEAVY";
                }
            default:
                {
                    // Any category outside the three gives an empty string rather than throwing,
                    // unlike GetModelPrefabAsset.
                    return String.Empty;
                }
        }
    }

    /// <summary>
    /// Loads the model prefab associated with the armour type and player gender.
    /// </summary>
    /// <returns>The model prefab.</returns>
    public Model LoadModelPrefab(PlayerGender a_gender)
    {
        string assetName = GetModelPrefabAsset(a_gender);
        // An unset name for the gender returns null without a load attempt; an unknown gender has
        // already thrown inside GetModelPrefabAsset.
        if(String.IsNullOrEmpty(assetName))
        {
            return null;
        }

        return AssetBundleManager.Instance.LoadAsset<Model>(assetName);
    }

    public AssetBundleLoadAssetOperation LoadModelPrefabAsync(PlayerGender a_gender)
    {
        string assetName = GetModelPrefabAsset(a_gender);
        // Unlike the synchronous path, the asset is requested as a GameObject rather than a Model,
        // and the caller reads it from the returned operation.
        return AssetBundleManager.Instance.LoadAssetAsync<GameObject>(assetName);
    }

    private string GetModelPrefabAsset(PlayerGender a_gender)
    {
        switch (a_gender)
        {
            case PlayerGender.Female:
                {
                    return m_femaleModelPrefab;
                }
            case PlayerGender.Male:
                {
                    return m_maleModelPrefab;
                }
            default:
                {
                    // Any gender other than Female or Male throws, and both load methods pass the
                    // exception on to their caller.
                    throw new ArgumentOutOfRangeException();
                }
        }
    }

    #region Data

    [Serializable]
    public class Data
    {
        public EquipmentCard Card;
        public ArmourRef Prefab;

        public Armour Load()
        {
            // Because of the as cast, this returns null when the resolved prefab is not an Armour.
            return Prefab.ResolveEquipmentPrefab() as Armour;
        }

        public bool ComparePrefab(Data a_other)
        {
            // Only the Prefab references are compared, the Card fields play no part, and a null
            // other gives false.
            return a_other != null && Prefab == a_other.Prefab;
        }
    }

    #endregion // Data
}
