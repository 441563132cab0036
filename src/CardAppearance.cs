/*
 * Builds and caches per-card materials by cloning a base material and applying one of several
 * texture orientations, chosen from a seed. A seed becomes one combination index that encodes both
 * the base material and the orientation. SetupMaterial splits that index back apart, and
 * GetMaterial and GetDarkenMaterial each keep their own per-instance array of built materials
 * under the same indexing. AddWear instead clones a caller's material and adds a wear texture to
 * it, caching results in static dictionaries that all instances share until StaticReset clears
 * them. Brimstone cards draw from a smaller orientation table than other rarities.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CardAppearance : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{

    #region Inner Classes

    /// <summary>
    /// Wrapper so that each base material appears as one element of an inspector array.
    /// </summary>
    [Serializable]
    public class BaseMaterial
    {
        public Material m_baseMaterial;
    }

    /// <summary>
    /// Texture settings for one orientation: base tiling and offset go to _MainTex, the tangent
    /// flip goes to _TangentFlip, and the proj tiling and offset go to _WearTex in AddWear.
    /// </summary>
    [Serializable]
    public class OrientationConfig
    {
        public Vector2 m_baseTiling;
        public Vector2 m_baseOffset;
        public Vector4 m_tangentFlip;
        public Vector2 m_projTiling;
        public Vector2 m_projOffset;
    }

    #endregion

    /// <summary>
    /// Four orientations used by every rarity except Brimstone; an orientation's position in this
    /// array is the orientation part of a combination index.
    /// </summary>
    static readonly OrientationConfig[] s_commonOrientationConfigs = new OrientationConfig[]
    {
        new OrientationConfig { m_baseTiling = new Vector2(1.0f, 1.0f), m_baseOffset = new Vector2(0.0f, 0.0f), m_tangentFlip = new Vector4(1.0f, 1.0f, 1.0f, 1.0f), m_projTiling = new Vector2(0.001843459f, 0.001841930f), m_projOffset = new Vector2(0.2475586f, 0.5751953f) },
        new OrientationConfig { m_baseTiling = new Vector2(-1.0f, 1.0f), m_baseOffset = new Vector2(0.0f, 0.0f), m_tangentFlip = new Vector4(-1.0f, -1.0f, 1.0f, -1.0f), m_projTiling = new Vector2(-0.001843459f, 0.001841930f), m_projOffset = new Vector2(0.7475586f, 0.5751953f) },
        new OrientationConfig { m_baseTiling = new Vector2(1.0f, -1.0f), m_baseOffset = new Vector2(0.0f, 0.15039062f), m_tangentFlip = new Vector4(1.0f, 1.0f, -1.0f, -1.0f), m_projTiling = new Vector2(0.001843459f, -0.001841930f), m_projOffset = new Vector2(0.2475586f, 0.5751953f) },
        new OrientationConfig { m_baseTiling = new Vector2(-1.0f, -1.0f), m_baseOffset = new Vector2(0.0f, 0.15039062f), m_tangentFlip = new Vector4(1.0f, 1.0f, -1.0f, -1.0f), m_projTiling = new Vector2(-0.001843459f, -0.001841930f), m_projOffset = new Vector2(0.7475586f, 0.5751953f) }
    };

    /// <summary>
    /// Two-orientation table for Brimstone, so Brimstone cards get half as many combinations per
    /// base material as other rarities.
    /// </summary>
    static readonly OrientationConfig[] s_brimstoneOrientationConfigs = new OrientationConfig[]
    {
        new OrientationConfig { m_baseTiling = new Vector2(1.0f, 1.0f), m_baseOffset = new Vector2(0.0f, 0.0f), m_tangentFlip = new Vector4(1.0f, 1.0f, 1.0f, 1.0f), m_projTiling = new Vector2(0.001843459f,  0.001841930f), m_projOffset = new Vector2(0.2475586f, 0.5751953f) },
        new OrientationConfig { m_baseTiling = new Vector2(1.0f, -1.0f), m_baseOffset = new Vector2(0.0f, 0.15039062f), m_tangentFlip = new Vector4(1.0f, 1.0f, -1.0f, -1.0f), m_projTiling = new Vector2(0.001843459f, -0.001841930f), m_projOffset = new Vector2(0.2475586f, 0.5751953f) },
    };


    /// <summary>
    /// Wear cache keyed by the source's instance id times 16 plus the combination index, shared by
    /// every CardAppearance.
    /// </summary>
    static Dictionary<int, Material> s_wearCache = new Dictionary<int, Material>();
    /// <summary>
    /// Maps each worn material back to the material it was cloned from, so a worn material passed
    /// in again is treated as its original.
    /// </summary>
    static Dictionary<Material, Material> s_wearToSource = new Dictionary<Material, Material>();

    [SerializeField]
    string m_id;

    [SerializeField]
    [HideInInspector]
    string m_assetGuid;

    public string Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    /// <summary>
    /// When false, GetMaterial uses combination 0 (first base material, first orientation) whatever
    /// the seed; GetDarkenMaterial and AddWear ignore this flag.
    /// </summary>
    [SerializeField]
    private bool m_useUVVariations = true;
    [SerializeField]
    private Texture2D m_overlay;
    [SerializeField]
    private BaseMaterial[] m_baseMaterials;
    /// <summary>
    /// Written to _Color on darkened materials only.
    /// </summary>
    [SerializeField]
    private Color32 m_darkenColor = new Color32(174, 174, 174, 255);
    /// <summary>
    /// Optional second appearance that GetChanceMaterial delegates to.
    /// </summary>
    [SerializeField]
    private CardAppearance m_chanceAppearance;

    /// <summary>
    /// Filled lazily, one slot per combination index, and recreated empty whenever the combination
    /// count changes, as it does when switching between Brimstone and another rarity.
    /// </summary>
    private Material[] m_materialCombinations = null;
    private Material[] m_materialDarkenCombinations = null;

    /// <summary>
    /// Empties only the two static dictionaries; it does not destroy the materials they held, and
    /// per-instance caches are left untouched.
    /// </summary>
    public static void StaticReset()
    {
        s_wearCache.Clear();
        s_wearToSource.Clear();
    }

    public static OrientationConfig[] GetOrientationConfigs(CardRarity a_cardRarity)
    {
        switch (a_cardRarity)
        {
            case CardRarity.Brimstone:
                return s_brimstoneOrientationConfigs;
            default:
                return s_commonOrientationConfigs;
        }
    }

    /// <summary>
    /// Returns null when no chance appearance is assigned; otherwise the same rarity and seed
    /// select from that appearance's own materials and cache.
    /// </summary>
    public Material GetChanceMaterial(CardRarity a_rarity, int a_seed)
    {
        return m_chanceAppearance != null ? m_chanceAppearance.GetMaterial(a_rarity, a_seed) : null;
    }

    public Material GetMaterial(CardRarity a_rarity, int a_seed)
    {
        OrientationConfig[] orientationConfigs = GetOrientationConfigs(a_rarity);

        // The combination count is base materials times orientations, e.g. 2 base materials with
        // the common table give 8.
        int numMaterialsAndUVRolations = m_useUVVariations ? m_baseMaterials.Length * orientationConfigs.Length : 1;
        int baseAndUVRotationIndex = 0;
        if (m_useUVVariations == true)
        {
            // The C# remainder keeps the seed's sign, so a negative result is flipped: seed -13
            // with 8 combinations gives -5, then index 5.
            baseAndUVRotationIndex = a_seed % numMaterialsAndUVRolations;
            if (baseAndUVRotationIndex < 0)
            {
                baseAndUVRotationIndex = -baseAndUVRotationIndex;
            }
        }
        

        // A change in count discards every cached material in this instance, because the same
        // index means a different combination under another table.
        if (m_materialCombinations == null || m_materialCombinations.Length != numMaterialsAndUVRolations)
        {
            m_materialCombinations = new Material[numMaterialsAndUVRolations];
        }

        Material material = m_materialCombinations[baseAndUVRotationIndex];
        if (material == null)
        {
            material = SetupMaterial(orientationConfigs, baseAndUVRotationIndex);
            m_materialCombinations[baseAndUVRotationIndex] = material;
        }
        return material;
    }

    /// <summary>
    /// Uses the same seed-to-index scheme as GetMaterial but a separate cache, so the plain and
    /// darkened materials for one seed are distinct instances.
    /// </summary>
    public Material GetDarkenMaterial(CardRarity a_rarity, int a_seed)
    {
        OrientationConfig[] orientationConfigs = GetOrientationConfigs(a_rarity);

        // Always applies UV variations. m_baseMaterials must be non-empty because this count is
        // used as a divisor.
        int numMaterialsAndUVRotations = m_baseMaterials.Length * orientationConfigs.Length;
        int baseAndUVRotationIndex = a_seed % numMaterialsAndUVRotations;
        if (baseAndUVRotationIndex < 0)
        {
            baseAndUVRotationIndex = -baseAndUVRotationIndex;
        }

        if (m_materialDarkenCombinations == null || m_materialDarkenCombinations.Length != numMaterialsAndUVRotations)
        {
            m_materialDarkenCombinations = new Material[numMaterialsAndUVRotations];
        }

        Material material = m_materialDarkenCombinations[baseAndUVRotationIndex];
        if (material == null)
        {
            material = SetupMaterial(orientationConfigs, baseAndUVRotationIndex);
            // The tint is applied only when the material is first built; cached darkened materials
            // keep the colour they were given then.
            material.SetColor("_Color", m_darkenColor);
            m_materialDarkenCombinations[baseAndUVRotationIndex] = material;
        }
        return material;
    }

    /// <summary>
    /// Splits a combination index into base material and orientation: with 4 orientations, index 5
    /// gives base material 1 and orientation 1. The clone gets the orientation's main-texture
    /// tiling and offset, the tangent flip, and the overlay as _BackTex.
    /// </summary>
    private Material SetupMaterial(OrientationConfig[] a_orientationConfigs, int index0)
    {
        int materialIndex = index0 / a_orientationConfigs.Length;
        int sideIndex = index0 % a_orientationConfigs.Length;

        Material material = new Material(m_baseMaterials[materialIndex].m_baseMaterial);
        OrientationConfig config = a_orientationConfigs[sideIndex];
        material.SetTextureScale("_MainTex", config.m_baseTiling);
        material.SetTextureOffset("_MainTex", config.m_baseOffset);
        material.SetVector("_TangentFlip", config.m_tangentFlip);
        material.SetTexture("_BackTex", m_overlay);
        return material;
    }

    /// <summary>
    /// Returns a worn copy of a_source for the seed's combination, or null for a null source.
    /// Results are cached across all instances, so the same source and index always return the same
    /// material.
    /// </summary>
    public Material AddWear(CardRarity a_rarity, Material a_source, int a_seed)
    {
        if (a_source == null)
        {
            return null;
        }

        // If the source material has already been wearable-ized, then use that source material instead.
        Material sourceMaterial = null;
        // This redirect makes a worn material key and clone from its original, so wear is not
        // applied on top of wear.
        if (s_wearToSource.TryGetValue(a_source, out sourceMaterial))
        {
            a_source = sourceMaterial;
        }

        OrientationConfig[] orientationConfigs = GetOrientationConfigs(a_rarity);
        int numMaterialsAndUVRotations = m_baseMaterials.Length * orientationConfigs.Length;
        int baseAndUVRotationIndex = a_seed % numMaterialsAndUVRotations;
        if (baseAndUVRotationIndex < 0)
        {
            baseAndUVRotationIndex = -baseAndUVRotationIndex;
        }

        Material result = null;

        // Use a combination of the source material instance id and the wear index to create a unique query key.
        int queryKey = a_source.GetInstanceID() * 16 + baseAndUVRotationIndex;
        // Example: a source with instance id 100 and index 3 gives key 1603. On a hit the cached
        // material is returned without cloning.
        if (s_wearCache.TryGetValue(queryKey, out result))
        {
            return result;
        }

        // Cloning the source keeps its shader and all its other properties.
        result = new Material(a_source);

        // Orientation is the remainder and base material the quotient, the same split that
        // SetupMaterial uses.
        int orientationIndex = baseAndUVRotationIndex % orientationConfigs.Length;
        int materialIndex = baseAndUVRotationIndex / orientationConfigs.Length;

        OrientationConfig config = orientationConfigs[orientationIndex];
        BaseMaterial baseMaterial = m_baseMaterials[materialIndex];

        result.SetTextureScale("_WearTex", config.m_projTiling);
        result.SetTextureOffset("_WearTex", config.m_projOffset);

        // The wear texture comes from the chosen base material. Unity stores tiling and offset
        // apart from the texture, so the values set above still apply.
        result.SetTexture("_WearTex", baseMaterial.m_baseMaterial.GetTexture("_WearTex"));

        // Add cannot hit an existing key here because the lookup above just missed.
        s_wearCache.Add(queryKey, result);

        // Keep track of which material instances are the source instances to quickly redirect wearable-izing calls.
        s_wearToSource.Add(result, a_source);

        return result;
    }

    #region IAsset implementation

    public string AssetId
    {
        get
        {
            return m_id;
        }
    }

    public string AssetGuid
    {
        get
        {
            return m_assetGuid;
        }
    }

    #endregion

    #region ISerializationCallbackReceiver implemetation

    /// <summary>
    /// Both serialization callbacks are empty and do no work.
    /// </summary>
    public void OnAfterDeserialize()
    {
        
    }

    public void OnBeforeSerialize()
    {
        
    }

    #endregion
}
