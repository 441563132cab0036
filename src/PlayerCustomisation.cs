/*
 * Keeps a cache of the assets that dress the player: the gender set, the ethnicity, style and
 * colour sets loaded through it, the equipped weapon, shield, armour, helm, artifact and rings,
 * and assets derived from those (animator controller, armour and helm model prefabs, warpaint
 * set). Selections are read live from the profile's customisation data and equipment from
 * Player.Instance.InventoryData. Each cached choice is remembered in a nullable or ref field, so a
 * later run reloads only what changed. Init, inventory equip and unequip events while enabled, and
 * OnBossBattleDummyEquip all restart the DoCache coroutine. Callers yield on WaitForCache before
 * reading the public properties.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerCustomisation : MonoBehaviour
{
    /// <summary>
    /// Asset-bundle names for each gender's set; LoadGenderSet and LoadGenderSetAsync pick one of
    /// these two by PlayerGender.
    /// </summary>
    [SerializeField] [AssetBundleLink(typeof(PlayerGenderSet), "player_gender_female")] private string m_femaleGenderSet;
    [SerializeField] [AssetBundleLink(typeof(PlayerGenderSet), "player_gender_male")] private string m_maleGenderSet;
    [SerializeField] private HairColourDefinitions m_hairColours;
    [SerializeField] private WarpaintColourDefinitions m_warpaintColours;
    [SerializeField] [AssetBundleLink(typeof(PlayerWarpaintSet), "customisation_warpaint")] private string m_warpaintSet;

    /// <summary>
    /// The running DoCache, or null once a run has completed; WaitForCache polls this field.
    /// </summary>
    private Coroutine m_cacheCoroutine;

    /// <summary>
    /// These nullable fields record which profile value the matching set was loaded for. Null means
    /// not loaded or cleared, which forces a reload on the next cache. m_sigil holds no asset, only
    /// the value.
    /// </summary>
    private PlayerGender? m_gender;
    private PlayerGenderSet m_genderSet;
    private PlayerEthnicity? m_ethnicity;
    private PlayerEthnicitySet m_ethnicitySet;
    private int? m_style;
    private PlayerStyleSet m_styleSet;
    private int? m_sigil;
    private int? m_colour;
    private PlayerColourSet m_colourSet;
    private int? m_hairColour;

    /// <summary>
    /// Each ref is paired with its loaded equipment; DoCache compares the inventory's current
    /// prefab ref against the cached ref to decide whether to load.
    /// </summary>
    private WeaponRef m_weaponRef;
    private Weapon m_weapon;
    private ShieldRef m_shieldRef;
    private Shield m_shield;
    private ArmourRef m_armourRef;
    private Armour m_armour;
    private HelmRef m_helmRef;
    private Helm m_helm;
    private ArtifactRef m_artifactRef;
    private Artifact m_artifact;
    /// <summary>
    /// m_ringRefs and m_rings are index-aligned: every add, remove or clear touches both lists
    /// together.
    /// </summary>
    private List<RingRef> m_ringRefs = new List<RingRef>();
    private List<Ring> m_rings = new List<Ring>();

    /// <summary>
    /// Assets derived from weapon, armour and helm. The Clear*Dependencies methods null them so the
    /// next cache reloads them.
    /// </summary>
    private RuntimeAnimatorController m_animatorController;
    private Model m_armourModelPrefab;
    private Model m_helmModelPrefab;
    /// <summary>
    /// Loaded lazily by GetWarpaintForIndex, or by DoCache when the profile has warpaint set.
    /// </summary>
    private PlayerWarpaintSet m_playerWarpaintSet;

    public PlayerGenderSet GenderSet
    {
        get
        {
            return m_genderSet;
        }
    }

    public PlayerEthnicitySet EthnicitySet
    {
        get
        {
            return m_ethnicitySet;
        }
    }

    public PlayerColourSet ColourSet
    {
        get
        {
            return m_colourSet;
        }
    }

    public PlayerStyleSet StyleSet
    {
        get
        {
            return m_styleSet;
        }
    }

    public Weapon Weapon
    {
        get
        {
            return m_weapon;
        }
    }

    public Shield Shield
    {
        get
        {
            return m_shield;
        }
    }

    public Armour Armour
    {
        get
        {
            return m_armour;
        }
    }

    public Helm Helm
    {
        get
        {
            return m_helm;
        }
    }

    public Artifact Artifact
    {
        get
        {
            return m_artifact;
        }
    }

    public List<Ring> Rings
    {
        get
        {
            return m_rings;
        }
    }

    public RuntimeAnimatorController AnimatorController
    {
        get
        {
            return m_animatorController;
        }
    }

    public Model ArmourModelPrefab
    {
        get
        {
            return m_armourModelPrefab;
        }
    }

    public Model HelmModelPrefab
    {
        get
        {
            return m_helmModelPrefab;
        }
    }

    public int NumHairColours
    {
        get
        {
            return m_hairColours.NumColours;
        }
    }

    public int NumWarpaintColours
    {
        get
        {
            return m_warpaintColours.NumColours;
        }
    }

    /// <summary>
    /// Asks the cached gender set for its one-handed controller on every read; returns null before
    /// any gender set has loaded.
    /// </summary>
    public RuntimeAnimatorController TrapLevelAnimatorController
    {
        get
        {
            if ( m_genderSet == null )
            {
                return null;
            }
            else
            {
                return m_genderSet.LoadAnimatorController( Handedness.OneHanded );
            }
        }
    }

    /// <summary>
    /// Pairs a ring prefab ref with its pending load, so the ref can be stored next to the ring
    /// once the load completes.
    /// </summary>
    private struct RingLoad
    {
        public RingRef Ref;
        public AssetBundleLoadAssetOperation LoadOp;
    }

    /// <summary>
    /// These read straight from the profile, not the cache, so they can differ from what is loaded
    /// until DoCache finishes. Gender and Ethnicity cast the stored ints to enums.
    /// </summary>
    public PlayerGender Gender
    {
        get
        {
            PlayerGender gender = (PlayerGender)ProfileManager.Instance.Profile.CustomisationData.Gender;
            return gender;
        }
    }

    public PlayerEthnicity Ethnicity
    {
        get
        {
            PlayerEthnicity ethnicity = (PlayerEthnicity)ProfileManager.Instance.Profile.CustomisationData.Ethnicity;
            return ethnicity;
        }
    }

    public int Sigil
    {
        get
        {
            int sigil = ProfileManager.Instance.Profile.CustomisationData.Sigil;
            return sigil;
        }
    }

    public int Style
    {
        get
        {
            int style = ProfileManager.Instance.Profile.CustomisationData.Style;
            return style;
        }
    }

    public int Colour
    {
        get
        {
            int colour = ProfileManager.Instance.Profile.CustomisationData.Colour;
            return colour;
        }
    }

    public int HairColour
    {
        get
        {
            int hairColour = ProfileManager.Instance.Profile.CustomisationData.HairColour;
            return hairColour;
        }
    }

    public int Warpaint
    {
        get
        {
            int warpaint = ProfileManager.Instance.Profile.CustomisationData.Warpaint;
            return warpaint;
        }
    }

    public bool WarpaintSet
    {
        get
        {
            return ProfileManager.Instance.Profile.CustomisationData.WarpaintSet;
        }
    }

    public int WarpaintColour
    {
        get
        {
            int warpaint = ProfileManager.Instance.Profile.CustomisationData.WarpaintColour;
            return warpaint;
        }
    }

    /// <summary>
    /// Equip and unequip events re-run the cache only while the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        Inventory.OnEquip += OnEquip;
        Inventory.OnUnequip += OnUnequip;
    }

    private void OnDisable()
    {
        Inventory.OnEquip -= OnEquip;
        Inventory.OnUnequip -= OnUnequip;
    }

    public void Init()
    {
        Cache();
    }

    /// <summary>
    /// Forgets gender, ethnicity, style and colour so the next cache reloads those sets; equipment,
    /// sigil and derived assets stay cached.
    /// </summary>
    public void Clear()
    {
        ClearGender();
        ClearEthnicity();
        ClearStyle();
        ClearColour();
    }

    public HairColourDefinitions.HairColourDefinition GetHairColourForIndex( int a_index )
    {
        return m_hairColours.GetColourForIndex( a_index );
    }

    public Color GetBaldStubbleColour()
    {
        return m_hairColours.BaldStubbleColour;
    }

    /// <summary>
    /// Loads the warpaint set synchronously on first use if DoCache has not already loaded it.
    /// </summary>
    public PlayerWarpaintSet.WarpaintSetData GetWarpaintForIndex( int a_index )
    {
        if ( m_playerWarpaintSet == null )
        {
            m_playerWarpaintSet = LoadWarpaintSet();
        }

        return m_playerWarpaintSet.GetWarpaint( a_index );
    }

    private PlayerWarpaintSet LoadWarpaintSet()
    {
        return AssetBundleManager.Instance.LoadAsset<PlayerWarpaintSet>( m_warpaintSet );
    }

    /// <summary>
    /// Loads a GameObject, and DoCache takes the PlayerWarpaintSet component from it;
    /// LoadWarpaintSet instead requests the component type directly.
    /// </summary>
    private AssetBundleLoadAssetOperation LoadWarpaintSetAsync()
    {
        return AssetBundleManager.Instance.LoadAssetAsync<GameObject>( m_warpaintSet );
    }

    public WarpaintColourDefinitions.WarpaintColourDefinition GetWarpaintColourForIndex( int a_index )
    {
        return m_warpaintColours.GetColourForIndex( a_index );
    }

    /// <summary>
    /// Synchronous; any value other than Female or Male throws ArgumentOutOfRangeException.
    /// </summary>
    public PlayerGenderSet LoadGenderSet( PlayerGender a_gender )
    {
        string assetBundle;
        switch ( a_gender )
        {
            case PlayerGender.Female:
            {
                assetBundle = m_femaleGenderSet;
                break;
            }

            case PlayerGender.Male:
            {
                assetBundle = m_maleGenderSet;
                break;
            }

            default:
            {
                throw new System.ArgumentOutOfRangeException();
            }
        }

        return AssetBundleManager.Instance.LoadAsset<PlayerGenderSet>( assetBundle );
    }

    public static AssetBundleLoadAssetOperation LoadGenderSetFromStringAsync( string a_genderSetName )
    {
        return AssetBundleManager.Instance.LoadAssetAsync<GameObject>( a_genderSetName );
    }

    /// <summary>
    /// Same gender mapping as LoadGenderSet but asynchronous; the caller reads the PlayerGenderSet
    /// component off the loaded GameObject.
    /// </summary>
    public AssetBundleLoadAssetOperation LoadGenderSetAsync( PlayerGender a_gender )
    {
        string assetBundle;
        switch ( a_gender )
        {
            case PlayerGender.Female:
            {
                assetBundle = m_femaleGenderSet;
                break;
            }

            case PlayerGender.Male:
            {
                assetBundle = m_maleGenderSet;
                break;
            }

            default:
            {
                throw new System.ArgumentOutOfRangeException();
            }
        }

        return AssetBundleManager.Instance.LoadAssetAsync<GameObject>( assetBundle );
    }

    public void OnBossBattleDummyEquip()
    {
        Cache();
    }

    private void OnEquip(EquipmentCard a_card)
    {
        Cache();
    }

    private void OnUnequip(EquipmentCard a_card)
    {
        Cache();
    }

    public void ClearGender()
    {
        m_gender = null;
    }

    public void ClearEthnicity()
    {
        m_ethnicity = null;
    }

    public void ClearStyle()
    {
        m_style = null;
    }

    public void ClearColour()
    {
        m_colour = null;
    }

    /// <summary>
    /// Yields on the running cache until DoCache nulls the field at its end. The loop rechecks the
    /// field, so a run that Cache started in the meantime is waited on too.
    /// </summary>
    public IEnumerator WaitForCache()
    {
        while ( m_cacheCoroutine != null )
        {
            yield return m_cacheCoroutine;
        }
    }

    /// <summary>
    /// Only one DoCache runs at a time: a running one is stopped and replaced, and the field then
    /// refers to the new run.
    /// </summary>
    private void Cache()
    {
        if ( m_cacheCoroutine != null )
        {
            StopCoroutine( m_cacheCoroutine );
        }

        m_cacheCoroutine = StartCoroutine( DoCache() );
    }

    /// <summary>
    /// Starts the independent loads first and waits on them afterwards in a fixed order, so they
    /// overlap. The gender set is awaited first because ethnicity, style, colour and the animator
    /// controller load through m_genderSet. ClearGenderDependencies must also run before the
    /// weapon, armour and helm comparisons. Shield, artifact and rings are compared before that
    /// wait, so a gender change does not reload them.
    /// </summary>
    private IEnumerator DoCache()
    {
        // A cache with nothing to load would end inside StartCoroutine, before Cache keeps it in m_cacheCoroutine,
        // which then never clears and WaitForCache waits forever.
        yield return null;

        AssetBundleLoadAssetOperation genderLoadOp = null;
        PlayerGender customisedGender = Gender;
        // A gender load starts only when none is cached or the profile gender differs from the
        // cached one.
        if ( ( !m_gender.HasValue ) || ( m_gender.Value != customisedGender ) )
        {
            genderLoadOp = LoadGenderSetAsync( customisedGender );
        }

        AssetBundleLoadAssetOperation shieldLoadOp = null;
        AssetBundleLoadAssetOperation artifactLoadOp = null;
        List<RingLoad> ringLoads = null;
        Inventory.Data inventoryData = Player.Instance.InventoryData;
        // With null inventory data, all equipment handling is skipped and cached equipment is left
        // as it is.
        if ( inventoryData != null )
        {
            {
                // An empty slot gives a null candidate; LoadEquipmentAsync then clears the cached
                // pair at once and starts no load.
                ShieldRef candidateShieldRef = ( inventoryData.Shield == null ) ? null : inventoryData.Shield.Prefab;
                LoadEquipmentAsync( candidateShieldRef, ref m_shieldRef, ref m_shield, ref shieldLoadOp );
            }

            {
                ArtifactRef candidateArtifactRef = ( inventoryData.Artifact == null ) ? null : inventoryData.Artifact.Prefab;
                LoadEquipmentAsync( candidateArtifactRef, ref m_artifactRef, ref m_artifact, ref artifactLoadOp );
            }

            List<Ring.Data> ringDatas = inventoryData.Rings;
            // All rings reload when the count of non-null entries differs or any equipped prefab
            // is not cached. Example: cached [A,B] and inventory [A,null,C] give a count of 2 on
            // both sides, but C is missing, so both lists are cleared and A and C load again.
            if ( ( ringDatas.Count( r => r != null ) != m_ringRefs.Count ) || ringDatas.Any( r => ( r != null ) && !m_ringRefs.Contains( r.Prefab ) ) )
            {
                m_ringRefs.Clear();
                m_rings.Clear();
                if ( ringDatas.Count > 0 )
                {
                    ringLoads = new List<RingLoad>();
                    for ( int i = 0; i < ringDatas.Count; ++i )
                    {
                        Ring.Data ringData = ringDatas[ i ];
                        RingRef ringRef = ( ringData == null ) ? null : ringData.Prefab;
                        if ( ringRef == null )
                        {
                            continue;
                        }
                        // Ring loads are only started here; they are awaited near the end.
                        AssetBundleLoadAssetOperation ringLoad = ringRef.ResolveEquipmentPrefabAsync();
                        ringLoads.Add( new RingLoad()
                            {
                                Ref = ringRef,
                                LoadOp = ringLoad,
                            }
                        );
                    }
                }
            }
        }

        if ( genderLoadOp != null )
        {
            while ( genderLoadOp.MoveNext() )
            {
                yield return genderLoadOp.Current;
            }

            // m_gender is recorded only after the set is assigned. Clearing dependencies then
            // makes ethnicity, style, colour and the weapon, armour and helm refs compare as
            // changed below.
            GameObject genderGO = genderLoadOp.GetAsset<GameObject>();
            m_genderSet = genderGO.GetComponent<PlayerGenderSet>();
            m_gender = customisedGender;
            ClearGenderDependencies();
        }

        // Warpaint loads only when the profile has warpaint set and no set is already loaded.
        if ( WarpaintSet && m_playerWarpaintSet == null )
        {
            AssetBundleLoadAssetOperation warpaintLoadOp = LoadWarpaintSetAsync();
            if ( warpaintLoadOp != null )
            {
                while ( warpaintLoadOp.MoveNext() )
                {
                    yield return warpaintLoadOp.Current;
                }

                GameObject warpaintGO = warpaintLoadOp.GetAsset<GameObject>();
                m_playerWarpaintSet = warpaintGO.GetComponent<PlayerWarpaintSet>();
            }
        }

        AssetBundleLoadAssetOperation ethnicityLoadOp = null;
        PlayerEthnicity customisedEthnicity = Ethnicity;
        // This relies on m_genderSet from the wait above or from an earlier cache; the first run
        // always loads one because m_gender starts null.
        if ( ( !m_ethnicity.HasValue ) || ( m_ethnicity.Value != customisedEthnicity ) )
        {
            ethnicityLoadOp = m_genderSet.LoadEthnicitySetAsync( customisedEthnicity );
        }

        AssetBundleLoadAssetOperation styleLoadOp = null;
        int customisedStyle = Style;
        if ( ( !m_style.HasValue ) || ( m_style.Value != customisedStyle ) )
        {
            styleLoadOp = m_genderSet.LoadStyleSetAsync( customisedStyle );
        }

        AssetBundleLoadAssetOperation colourLoadOp = null;
        int customisedColour = Colour;
        if ( ( !m_colour.HasValue ) || ( m_colour.Value != customisedColour ) )
        {
            colourLoadOp = m_genderSet.LoadColourSetAsync( customisedColour );
        }

        AssetBundleLoadAssetOperation weaponLoadOp = null;
        AssetBundleLoadAssetOperation armourLoadOp = null;
        AssetBundleLoadAssetOperation helmLoadOp = null;
        if ( inventoryData != null )
        {
            {
                WeaponRef candidateWeaponRef = ( inventoryData.Weapon == null ) ? null : inventoryData.Weapon.Prefab;
                // A true result with no load op means the slot emptied and the cached pair was
                // cleared, so the derived controller is dropped now. With a load op, the clear
                // waits until the new weapon arrives.
                if ( LoadEquipmentAsync( candidateWeaponRef, ref m_weaponRef, ref m_weapon, ref weaponLoadOp ) )
                {
                    if ( weaponLoadOp == null )
                    {
                        ClearWeaponDependencies();
                    }
                }
            }
            {
                ArmourRef candidateArmourRef = ( inventoryData.Armour == null ) ? null : inventoryData.Armour.Prefab;
                if ( LoadEquipmentAsync( candidateArmourRef, ref m_armourRef, ref m_armour, ref armourLoadOp ) )
                {
                    if ( armourLoadOp == null )
                    {
                        ClearArmourDependencies();
                    }
                }
            }

            {
                HelmRef candidateHelmRef = ( inventoryData.Helm == null ) ? null : inventoryData.Helm.Prefab;
                if ( LoadEquipmentAsync( candidateHelmRef, ref m_helmRef, ref m_helm, ref helmLoadOp ) )
                {
                    if ( helmLoadOp == null )
                    {
                        ClearHelmDependencies();
                    }
                }
            }
        }

        AssetBundleLoadAssetOperation animatorControllerLoadOp = null;
        if ( weaponLoadOp != null )
        {
            while ( weaponLoadOp.MoveNext() )
            {
                yield return weaponLoadOp.Current;
            }

            GameObject weaponGO = weaponLoadOp.GetAsset<GameObject>();
            m_weapon = weaponGO.GetComponent<Weapon>();
            // m_weaponRef is updated only once the new prefab has loaded, so until then it still
            // names the previous weapon.
            m_weaponRef = inventoryData.Weapon.Prefab;
            ClearWeaponDependencies();
        }

        // The controller depends on the weapon's handedness and the gender set;
        // ClearWeaponDependencies nulls it whenever the weapon changes.
        if ( ( m_weapon != null ) && ( m_animatorController == null ) )
        {
            animatorControllerLoadOp = m_genderSet.LoadAnimatorControllerAsync( m_weaponRef.Handedness );
        }

        AssetBundleLoadAssetOperation armourModelLoadOp = null;
        if ( armourLoadOp != null )
        {
            while ( armourLoadOp.MoveNext() )
            {
                yield return armourLoadOp.Current;
            }

            GameObject armourGO = armourLoadOp.GetAsset<GameObject>();
            m_armour = armourGO.GetComponent<Armour>();
            m_armourRef = inventoryData.Armour.Prefab;
            ClearArmourDependencies();
        }

        // The armour model is chosen for the customised gender, so a gender change must reload the
        // armour to refresh it.
        if ( ( m_armour != null ) && ( m_armourModelPrefab == null ) )
        {
            armourModelLoadOp = m_armour.LoadModelPrefabAsync( customisedGender );
        }

        AssetBundleLoadAssetOperation helmModelLoadOp = null;
        if ( helmLoadOp != null )
        {
            while ( helmLoadOp.MoveNext() )
            {
                yield return helmLoadOp.Current;
            }

            GameObject helmGO = helmLoadOp.GetAsset<GameObject>();
            m_helm = helmGO.GetComponent<Helm>();
            m_helmRef = inventoryData.Helm.Prefab;
            ClearHelmDependencies();
        }

        if ( ( m_helm != null ) && ( m_helmModelPrefab == null ) )
        {
            helmModelLoadOp = m_helm.LoadModelPrefabAsync( customisedGender );
        }

        // Shield and artifact have no derived assets, so nothing is cleared after they load.
        if ( shieldLoadOp != null )
        {
            while ( shieldLoadOp.MoveNext() )
            {
                yield return shieldLoadOp.Current;
            }

            GameObject shieldGO = shieldLoadOp.GetAsset<GameObject>();
            m_shield = shieldGO.GetComponent<Shield>();
            m_shieldRef = inventoryData.Shield.Prefab;
        }

        if ( artifactLoadOp != null )
        {
            while ( artifactLoadOp.MoveNext() )
            {
                yield return artifactLoadOp.Current;
            }

            GameObject artifactGO = artifactLoadOp.GetAsset<GameObject>();
            m_artifact = artifactGO.GetComponent<Artifact>();
            m_artifactRef = inventoryData.Artifact.Prefab;
        }

        // Drops cached rings whose prefab is no longer equipped, walking backwards so RemoveAt
        // keeps the remaining indices valid. After the full reset above, the lists are empty and
        // this loop does nothing.
        if ( inventoryData != null )
        {
            List<Ring.Data> rings = inventoryData.Rings;
            for ( int i = m_ringRefs.Count - 1; i >= 0; --i )
            {
                RingRef ringRef = m_ringRefs[ i ];
                if ( !rings.Any( r => ( r != null ) && ( ringRef == r.Prefab ) ) )
                {
                    m_ringRefs.RemoveAt( i );
                    m_rings.RemoveAt( i );
                }
            }

            if ( ringLoads != null )
            {
                // Loads are taken from the end, so rings are appended in reverse inventory order.
                // Example: loads for A then C give m_rings [C, A], with m_ringRefs [C, A] beside
                // it.
                while ( ringLoads.Count > 0 )
                {
                    RingLoad ringLoad = ringLoads.Last();
                    while ( ringLoad.LoadOp.MoveNext() )
                    {
                        yield return ringLoad.LoadOp.Current;
                    }

                    {
                        GameObject ringGO = ringLoad.LoadOp.GetAsset<GameObject>();
                        m_rings.Add( ringGO.GetComponent<Ring>() );
                        m_ringRefs.Add( ringLoad.Ref );
                        ringLoads.RemoveAt( ringLoads.Count - 1 );
                    }
                }
            }
        }

        if ( ethnicityLoadOp != null )
        {
            while ( ethnicityLoadOp.MoveNext() )
            {
                yield return ethnicityLoadOp.Current;
            }

            GameObject ethnicityGO = ethnicityLoadOp.GetAsset<GameObject>();
            m_ethnicitySet = ethnicityGO.GetComponent<PlayerEthnicitySet>();
            m_ethnicity = customisedEthnicity;
        }

        if ( styleLoadOp != null )
        {
            while ( styleLoadOp.MoveNext() )
            {
                yield return styleLoadOp.Current;
            }

            GameObject styleGO = styleLoadOp.GetAsset<GameObject>();
            m_styleSet = styleGO.GetComponent<PlayerStyleSet>();
            m_style = customisedStyle;
        }

        {
            // The sigil needs no asset; only its value is recorded.
            int customisedSigil = Sigil;
            if ( ( !m_sigil.HasValue ) || ( m_sigil.Value != customisedSigil ) )
            {
                m_sigil = customisedSigil;
            }
        }

        if ( colourLoadOp != null )
        {
            while ( colourLoadOp.MoveNext() )
            {
                yield return colourLoadOp.Current;
            }

            GameObject colourGO = colourLoadOp.GetAsset<GameObject>();
            m_colourSet = colourGO.GetComponent<PlayerColourSet>();
            m_colour = customisedColour;
        }

        // Started earlier but awaited late, so it loads while the other waits run.
        if ( animatorControllerLoadOp != null )
        {
            while ( animatorControllerLoadOp.MoveNext() )
            {
                yield return animatorControllerLoadOp.Current;
            }

            m_animatorController = animatorControllerLoadOp.GetAsset<RuntimeAnimatorController>();
        }

        if ( armourModelLoadOp != null )
        {
            while ( armourModelLoadOp.MoveNext() )
            {
                yield return armourModelLoadOp.Current;
            }

            GameObject armourModelGO = armourModelLoadOp.GetAsset<GameObject>();
            m_armourModelPrefab = armourModelGO.GetComponent<Model>();
        }

        if ( helmModelLoadOp != null )
        {
            while ( helmModelLoadOp.MoveNext() )
            {
                yield return helmModelLoadOp.Current;
            }

            GameObject helmModelGO = helmModelLoadOp.GetAsset<GameObject>();
            m_helmModelPrefab = helmModelGO.GetComponent<Model>();
        }

        // Reached only on normal completion; a run stopped by Cache never gets here, and the new
        // run owns the field.
        m_cacheCoroutine = null;
    }

    /// <summary>
    /// When the candidate differs from the cached ref and is non-null, a load starts in a_load and
    /// the cached pair is left for the caller to replace once it completes. When it differs and is
    /// null, the cached pair is cleared now. Returns true whenever the refs differ and false when
    /// they match, including when both are null.
    /// </summary>
    private bool LoadEquipmentAsync<RefT, T>( RefT a_ref, ref RefT a_cachedRef, ref T a_cachedEquipment, ref AssetBundleLoadAssetOperation a_load )
        where RefT : EquipmentRef
        where T : Equipment
    {
        if ( a_cachedRef != a_ref )
        {
            if ( a_ref != null )
            {
                a_load = a_ref.ResolveEquipmentPrefabAsync();
            }
            else
            {
                a_cachedRef = null;
                a_cachedEquipment = null;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Everything chosen per gender is invalidated. Nulling the equipment refs makes weapon, armour
    /// and helm reload, and through them the animator controller and model prefabs.
    /// </summary>
    private void ClearGenderDependencies()
    {
        m_ethnicity = null;
        m_style = null;
        m_colour = null;

        m_weaponRef = null;
        m_armourRef = null;
        m_helmRef = null;
    }

    private void ClearWeaponDependencies()
    {
        m_animatorController = null;
    }

    private void ClearArmourDependencies()
    {
        m_armourModelPrefab = null;
    }

    private void ClearHelmDependencies()
    {
        m_helmModelPrefab = null;
    }
}
