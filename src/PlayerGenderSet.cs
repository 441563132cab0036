/*
 * Per-gender asset catalogue: it holds the model prefab and effect set directly and stores
 * asset-bundle ids for ethnicity sets, weapon animator controllers, the customisation controller,
 * colour sets and style sets. Each kind of asset has a synchronous loader that returns the asset
 * and an async loader that returns an AssetBundleLoadAssetOperation. Enums pick ethnicity and
 * handedness ids, with unknown values throwing; integer indices pick colour and style ids after
 * clamping into range.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerGenderSet : MonoBehaviour
{
    [SerializeField]
    private Model m_modelPrefab;
    [SerializeField]
    private EffectSet m_effectSet;
    /// <summary>
    /// These string fields are asset ids linked to PlayerEthnicitySet assets; the attribute's
    /// second argument names the bundle asset the link points at.
    /// </summary>
    [SerializeField]
    [AssetBundleLink(typeof(PlayerEthnicitySet), "player_ethnicity_caucasian")]
    private string m_caucasianEthnicitySet;
    [SerializeField]
    [AssetBundleLink(typeof(PlayerEthnicitySet), "player_ethnicity_hispanic")]
    private string m_hispanicEthnicitySet;
    [SerializeField]
    [AssetBundleLink(typeof(PlayerEthnicitySet), "player_ethnicity_asian")]
    private string m_asianEthnicitySet;
    [SerializeField]
    [AssetBundleLink(typeof(PlayerEthnicitySet), "player_ethnicity_african")]
    private string m_africanEthnicitySet;
    /// <summary>
    /// One animator controller id per weapon handedness, chosen by GetAnimatorControllerAsset.
    /// </summary>
    [SerializeField]
    [AssetBundleLink(typeof(RuntimeAnimatorController), "player_animations_1h")]
    private string m_oneHandedAnimatorController;
    [SerializeField]
    [AssetBundleLink(typeof(RuntimeAnimatorController), "player_animations_2h")]
    private string m_twoHandedAnimatorController;
    [SerializeField]
    [AssetBundleLink(typeof(RuntimeAnimatorController), "player_animations_dw")]
    private string m_dualWieldingAnimatorController;
    [SerializeField]
    [AssetBundleLink(typeof(RuntimeAnimatorController), "player_animations_cu")]
    private string m_customisationAnimatorController;
    /// <summary>
    /// Colour and style sets are lists picked by index, unlike the fixed ethnicity and animation
    /// slots.
    /// </summary>
    [SerializeField]
    [AssetBundleLink(typeof(PlayerColourSet))]
    private string[] m_colourSets;
    [SerializeField]
    [AssetBundleLink(typeof(PlayerStyleSet))]
    private string[] m_styleSets;

    public Model ModelPrefab
    {
        get { return m_modelPrefab; }
    }

    public EffectSet EffectSet
    {
        get { return m_effectSet; }
    }

    public string[] StyleSets
    {
        get { return m_styleSets; }
    }

    #region Ethnicities

    /// <summary>
    /// Resolves the enum to an asset id and loads the PlayerEthnicitySet synchronously through
    /// AssetBundleManager.
    /// </summary>
    public PlayerEthnicitySet LoadEthnicitySet(PlayerEthnicity a_ethnicity)
    {
        string bundle = GetEthnicitySetAsset(a_ethnicity);
        return LoadAsset<PlayerEthnicitySet>(bundle);
    }

    /// <summary>
    /// The async path requests the asset as a GameObject rather than as PlayerEthnicitySet, and
    /// returns the operation without waiting for it.
    /// </summary>
    public AssetBundleLoadAssetOperation LoadEthnicitySetAsync(PlayerEthnicity a_ethnicity)
    {
        string bundle = GetEthnicitySetAsset(a_ethnicity);
        return AssetBundleManager.Instance.LoadAssetAsync<GameObject>(bundle);
    }

    /// <summary>
    /// Every PlayerEthnicity value handled here has its own field; any other value throws.
    /// </summary>
    private string GetEthnicitySetAsset(PlayerEthnicity a_ethnicity)
    {
        switch (a_ethnicity)
        {
            case PlayerEthnicity.Caucasian:
                return m_caucasianEthnicitySet;
            case PlayerEthnicity.Hispanic:
                return m_hispanicEthnicitySet;
            case PlayerEthnicity.Asian:
                return m_asianEthnicitySet;
            case PlayerEthnicity.African:
                return m_africanEthnicitySet;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    #endregion
    #region Outfits

    public PlayerColourSet LoadColourSet(int a_colourIndex)
    {
        string bundle = GetColourSetAsset(a_colourIndex);
        return LoadAsset<PlayerColourSet>(bundle);
    }

    public AssetBundleLoadAssetOperation LoadColourSetAsync(int a_colourIndex)
    {
        string bundle = GetColourSetAsset(a_colourIndex);
        return AssetBundleManager.Instance.LoadAssetAsync<GameObject>(bundle);
    }

    private string GetColourSetAsset(int a_colourIndex)
    {
        // Out-of-range indices snap to the nearest end: with 5 colour sets, index 7 reads entry 4
        // and -1 reads entry 0. The array needs at least one entry, or the read throws.
        int idx = Mathf.Clamp(a_colourIndex, 0, m_colourSets.Length - 1);
        return m_colourSets[idx];
    }

    public PlayerStyleSet LoadStyleSet(int a_index)
    {
        // Uses the same clamping as colour sets, so an index past the end loads the last style
        // set.
        int idx = Mathf.Clamp(a_index, 0, m_styleSets.Length - 1);
        return LoadAsset<PlayerStyleSet>(m_styleSets[idx]);
    }

    public AssetBundleLoadAssetOperation LoadStyleSetAsync(int a_index)
    {
        int idx = Mathf.Clamp(a_index, 0, m_styleSets.Length - 1);
        return AssetBundleManager.Instance.LoadAssetAsync<GameObject>(m_styleSets[idx]);
    }

    #endregion
    #region Animations

    /// <summary>
    /// The customisation controller is a single asset that does not depend on handedness.
    /// </summary>
    public RuntimeAnimatorController LoadCustomisationAnimatorController()
    {
        return LoadAsset<RuntimeAnimatorController>(m_customisationAnimatorController);
    }

    public AssetBundleLoadAssetOperation LoadCustomisationAnimatorControllerAsync()
    {
        return AssetBundleManager.Instance.LoadAssetAsync<RuntimeAnimatorController>(m_customisationAnimatorController);
    }

    public RuntimeAnimatorController LoadAnimatorController(Handedness a_weaponHandedness)
    {
        string bundle = GetAnimatorControllerAsset(a_weaponHandedness);
        return LoadAsset<RuntimeAnimatorController>(bundle);
    }

    public AssetBundleLoadAssetOperation LoadAnimatorControllerAsync(Handedness a_weaponHandedness)
    {
        string bundle = GetAnimatorControllerAsset(a_weaponHandedness);
        return AssetBundleManager.Instance.LoadAssetAsync<RuntimeAnimatorController>(bundle);
    }

    /// <summary>
    /// Only one-handed, two-handed and dual-wielding have controllers; any other Handedness throws.
    /// </summary>
    private string GetAnimatorControllerAsset(Handedness a_weaponHandedness)
    {
        switch (a_weaponHandedness)
        {
            case Handedness.OneHanded:
                return m_oneHandedAnimatorController;
            case Handedness.TwoHanded:
                return m_twoHandedAnimatorController;
            case Handedness.DualWielding:
                return m_dualWieldingAnimatorController;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    #endregion

    private T LoadAsset<T>(string a_id) where T : Object
    {
        return AssetBundleManager.Instance.LoadAsset<T>(a_id);
    }
}
