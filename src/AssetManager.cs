/*
 * Keeps one typed library per asset kind, each filled from a named asset bundle and indexed both
 * by asset id and by asset guid. Start waits for the bundle manager to initialise and loads every
 * library through a default context. It then snapshots all libraries as a bookmark, and IsLoading
 * turns false only after the mod manager's LoadMods coroutine has finished. LoadModAssets rolls
 * every library back to that bookmark, then loads each mod listed in the current save slot on top,
 * with the mod acting as the load context. Libraries always load one at a time, in the fixed order
 * of AllAssetLibraries, and each waits for its asynchronous bundle load before being completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fentera.Data;

public class AssetManager : MonoBehaviour, IGlobalSingleton
{
    /// <summary>
    /// Optional callback on a load context; LoadAssets invokes it, when not null, once before or
    /// once after walking all libraries.
    /// </summary>
    public delegate void AssetLoadDelegate();

    /// <summary>
    /// Error is raised for an asset whose id or guid is empty; Conflict is raised for a key that
    /// the library already holds.
    /// </summary>
    public enum AssetLoadWarningType
    {
        Error,
        Conflict
    }

    /// <summary>
    /// Per-load settings: BundlePath is prefixed to each library's bundle name, and
    /// CanReplaceExistingAssets decides whether a duplicate key overwrites the earlier asset.
    /// AddWarning receives every empty-key and duplicate-key event raised while adding.
    /// </summary>
    public interface IAssetLoadContext
    {
        AssetLoadDelegate OnBeginLoad { get; }
        AssetLoadDelegate OnCompleteLoad { get; }

        string BundlePath { get; }
        bool CanReplaceExistingAssets { get; }

        void AddWarning<T>(AssetLoadWarningType a_warningType, IAssetQuery<T> a_assetLibrary, string a_assetKey, IAsset a_asset, IAsset a_otherAsset) where T : UnityEngine.Object, IAsset;
    }

    /// <summary>
    /// Context for the base load and for public Add calls: no callbacks, an empty path prefix so
    /// bundle names are used as they are, duplicates never replace the first asset, and warnings
    /// are only logged as errors.
    /// </summary>
    public class DefaultAssetLoadContext : IAssetLoadContext
    {
        public AssetLoadDelegate OnBeginLoad { get { return null; } }
        public AssetLoadDelegate OnCompleteLoad { get { return null; } }

        public string BundlePath { get { return string.Empty; } }
        public bool CanReplaceExistingAssets { get { return false; } }

        public void AddWarning<T>(AssetLoadWarningType a_warningType, IAssetQuery<T> a_assetLibrary, string a_assetKey, IAsset a_asset, IAsset a_otherAsset) where T : UnityEngine.Object, IAsset
        {
            switch (a_warningType)
            {
                case AssetLoadWarningType.Error:
                    Debug.LogError("Asset added to library without a key : " + (a_asset as UnityEngine.Object), a_asset as UnityEngine.Object);
                    break;

                case AssetLoadWarningType.Conflict:
                    // With this context a_asset is the newcomer that was rejected and a_otherAsset
                    // is the one kept.
                    Debug.LogError("Duplicate asset in library : " + a_assetKey + " - " + (a_asset as UnityEngine.Object) + " and  " + (a_otherAsset as UnityEngine.Object), a_asset as UnityEngine.Object);
                    break;

                default:
                    throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Non-generic view of a library so the manager can drive all of them in one loop; CompleteLoad
    /// is meant to follow BeginLoad once IsLoading is false.
    /// </summary>
    public interface IAssetLibrary
    {
        string BundleName { get; }

        bool IsLoading { get; }
        bool HasBeenModified { get; }

        void BeginLoad(IAssetLoadContext a_context);
        void CompleteLoad(IAssetLoadContext a_context);

        void SetBookmark();
        void RevertToBookmark();
    }

    /// <summary>
    /// Holds two indexes of the same assets, keyed by AssetId and by AssetGuid, plus a bookmark
    /// copy of each. An asset with an empty id still enters the guid index, and the reverse, so the
    /// two indexes can hold different sets.
    /// </summary>
    public class AssetLibrary<T> : IAssetQuery<T>, IAssetLibrary where T : UnityEngine.Object, IAsset
    {
        /// <summary>
        /// Pending bundle load; null when no load was started or after CompleteLoad has consumed
        /// it.
        /// </summary>
        private AssetBundleLoadAllAssetsOperation m_load;
        private string m_bundleName;
        /// <summary>
        /// Set by any insert or replacement and cleared only by RevertToBookmark, so after a revert
        /// it tells whether later loads changed anything.
        /// </summary>
        private bool m_hasBeenModified;

        private Dictionary<string, T> m_assetsById = new Dictionary<string, T>();
        private Dictionary<string, T> m_assetsByGuid = new Dictionary<string, T>();

        /// <summary>
        /// Snapshots taken by SetBookmark; they stay empty until then, so a revert before any
        /// bookmark empties the library.
        /// </summary>
        private Dictionary<string, T> m_bookmarkAssetsById = new Dictionary<string, T>();
        private Dictionary<string, T> m_bookmarkAssetsByGuid = new Dictionary<string, T>();

        /// <summary>
        /// Enumerates only the id index, so an asset that had an empty id but a valid guid is not
        /// listed.
        /// </summary>
        public IEnumerable<T> Assets { get { return m_assetsById.Values; } }

        public string BundleName { get { return m_bundleName; } }

        /// <summary>
        /// False when no load was started, so a missing bundle file does not stall the caller's
        /// wait loop.
        /// </summary>
        public bool IsLoading { get { return m_load != null && !m_load.IsDone(); } }
        public bool HasBeenModified { get { return m_hasBeenModified; } }

        /// <summary>
        /// When T is a Component, the bundle is loaded as GameObjects and T is read off each object
        /// with GetComponent.
        /// </summary>
        private bool IsComponent { get { return typeof(UnityEngine.Component).IsAssignableFrom(typeof(T)); } }

        public AssetLibrary(string a_bundleName)
        {
            m_bundleName = a_bundleName;
        }

        public void BeginLoad(IAssetLoadContext a_context)
        {
            // Example: a context whose BundlePath is "extra/" gives "extra/cards" for the cards
            // library; the default context gives just "cards".
            string bundlePath = a_context.BundlePath + m_bundleName;

            AssetBundleManager manager = AssetBundleManager.Instance;
            string path = manager.BaseDownloadingURL + bundlePath;

            // The bundle is requested only when a file exists at the manager's base URL plus this
            // path; otherwise no load starts and CompleteLoad adds nothing.
            if (System.IO.File.Exists(path))
            {
                m_load = AssetBundleManager.Instance.LoadAllAssetsAsync(bundlePath, IsComponent ? typeof(GameObject) : typeof(T));
            }
        }

        public void CompleteLoad(IAssetLoadContext a_context)
        {
            // Every loaded asset goes through the context's Add path so its replace rule and
            // warnings apply; the operation is then dropped so a later BeginLoad starts fresh.
            if (m_load != null)
            {
                if (IsComponent)
                {
                    UnityEngine.GameObject[] results = m_load.GetAllAssets<UnityEngine.GameObject>();
                    if (results != null)
                    {
                        foreach (UnityEngine.GameObject go in results)
                        {
                            // GameObjects without a T component are skipped without a warning.
                            T t = go.GetComponent<T>();
                            if (t != null)
                            {
                                Add(t, a_context);
                            }
                        }
                    }
                }
                else
                {
                    T[] results = m_load.GetAllAssets<T>();
                    if (results != null)
                    {
                        foreach (T t in results)
                        {
                            Add(t, a_context);
                        }
                    }
                }

                m_load = null;
            }
        }

        /// <summary>
        /// Only the key-to-asset mapping is copied; the bookmark refers to the same asset objects.
        /// </summary>
        public void SetBookmark()
        {
            m_bookmarkAssetsById = new Dictionary<string, T>(m_assetsById);
            m_bookmarkAssetsByGuid = new Dictionary<string, T>(m_assetsByGuid);
        }

        /// <summary>
        /// Copies again rather than sharing the bookmark dictionaries, so later adds cannot alter
        /// the snapshot itself.
        /// </summary>
        public void RevertToBookmark()
        {
            m_assetsById = new Dictionary<string, T>(m_bookmarkAssetsById);
            m_assetsByGuid = new Dictionary<string, T>(m_bookmarkAssetsByGuid);
            m_hasBeenModified = false;
        }

        /// <summary>
        /// Looks up by guid only; an empty guid is never found because Add never stores empty keys,
        /// while a null guid would make ContainsKey throw.
        /// </summary>
        public bool IsBookmarked(IAsset a_asset)
        {
            return m_bookmarkAssetsByGuid.ContainsKey(a_asset.AssetGuid);
        }

        public T GetById(string a_key)
        {
            return Get(m_assetsById, a_key);
        }

        public T GetByGuid(string a_key)
        {
            return Get(m_assetsByGuid, a_key);
        }

        /// <summary>
        /// The guid takes precedence: the id index is consulted only when the guid is empty or
        /// unknown. ReferenceEquals skips Unity's overloaded null check, so a destroyed object
        /// found by guid is still returned.
        /// </summary>
        public T Get(string a_id, string a_guid)
        {
            T result = Get(m_assetsByGuid, a_guid);
            if (ReferenceEquals(result, null))
            {
                result = Get(m_assetsById, a_id);
            }
            return result;
        }

        /// <summary>
        /// Null or empty keys return null without touching the dictionary, which would throw on a
        /// null key.
        /// </summary>
        private T Get(Dictionary<string, T> a_assets, string a_key)
        {
            T o;
            if (!string.IsNullOrEmpty(a_key) && a_assets.TryGetValue(a_key, out o))
                return o;
            return null;
        }

        /// <summary>
        /// Uses the default context, so a duplicate is logged and the asset already stored is kept.
        /// </summary>
        public void Add(T a_asset)
        {
            Add(a_asset, new DefaultAssetLoadContext());
        }

        /// <summary>
        /// Each index warns and decides independently, so one asset can be accepted by one index
        /// and rejected by the other.
        /// </summary>
        private void Add(T a_asset, IAssetLoadContext a_context)
        {
            Add(m_assetsById, a_asset.AssetId, a_asset, a_context);
            Add(m_assetsByGuid, a_asset.AssetGuid, a_asset, a_context);
        }

        private void Add(Dictionary<string, T> a_assets, string a_key, T a_asset, IAssetLoadContext a_context)
        {
            // An empty key raises an Error warning and stores nothing in this index.
            if (string.IsNullOrEmpty(a_key))
            {
                a_context.AddWarning<T>(AssetLoadWarningType.Error, this, a_key, a_asset, null);
            }
            else
            {
                T otherAsset;
                if (!a_assets.TryGetValue(a_key, out otherAsset))
                {
                    a_assets.Add(a_key, a_asset);
                    m_hasBeenModified = true;
                }
                else
                {
                    // A duplicate is always warned about and replaced only if the context allows
                    // it; for example, if a second bundle holds an asset with id "a", the first
                    // stays unless CanReplaceExistingAssets is true.
                    a_context.AddWarning<T>(AssetLoadWarningType.Conflict, this, a_key, a_asset, otherAsset);

                    if (a_context.CanReplaceExistingAssets)
                    {
                        a_assets[a_key] = a_asset;
                        m_hasBeenModified = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; a later AssetManager's Awake overwrites it.
    /// </summary>
    private static AssetManager m_instance;

    /// <summary>
    /// Becomes true only at the end of Start, after mods have loaded; LoadModAssets never resets
    /// it.
    /// </summary>
    private bool m_assetsLoaded;

    /// <summary>
    /// Each string is the library's bundle name, appended to the context's BundlePath when loading.
    /// </summary>
    private AssetLibrary<Card> m_cards = new AssetLibrary<Card>("cards");
    private AssetLibrary<CardMark> m_cardMarks = new AssetLibrary<CardMark>("cardmarks");
    private AssetLibrary<CardAppearance> m_cardAppearances = new AssetLibrary<CardAppearance>("cardappearances");
    private AssetLibrary<TokenAppearance> m_tokenAppearances = new AssetLibrary<TokenAppearance>("tokenappearances");
    private AssetLibrary<Trait> m_traits = new AssetLibrary<Trait>("traits");
    private AssetLibrary<TraitCategory> m_traitCategories = new AssetLibrary<TraitCategory>("traitcategories");
    private AssetLibrary<ChallengeSet> m_challengeSets = new AssetLibrary<ChallengeSet>("challengesets");
    private AssetLibrary<NodeCanvas.Framework.GlobalBlackboard> m_challengeBlackboards = new AssetLibrary<NodeCanvas.Framework.GlobalBlackboard>("challengebbs");
    private AssetLibrary<NodeCanvas.Framework.GlobalBlackboard> m_encounterBlackboards = new AssetLibrary<NodeCanvas.Framework.GlobalBlackboard>("encounterbbs");
    private AssetLibrary<NodeCanvas.Framework.GlobalBlackboard> m_otherGlobalBlackboards = new AssetLibrary<NodeCanvas.Framework.GlobalBlackboard>("otherglobalbbs");
    private AssetLibrary<CardSet> m_cardSets = new AssetLibrary<CardSet>("cardsets");
    private AssetLibrary<Addon> m_addons = new AssetLibrary<Addon>("addons");
    private AssetLibrary<AddonSet> m_addonSets = new AssetLibrary<AddonSet>("addonsets");
    private AssetLibrary<Spice> m_spices = new AssetLibrary<Spice>("spices");
    private AssetLibrary<MapWall> m_mapWalls = new AssetLibrary<MapWall>("mapwalls");
    private AssetLibrary<Scene> m_scenes = new AssetLibrary<Scene>("scenes");
    private AssetLibrary<SceneSet> m_sceneSets = new AssetLibrary<SceneSet>("scenesets");
    private AssetLibrary<MapLayoutSet> m_mapLayoutSets = new AssetLibrary<MapLayoutSet>("maplayoutsets");
    private AssetLibrary<MapLayoutDefinition> m_mapLayoutDefinitions = new AssetLibrary<MapLayoutDefinition>("maplayoutdefinitions");
    private AssetLibrary<DungeonDifficulty> m_dungeonDifficulties = new AssetLibrary<DungeonDifficulty>("dungeondifficulties");
    private AssetLibrary<ChanceShuffleDifficulty> m_chanceShuffleDifficulties = new AssetLibrary<ChanceShuffleDifficulty>("chanceshuffledifficulties");
    private AssetLibrary<WheelSpinDifficulty> m_wheelSpinDifficulties = new AssetLibrary<WheelSpinDifficulty>("wheelspindifficulties");
    private AssetLibrary<PendulumSwingDifficulty> m_pendulumSwingDifficulties = new AssetLibrary<PendulumSwingDifficulty>("pendulumswingdifficulties");
    private AssetLibrary<AIRef> m_aiRefs = new AssetLibrary<AIRef>("airefs");
    private AssetLibrary<CreatureRef> m_creatureRefs = new AssetLibrary<CreatureRef>("creaturerefs");
    private AssetLibrary<TrialOutcome> m_trialOutcomes = new AssetLibrary<TrialOutcome>("trialoutcomes");
    private AssetLibrary<ShardType> m_shardTypes = new AssetLibrary<ShardType>("shardtypes");
    private AssetLibrary<ChallengeStringLibrary> m_challengeStringLibraries = new AssetLibrary<ChallengeStringLibrary>("challengestringlibs");
    private AssetLibrary<MusicSet> m_musicSets = new AssetLibrary<MusicSet>("musicsets");
    private AssetLibrary<RuleChange> m_ruleChanges = new AssetLibrary<RuleChange>("rulechanges");

    public static AssetManager Instance { get { return m_instance; } }

    public AssetLibrary<Card> Cards { get { return m_cards; } }
    public AssetLibrary<CardMark> CardMarks { get { return m_cardMarks; } }
    public AssetLibrary<CardAppearance> CardAppearances { get { return m_cardAppearances; } }
    public AssetLibrary<TokenAppearance> TokenAppearances { get { return m_tokenAppearances; } }
    public AssetLibrary<Trait> Traits { get { return m_traits; } }
    public AssetLibrary<TraitCategory> TraitCategories { get { return m_traitCategories; } }
    public AssetLibrary<ChallengeSet> ChallengeSets { get { return m_challengeSets; } }
    public AssetLibrary<NodeCanvas.Framework.GlobalBlackboard> ChallengeBlackboards { get { return m_challengeBlackboards; } }
    public AssetLibrary<NodeCanvas.Framework.GlobalBlackboard> EncounterBlackboards { get { return m_encounterBlackboards; } }
    public AssetLibrary<NodeCanvas.Framework.GlobalBlackboard> OtherGlobalBlackboards { get { return m_otherGlobalBlackboards; } }
    public AssetLibrary<CardSet> CardSets { get { return m_cardSets; } }
    public AssetLibrary<Addon> Addons { get { return m_addons; } }
    public AssetLibrary<AddonSet> AddonSets { get { return m_addonSets; } }
    public AssetLibrary<Spice> Spices { get { return m_spices; } }
    public AssetLibrary<MapWall> MapWalls { get { return m_mapWalls; } }
    public AssetLibrary<Scene> Scenes { get { return m_scenes; } }
    public AssetLibrary<SceneSet> SceneSets { get { return m_sceneSets; } }
    public AssetLibrary<MapLayoutSet> MapLayoutSets { get { return m_mapLayoutSets; } }
    public AssetLibrary<MapLayoutDefinition> MapLayoutDefinitions { get { return m_mapLayoutDefinitions; } }
    public AssetLibrary<DungeonDifficulty> DungeonDifficulties { get { return m_dungeonDifficulties; } }
    public AssetLibrary<ChanceShuffleDifficulty> ChanceShuffleDifficulties { get { return m_chanceShuffleDifficulties; } }
    public AssetLibrary<WheelSpinDifficulty> WheelSpinDifficulties { get { return m_wheelSpinDifficulties; } }
    public AssetLibrary<PendulumSwingDifficulty> PendulumSwingDifficulties { get { return m_pendulumSwingDifficulties; } }
    public AssetLibrary<AIRef> AIRefs { get { return m_aiRefs; } }
    public AssetLibrary<CreatureRef> CreatureRefs { get { return m_creatureRefs; } }
    public AssetLibrary<TrialOutcome> TrialOutcomes { get { return m_trialOutcomes; } }
    public AssetLibrary<ShardType> ShardTypes { get { return m_shardTypes; } }
    public AssetLibrary<ChallengeStringLibrary> ChallengeStringLibraries { get { return m_challengeStringLibraries; } }
    public AssetLibrary<MusicSet> MusicSets { get { return m_musicSets; } }
    public AssetLibrary<RuleChange> RuleChanges { get { return m_ruleChanges; } }

    /// <summary>
    /// Is the Asset Manager still loading asset bundles
    /// </summary>
    public bool IsLoading { get { return !m_assetsLoaded; } }

    /// <summary>
    /// The collection of all asset libraries on the Asset Manager
    /// </summary>
    private IEnumerable<IAssetLibrary> AllAssetLibraries
    {
        // This order is the load order; a library declared above but not yielded here is never
        // loaded, bookmarked or reverted.
        get
        {
            yield return m_cards;
            yield return m_cardMarks;
            yield return m_cardAppearances;
            yield return m_tokenAppearances;
            yield return m_traits;
            yield return m_traitCategories;
            yield return m_challengeSets;
            yield return m_challengeBlackboards;
            yield return m_encounterBlackboards;
            yield return m_otherGlobalBlackboards;
            yield return m_cardSets;
            yield return m_addons;
            yield return m_addonSets;
            yield return m_spices;
            yield return m_mapWalls;
            yield return m_scenes;
            yield return m_sceneSets;
            yield return m_mapLayoutSets;
            yield return m_mapLayoutDefinitions;
            yield return m_dungeonDifficulties;
            yield return m_chanceShuffleDifficulties;
            yield return m_wheelSpinDifficulties;
            yield return m_pendulumSwingDifficulties;
            yield return m_aiRefs;
            yield return m_creatureRefs;
            yield return m_trialOutcomes;
            yield return m_shardTypes;
            yield return m_challengeStringLibraries;
            yield return m_musicSets;
            yield return m_ruleChanges;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    private IEnumerator Start()
    {
        // Polls once per frame until the bundle manager exists and is initialised, because
        // BeginLoad reads its base URL and loads through it.
        while (AssetBundleManager.Instance == null || !AssetBundleManager.Instance.IsInitialized())
            yield return null;

        DefaultAssetLoadContext context = new DefaultAssetLoadContext();
        yield return StartCoroutine(LoadAssets(context));
        // Taken after the base assets and before any mods, so this is the state LoadModAssets
        // returns to.
        SetBookmark();

        yield return StartCoroutine(ModManager.Instance.LoadMods());
        // From here IsLoading reports false, once the base load and LoadMods have both finished.
        m_assetsLoaded = true;
    }

    public IEnumerator LoadModAssets()
    {
        // Captured before the revert, which clears HasBeenModified, so blackboard changes made by
        // the previous mod load still count.
        bool wereGlobalBBsModified = m_challengeBlackboards.HasBeenModified || m_encounterBlackboards.HasBeenModified || m_otherGlobalBlackboards.HasBeenModified;

        // Drops everything earlier mod loads added, so only the save slot's current mods end up
        // applied.
        RevertToBookmark();
        ModManager modManager = ModManager.Instance;
        SlotData saveSlotData = ProfileManager.Instance.SaveSlotData;

        // With no slot data or no listed mods, only the revert happens.
        if (saveSlotData != null && saveSlotData.Mods.Count > 0)
        {
            for (int i = 0; i < saveSlotData.Mods.Count; i++)
            {
                var modData = saveSlotData.Mods[i];
                // Mods listed in the save but not found by the manager are skipped without setting
                // any flag.
                var mod = modManager.GetMod(modData.Name);

                if (mod != null)
                {
                    // Flags are reset before each load. Missing is true when any dependency name
                    // is absent from the slot's list; a mod depending on "B" in a slot listing
                    // only "A" gets Missing but is still loaded.
                    mod.Conflict = mod.Error = false;
                    mod.Missing = mod.ModDependencies.Any(d => !saveSlotData.Mods.Any(m => m.Name == d));

                    yield return StartCoroutine(LoadAssets(mod));
                }
            }
        }

        // Reinitialises the global blackboards if they changed in either the previous load or this
        // one, so a revert that removed mod blackboards is also picked up.
        if (wereGlobalBBsModified || m_challengeBlackboards.HasBeenModified || m_encounterBlackboards.HasBeenModified || m_otherGlobalBlackboards.HasBeenModified)
        {
            GlobalBlackboardManager.Init();
        }
    }

    /// <summary>
    /// Wraps the whole pass in the context's begin and end callbacks, yielding one frame at a time
    /// while each library's bundle is in flight.
    /// </summary>
    private IEnumerator LoadAssets(IAssetLoadContext a_context)
    {
        if (a_context.OnBeginLoad != null)
            a_context.OnBeginLoad();

        foreach (IAssetLibrary assetLibrary in AllAssetLibraries)
        {
            assetLibrary.BeginLoad(a_context);
            while (assetLibrary.IsLoading)
                yield return null;
            assetLibrary.CompleteLoad(a_context);
        }

        if (a_context.OnCompleteLoad != null)
            a_context.OnCompleteLoad();
    }

    private void SetBookmark()
    {
        foreach (var library in AllAssetLibraries)
        {
            library.SetBookmark();
        }
    }

    private void RevertToBookmark()
    {
        foreach (var library in AllAssetLibraries)
        {
            library.RevertToBookmark();
        }
    }

    /// <summary>
    /// Reads the static field, so any instance reports whether some AssetManager is currently
    /// registered.
    /// </summary>
    public bool HasInstance
    {
        get
        {
            return m_instance != null;
        }
    }
}
