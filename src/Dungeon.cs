/*
 * Runs a multi-level dungeon: it keeps the levels built so far and a current level index, asks a
 * chain of sources for each next map layout, and moves between levels through chained event
 * callbacks. EndLevel advances the index, lets OnEndLevel intervene, fetches the next layout,
 * fires end-of-level events, stores the finished map into its level, then ends the run or discards
 * the map. NextLevel appends the new level, builds the map and calls BeginLevel. It also saves and
 * restores levels and encounter history, and maps chance and wheel difficulties, shifted by
 * offsets, to tuned assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using Action = System.Action;
using Fentera.Data;
using FullSerializer;
using NodeCanvas.Framework;
using UnityEngine;

public class Dungeon : MonoBehaviour, ICardHolder, ICardHolderProxy, ITaskHolderProxy, IMapLayoutDataSource
{
    /// <summary>
    /// Controls how a transition card is taken from a list: Random picks any entry, and Sequence
    /// cycles through the entries by level index (see the static GetTransitionCardPrefab).
    /// </summary>
    public enum OutSelectionMode
    {
        Random,
        Sequence,
    }

    public enum CompanionRequirementType
    {
        Optional,
        Required,
        Prohibited
    }

    public enum DeckType
    {
        Encounter,
        Equipment,
        Loadout
    }

    public enum RarityType
    {
        Limited,
        Required
    }

    public delegate void DungeonDelegate(Dungeon a_dungeon);

    public delegate void DungeonCallbackDelegate(Dungeon a_dungeon, Action a_callback);

    public delegate void EndLevelDelegate(Dungeon a_dungeon, MapLayoutBuildData a_mapLayoutBuildData);

    /// <summary>
    /// A rarity constraint tied to one deck type; GetRarityRules returns only the rules whose Type
    /// matches the requested deck.
    /// </summary>
    [Serializable]
    public struct CardRarityRule
    {
        public DeckType Type;
        public CardRarity Rarity;
        public RarityType Requirement;
        public int Limit;
    }

    /// <summary>
    /// Pairs a chosen layout with the source that produced it, so AddNewDungeonLevel can ask that
    /// same source for the new level's exit card.
    /// </summary>
    public class MapLayoutBuildData
    {
        public Fentera.Data.MapLayoutData MapLayoutData;
        public IMapLayoutDataSource Source;
    }

    /// <summary>
    /// Also feeds the slot budget in GetMapLayoutData, which adds it to the challenge's deck card
    /// count.
    /// </summary>
    [SerializeField]
    private int m_encounterCardCount = 5;

    [SerializeField]
    private int m_equipmentCardCount = 5;

    [SerializeField]
    private int m_loadoutCardCount = 3;

    /// <summary>
    /// CompanionCardCount turns this into 1 for Optional or Required and 0 for Prohibited.
    /// </summary>
    [SerializeField]
    private CompanionRequirementType m_companionRequirement = CompanionRequirementType.Required;

    [SerializeField]
    private bool m_useStockpiles;

    [SerializeField]
    private bool m_useRewardDeck;

    [SerializeField]
    private CardRarityRule[] m_rarityRules;

    /// <summary>
    /// Local layout sets. GetMapLayoutData draws only from these, while AllMapLayoutSets also
    /// appends the sets of the dungeon size.
    /// </summary>
    [SerializeField]
    private List<MapLayoutSetLink> m_mapLayoutSetLinks = new List<MapLayoutSetLink>();

    [SerializeField, AssetLinkType(typeof(EncounterCard))]
    private CardLink m_entranceCardLink;

    [SerializeField, AssetLinkType(typeof(EncounterCard))]
    private List<CardLink> m_levelExitCardLinks = new List<CardLink>();

    [SerializeField, AssetLinkType(typeof(EncounterCard))]
    private List<CardLink> m_dungeonEndCardLinks = new List<CardLink>();

    [SerializeField]
    private OutSelectionMode m_levelExitSelectionMode;

    [SerializeField]
    private OutSelectionMode m_dungeonEndSelectionMode;

    [SerializeField]
    private DungeonSize m_dungeonSize;

    [SerializeField]
    private DungeonDifficultyLink m_dungeonDifficultyLink;

    /// <summary>
    /// Five chance-shuffle assets, one per tier; GetChanceShuffle selects one by the offset and
    /// clamped difficulty.
    /// </summary>
    [SerializeField]
    private ChanceShuffleDifficultyLink m_easyChanceShuffleLink;

    [SerializeField]
    private ChanceShuffleDifficultyLink m_mediumChanceShuffleLink;

    [SerializeField]
    private ChanceShuffleDifficultyLink m_hardChanceShuffleLink;

    [SerializeField]
    private ChanceShuffleDifficultyLink m_veryHardChanceShuffleLink;

    [SerializeField]
    private ChanceShuffleDifficultyLink m_superHardChanceShuffleLink;

    /// <summary>
    /// Five wheel-spin assets, one per tier; GetWheelSpin selects one in the same way as the
    /// chance-shuffle links.
    /// </summary>
    [SerializeField]
    private WheelSpinDifficultyLink m_easyWheelSpinLink;

    [SerializeField]
    private WheelSpinDifficultyLink m_mediumWheelSpinLink;

    [SerializeField]
    private WheelSpinDifficultyLink m_hardWheelSpinLink;

    [SerializeField]
    private WheelSpinDifficultyLink m_veryHardWheelSpinLink;

    [SerializeField]
    private WheelSpinDifficultyLink m_superHardWheelSpinLink;

    [SerializeField]
    private DungeonLevelDecksConfig m_levelDecksConfig;

    [SerializeField]
    private bool m_markPrefillMapCards = true;

    [SerializeField]
    private bool m_dontReuseDealerMarkedCards = false;

    /// <summary>
    /// One entry per level reached. Entries are only ever appended, and the entry at m_levelIndex
    /// is the current level.
    /// </summary>
    private List<DungeonLevel> m_dungeonLevels = new List<DungeonLevel>();

    private Challenge.DungeonType m_dungeonType;

    /// <summary>
    /// Runtime adjustments that are not serialized. The chance and wheel difficulty offsets shift
    /// the tier chosen in GetChanceShuffle and GetWheelSpin; the other offsets are only stored and
    /// exposed here.
    /// </summary>
    private int m_chanceDifficultyOffset;

    private int m_chanceShuffleCountOffset;

    private float m_chanceShuffleSpeedOffset;

    private int m_wheelDifficultyOffset;

    private float m_wheelTurnDurationOffset;

    private float m_wheelOutDurationOffset;

    private float m_wheelOutVarianceOffset;

    private int m_pendulumDifficultyOffset;

    private float m_pendulumTimeOffset;

    /// <summary>
    /// Optional hook run by EndLevel after the index has moved. A subscriber must invoke the
    /// supplied callback, or the transition to the next level stops there.
    /// </summary>
    public DungeonCallbackDelegate OnEndLevel;

    /// <summary>
    /// EndLevel increments this before the next level is appended, so until NextLevel runs it
    /// points one past the end of m_dungeonLevels.
    /// </summary>
    private int m_levelIndex;

    /// <summary>
    /// Needs LevelIndex to be inside the list, so it cannot be used between EndLevel's increment
    /// and AddNewDungeonLevel's append.
    /// </summary>
    public DungeonLevel CurrentLevel
    {
        get
        {
            return m_dungeonLevels[this.LevelIndex];
        }
    }

    public bool CanEnter
    {
        get
        {
            return true;
        }
    }

    public List<DungeonLevel> DungeonLevels
    {
        get
        {
            return m_dungeonLevels;
        }
    }

    public int EncounterCardCount
    {
        get
        {
            return m_encounterCardCount;
        }
    }

    public int EquipmentCardCount
    {
        get
        {
            return m_equipmentCardCount;
        }
    }

    public int LoadoutCardCount
    {
        get
        {
            return m_loadoutCardCount;
        }
    }

    public CompanionRequirementType CompanionRequirement
    {
        get
        {
            return m_companionRequirement;
        }
    }

    public DungeonSize Size
    {
        get
        {
            return m_dungeonSize;
        }
    }

    public int ChanceDifficultyOffset
    {
        get
        {
            return m_chanceDifficultyOffset;
        }

        set
        {
            m_chanceDifficultyOffset = value;
        }
    }

    public int ChanceShuffleCountOffset
    {
        get
        {
            return m_chanceShuffleCountOffset;
        }

        set
        {
            m_chanceShuffleCountOffset = value;
        }
    }

    public float ChanceShuffleSpeedOffset
    {
        get
        {
            return m_chanceShuffleSpeedOffset;
        }

        set
        {
            m_chanceShuffleSpeedOffset = value;
        }
    }

    public int WheelDifficultyOffset
    {
        get
        {
            return m_wheelDifficultyOffset;
        }

        set
        {
            m_wheelDifficultyOffset = value;
        }
    }

    public float WheelTurnDurationOffset
    {
        get
        {
            return m_wheelTurnDurationOffset;
        }

        set
        {
            m_wheelTurnDurationOffset = value;
        }
    }

    public float WheelOutDurationOffset
    {
        get
        {
            return m_wheelOutDurationOffset;
        }

        set
        {
            m_wheelOutDurationOffset = value;
        }
    }

    public float WheelOutVarianceOffset
    {
        get
        {
            return m_wheelOutVarianceOffset;
        }

        set
        {
            m_wheelOutVarianceOffset = value;
        }
    }

    public int PendulumDifficultyOffset
    {
        get
        {
            return m_pendulumDifficultyOffset;
        }
        set
        {
            m_pendulumDifficultyOffset = value;
        }
    }

    public float PendulumTimeOffset
    {
        get
        {
            return m_pendulumTimeOffset;
        }
        set
        {
            m_pendulumTimeOffset = value;
        }
    }

    public CardRarityRule[] RarityRules
    {
        get
        {
            return m_rarityRules;
        }
    }

    public Challenge.DungeonType Type
    {
        get
        {
            return m_dungeonType;
        }
    }

    public OutSelectionMode LevelExitSelectionMode
    {
        get
        {
            return m_levelExitSelectionMode;
        }
    }

    public OutSelectionMode DungeonEndSelectionMode
    {
        get
        {
            return m_dungeonEndSelectionMode;
        }
    }

    public DungeonLevelDecksConfig LevelDecksConfig
    {
        get
        {
            return m_levelDecksConfig;
        }
    }

    public bool MarkPrefillMapCards
    {
        get
        {
            return m_markPrefillMapCards;
        }
    }

    public bool UseStockpiles
    {
        get
        {
            return m_useStockpiles;
        }
    }

    public bool UseRewardDeck
    {
        get
        {
            return m_useRewardDeck;
        }
    }

    public IEnumerable<MapLayoutSet> LocalMapLayoutSets
    {
        get
        {
            return m_mapLayoutSetLinks.Resolve<MapLayoutSetLink, MapLayoutSet>();
        }
    }

    public EncounterCard EntranceCardPrefab
    {
        get
        {
            return m_entranceCardLink.Resolve() as EncounterCard;
        }
    }

    public DungeonDifficulty Difficulty
    {
        get
        {
            return m_dungeonDifficultyLink.Resolve();
        }
    }

    public IEnumerable<EncounterCard> LevelExitCards
    {
        get
        {
            return m_levelExitCardLinks.Resolve().Cast<EncounterCard>();
        }
    }

    public IEnumerable<EncounterCard> DungeonEndCards
    {
        get
        {
            return m_dungeonEndCardLinks.Resolve().Cast<EncounterCard>();
        }
    }

    public int LevelIndex
    {
        get
        {
            return m_levelIndex;
        }
    }

    public bool DontReuseDealerMarkedCards
    {
        get
        {
            return m_dontReuseDealerMarkedCards;
        }
    }

    /// <summary>
    /// Returns the local sets first, then the dungeon size's sets when a size is assigned; null
    /// entries pass through, and callers filter them out.
    /// </summary>
    public IEnumerable<MapLayoutSet> AllMapLayoutSets
    {
        get
        {
            foreach (MapLayoutSet layoutSet in this.LocalMapLayoutSets)
            {
                yield return layoutSet;
            }

            if (this.m_dungeonSize != null)
            {
                foreach (MapLayoutSet dungeonSize in this.m_dungeonSize.MapLayoutSets)
                {
                    yield return dungeonSize;
                }
            }
        }
    }

    /// <summary>
    /// Optional still reserves one companion slot; an enum value not listed here throws.
    /// </summary>
    public int CompanionCardCount
    {
        get
        {
            switch (this.CompanionRequirement)
            {
                case CompanionRequirementType.Optional:
                case CompanionRequirementType.Required:
                    return 1;

                case CompanionRequirementType.Prohibited:
                    return 0;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Without a DungeonSize there is never a last level. Otherwise the size decides, using the
    /// total of unreserved slots across all levels so far.
    /// </summary>
    public bool IsOnLastLevel
    {
        get
        {
            if (this.Size == null)
            {
                return false;
            }

            return this.Size.IsOnLastLevel(this, this.MapSlotRunningTotal);
        }
    }

    public IEnumerable<CardRarityRule> GetRarityRules(DeckType a_type)
    {
        foreach (CardRarityRule rule in RarityRules)
        {
            if (rule.Type == a_type)
            {
                yield return rule;
            }
        }
    }

    /// <summary>
    /// Sums the unreserved slots of every level; for example, levels with 6 and 8 unreserved slots
    /// give 14. The total grows as levels are appended and narrows the layouts that
    /// GetMapLayoutData accepts.
    /// </summary>
    public int MapSlotRunningTotal
    {
        get
        {
            int total = 0;
            foreach (DungeonLevel level in m_dungeonLevels)
            {
                total += level.MapLayoutData.UnreservedSlotDataCount;
            }

            return total;
        }
    }

    /// <summary>
    /// Sources in priority order: the adventure on the player's current adventure card (only when
    /// both a player and a card exist), then the dungeon size, then this dungeon as the last
    /// fallback.
    /// </summary>
    private IEnumerable<IMapLayoutDataSource> MapLayoutDataSources
    {
        get
        {
            Player player = Player.Instance;
            if (player != null)
            {
                AdventureCard adventureCard = player.TrialsData.AdventureCard;
                if (adventureCard != null)
                {
                    yield return adventureCard.Adventure;
                }
            }

            DungeonSize dungeonSize = Size;
            if (dungeonSize != null)
            {
                yield return dungeonSize;
            }

            yield return this;
        }
    }

    /// <summary>
    /// Applies the linked dungeon difficulty once when the component starts, but only when the link
    /// resolves to an asset.
    /// </summary>
    private void Start()
    {
        DungeonDifficulty difficulty = this.Difficulty;
        if (difficulty != null)
        {
            difficulty.Apply();
        }
    }

    /// <summary>
    /// Records the dungeon type and lets the size initialise against this dungeon; call it before
    /// relying on Type or on queries driven by the size.
    /// </summary>
    public void Init(Challenge.DungeonType a_dungeonType)
    {
        m_dungeonType = a_dungeonType;
        if (this.Size != null)
        {
            this.Size.Init(this);
        }
    }

    /// <summary>
    /// Saves the levels (the current one from the live map), the level index, copies of both static
    /// encounter histories, and the size's data when a size exists.
    /// </summary>
    public DungeonData Save()
    {
        DungeonData data = new DungeonData();

        foreach (var dungeonLevelData in this.GetDungeonLevelData())
        {
            data.DungeonLevelData.Add(dungeonLevelData);
        }

        data.LevelIndex = LevelIndex;
        // The histories go into new dictionaries, so encounters after saving do not change the
        // saved data.
        data.DungeonEncounterHistory = new Dictionary<string, int>(Encounter.DungeonEncounterHistory);
        data.LevelEncounterHistory = new Dictionary<string, int>(Encounter.LevelEncounterHistory);

        if (Size != null)
        {
            data.DungeonSizeData = Size.Save();
        }

        return data;
    }

    /// <summary>
    /// Appends the saved levels to any levels already in the list, then restores the index, the
    /// size state and the encounter history.
    /// </summary>
    public void Load(DungeonData a_data)
    {
        foreach (DungeonLevelData dungeonLevelData in a_data.DungeonLevelData)
        {
            EncounterCard exitCardPrefab = null;
            if (dungeonLevelData.ExitCardPrefabData != null)
            {
                // Exit cards are stored as card data and looked up again by id; if the card is
                // missing or is not an EncounterCard, the level's exit stays null.
                exitCardPrefab = CardManager.Instance.GetCardById(dungeonLevelData.ExitCardPrefabData.Id) as EncounterCard;
            }

            DungeonLevel dungeonLevel = new DungeonLevel(dungeonLevelData.MapLayoutData, exitCardPrefab);
            m_dungeonLevels.Add(dungeonLevel);
        }

        m_levelIndex = a_data.LevelIndex;
        if (this.Size != null)
        {
            this.Size.Load(a_data.DungeonSizeData);
        }

        Dictionary<string, int> encounterHistory = Encounter.DungeonEncounterHistory;
        // Merges into the live static history; keys that already exist keep their current count
        // and are not overwritten by the saved one.
        foreach (var kvp in a_data.DungeonEncounterHistory)
        {
            if (!encounterHistory.ContainsKey(kvp.Key))
            {
                encounterHistory.Add(kvp.Key, kvp.Value);
            }
        }

        Dictionary<string, int> levelHistory = Encounter.LevelEncounterHistory;
        foreach (var kvp in a_data.LevelEncounterHistory)
        {
            if (!levelHistory.ContainsKey(kvp.Key))
            {
                levelHistory.Add(kvp.Key, kvp.Value);
            }
        }
    }

    /// <summary>
    /// Returns null when there is no challenge or it is not in progress; EndLevel_BuildNext treats
    /// that as meaning no next level.
    /// </summary>
    public MapLayoutBuildData GetNextMapLayout()
    {
        Challenge challenge = Challenge.Instance;
        if (challenge == null)
        {
            return null;
        }

        if (challenge.Status != Challenge.StatusType.InProgress)
        {
            return null;
        }

        MapLayoutBuildData build = this.GetMapLayoutUsingDataSources();

        return build;
    }

    /// <summary>
    /// The first source that returns a non-null layout wins; the result is null only when every
    /// source declines.
    /// </summary>
    private MapLayoutBuildData GetMapLayoutUsingDataSources()
    {
        foreach (IMapLayoutDataSource mapLayoutDataSource in this.MapLayoutDataSources)
        {
            Fentera.Data.MapLayoutData mapLayoutData = mapLayoutDataSource.GetMapLayoutData(this);
            if (mapLayoutData != null)
            {
                return new MapLayoutBuildData { MapLayoutData = mapLayoutData, Source = mapLayoutDataSource };
            }
        }

        return null;
    }

    /// <summary>
    /// The result is ordered as eligible card-set cards first, then the challenge's player
    /// encounter card data, then its equipment card data.
    /// </summary>
    public List<CardData> CreateStartingDeckData(PlayerCardSet a_cardSet)
    {
        var allData = new List<CardData>();

        foreach (var card in a_cardSet.Cards)
        {
            if (UseCardSetData(card))
            {
                CardData data = card.Save();
                allData.Add(data);
            }
        }

        AddEncounterCardData(allData);
        AddEquipmentCardData(allData);

        return allData;
    }

    /// <summary>
    /// Hidden, encounter and equipment cards are always left out. Companions are left out only when
    /// the player's deck data already holds one with the same id.
    /// </summary>
    bool UseCardSetData(Card a_card)
    {
        if (a_card.CardData.Hidden)
        {
            //Cards that are hidden are meant to be injected into the players' deck
            //or added to their inventory manually,
            //so disregard these cards during the building of a player's deck data.
            return false;
        }

        if (a_card is EncounterCard)
        {
            //Encounter cards have their own identifiers and spawning behavior.
            return false;
        }

        if (a_card is EquipmentCard)
        {
            //Equipment cards have their own identifiers and spawning behavior.
            return false;
        }

        if (a_card is CompanionCard)
        {
            //Companion cards have their own identifiers and spawning behavior.
            //Only one companion at a time can ever be used.
            //Any companion which is specifically loaded by the player
            //should use that instead of any potential companions added via the player's starting card set.
            var companionCardData = Challenge.Instance.PlayerDeckData.CompanionCardData;
            if (companionCardData.Any(c => c.Id == a_card.CardData.Id))
            {
                return false;
            }
        }

        return true;
    }

    public void AddEncounterCardData(List<CardData> a_cardData)
    {
        // Copies the challenge's list before appending its entries to a_cardData, keeping the
        // stored order.
        List<Fentera.Data.CardData> encounterCardData = new List<CardData>(Challenge.Instance.PlayerDeckData.EncounterCardData);
        foreach (var encounterCard in encounterCardData)
        {
            a_cardData.Add(encounterCard);
        }
    }

    public void AddEquipmentCardData(List<CardData> a_cardData)
    {
        List<Fentera.Data.CardData> equipmentCardData = new List<CardData>(Challenge.Instance.PlayerDeckData.EquipmentCardData);
        foreach (var encounterCard in equipmentCardData)
        {
            a_cardData.Add(encounterCard);
        }
    }

    /// <summary>
    /// Fires SimpleEventBeginDungeonLevel, then CardEventBeginDungeonLevel, then OnBeginLevel; each
    /// step starts from the previous trigger's callback.
    /// </summary>
    public void BeginLevel(Action a_callback = null)
    {
        Debug.Log("Beginning Dungeon Level " + this.LevelIndex);

        EventManager.Trigger<SimpleEventBeginDungeonLevel>(Agent.Make(this), (agent) => OnSimpleBeginLevel(a_callback));
    }

    private void OnSimpleBeginLevel(Action a_callback)
    {
        EventManager.Trigger<CardEventBeginDungeonLevel>(Agent.Make(this), (agent) => this.OnBeginLevel(a_callback));
    }

    private void OnBeginLevel(Action a_callback = null)
    {
        // Only on the first level does the map engage its last selected slot, before a_callback
        // runs.
        if (this.LevelIndex == 0)
        {
            Map map = Map.Instance;
            map.EngageSlot(map.LastSelectedSlot);
        }

        if (a_callback != null)
        {
            a_callback();
        }
    }

    /// <summary>
    /// Increments the index before anything else. From here the finished level is LevelIndex - 1,
    /// which EndLevel_Cleanup relies on, and the exit card chosen in AddNewDungeonLevel uses the
    /// new index.
    /// </summary>
    public void EndLevel(EndLevelDelegate a_callback)
    {
        Debug.Log("End Dungeon Level " + this.LevelIndex);

        m_levelIndex += 1;

        if (OnEndLevel != null)
        {
            OnEndLevel(this, () => this.EndLevel_BuildNext(a_callback));
        }
        else
        {
            this.EndLevel_BuildNext(a_callback);
        }
    }

    private void EndLevel_BuildNext(EndLevelDelegate a_callback)
    {
        // With no layout (no active challenge, or every source declined), the callback gets null
        // data and the end-of-level events and cleanup are skipped.
        MapLayoutBuildData data = this.GetNextMapLayout();
        if (data == null)
        {
            a_callback(this, null);
            return;
        }

        // Fires the card event first, then the simple event in EndLevel_Event, then the cleanup;
        // each step starts from the previous trigger's callback.
        EventManager.Trigger<CardEventEndDungeonLevel>((agent) => this.EndLevel_Event(data, a_callback));
    }

    private void EndLevel_Event(MapLayoutBuildData a_mapLayoutBuildData, EndLevelDelegate a_callback)
    {
        EventManager.Trigger<SimpleEventEndDungeonLevel>((agent) => this.EndLevel_Cleanup(a_mapLayoutBuildData, a_callback));
    }

    private void EndLevel_Cleanup(MapLayoutBuildData a_mapLayoutBuildData, EndLevelDelegate a_callback)
    {
        Map map = Map.Instance;

        // Writes the live map back into the finished level, so that level remembers what was left
        // on it.
        var currentDungeonLevel = this.DungeonLevels[this.LevelIndex - 1];
        currentDungeonLevel.MapLayoutData.Clone(map.MapLayout.Save());

        // Blocks map selection before the run-end check and the discard that follow.
        UISelection.BlockSelection(map.SelectableGroup);
        // a_callback is handed to TryEndRun. Only when TryEndRun returns false is the map layout
        // discarded, and the same callback then runs after the discard.
        if (!Player.Instance.TryEndRun(PlayerDeathType.Wounds, () => a_callback(this, a_mapLayoutBuildData)))
        {
            Map.Instance.DiscardMapLayout(new MapDiscard.DiscardData(), () => a_callback(this, a_mapLayoutBuildData));
        }
    }

    /// <summary>
    /// Appends the level first, so CurrentLevel is valid again while the map builds; BeginLevel
    /// runs when the map coroutine finishes and passes a_callback on.
    /// </summary>
    public void NextLevel(MapLayoutBuildData a_mapLayoutBuildData, Action a_callback)
    {
        AddNewDungeonLevel(a_mapLayoutBuildData);

        StartCoroutine(Map.Instance.CreateNextMapLayout(this, false, () => BeginLevel((a_callback))));
    }

    public void AddNewDungeonLevel(MapLayoutBuildData a_mapLayoutBuildData)
    {
        // The exit card comes from the source that produced the layout; when this dungeon is the
        // source, it is taken from its own level-exit list.
        EncounterCard encounterPrefabExit = a_mapLayoutBuildData.Source.GetTransitionCardPrefab(this, a_mapLayoutBuildData.MapLayoutData);
        DungeonLevel dungeonLevel = new DungeonLevel(a_mapLayoutBuildData.MapLayoutData, encounterPrefabExit);

        m_dungeonLevels.Add(dungeonLevel);
    }

    public void EndDungeon()
    {
        // Once SimpleEventEndDungeon completes, the game switches to the GameState_Post state.
        EventManager.Trigger<SimpleEventEndDungeon>((agent) => this.OnEndDungeon());
    }

    private void OnEndDungeon()
    {
        Game.Instance.SetActiveGameState<GameState_Post>();
    }

    public List<DungeonLevelData> GetDungeonLevelData()
    {
        List<DungeonLevelData> allData = new List<DungeonLevelData>();
        foreach (DungeonLevel dungeonLevel in m_dungeonLevels)
        {
            DungeonLevelData data = new DungeonLevelData();

            if (dungeonLevel.ExitCardPrefab != null)
            {
                // Exit cards are saved as card data, and Load looks them up again by id.
                data.ExitCardPrefabData = dungeonLevel.ExitCardPrefab.Save();
            }

            //Only the current level matters in terms of the current map layout
            //The previous levels simply remember what they left behind for returning to that level later on
            if (dungeonLevel != CurrentLevel)
            {
                data.MapLayoutData = new MapLayoutData();
                // Earlier levels are cloned into fresh MapLayoutData objects rather than stored
                // directly.
                data.MapLayoutData.Clone(dungeonLevel.MapLayoutData);
            }
            else
            {
                // The current level's stored layout is refreshed only in EndLevel_Cleanup, so the
                // live map is saved here instead.
                data.MapLayoutData = Map.Instance.MapLayout.Save();
            }

            allData.Add(data);
        }

        return allData;
    }

    public void OnDeckBuilderComplete()
    {
        var menuManager = MenuManager.Instance;
        // Pops the menu stack by the deck builder select-mode menu's priority, then removes the
        // deck builder camera from CardCamera.
        menuManager.Pop(menuManager.DeckBuilderSelectModeMenu.Priority);
        CardCamera.Instance.Remove(CardCamera.Instance.DeckBuilderCamera, 0f);
    }

    public ChanceShuffleDifficulty GetChanceShuffle(ChanceDifficulty a_difficulty)
    {
        ChanceShuffleDifficultyLink difficultyLink;
        // Adds the offset to the requested tier and clamps the sum between Easy and SuperHard, so
        // no offset can select a tier outside that range; for instance, with tiers numbered 0 to
        // 4, tier 2 plus an offset of 3 gives 5, which clamps to SuperHard.
        switch ((ChanceDifficulty) Mathf.Clamp((int)a_difficulty + ChanceDifficultyOffset, (int)ChanceDifficulty.Easy, (int)ChanceDifficulty.SuperHard))
        {
            case ChanceDifficulty.Easy:
                difficultyLink = m_easyChanceShuffleLink;
                break;

            case ChanceDifficulty.Medium:
                difficultyLink = m_mediumChanceShuffleLink;
                break;

            case ChanceDifficulty.Hard:
                difficultyLink = m_hardChanceShuffleLink;
                break;

            case ChanceDifficulty.VeryHard:
                difficultyLink = m_veryHardChanceShuffleLink;
                break;

            case ChanceDifficulty.SuperHard:
                difficultyLink = m_superHardChanceShuffleLink;
                break;

            default:
                throw new NotSupportedException();
        }

        return difficultyLink.Resolve();
    }

    public WheelSpinDifficulty GetWheelSpin(WheelDifficulty a_difficulty)
    {
        WheelSpinDifficultyLink difficultyLink;
        // Uses the same clamped offset mapping as GetChanceShuffle, with WheelDifficultyOffset and
        // the wheel-spin links.
        switch ((WheelDifficulty)Mathf.Clamp((int)a_difficulty + WheelDifficultyOffset, (int)WheelDifficulty.Easy, (int)WheelDifficulty.SuperHard))
        {
            case WheelDifficulty.Easy:
                difficultyLink = m_easyWheelSpinLink;
                break;

            case WheelDifficulty.Medium:
                difficultyLink = m_mediumWheelSpinLink;
                break;

            case WheelDifficulty.Hard:
                difficultyLink = m_hardWheelSpinLink;
                break;

            case WheelDifficulty.VeryHard:
                difficultyLink = m_veryHardWheelSpinLink;
                break;

            case WheelDifficulty.SuperHard:
                difficultyLink = m_superHardWheelSpinLink;
                break;

            default:
                throw new NotSupportedException();
        }

        return difficultyLink.Resolve();
    }

    public static EncounterCard GetTransitionCardPrefab(IEnumerable<EncounterCard> a_cards, int a_levelIndex, OutSelectionMode a_mode)
    {
        // The list is built once, so Count and indexing do not enumerate the resolved links again.
        var cards = a_cards.ToList();

        if (cards.Count > 0)
        {
            switch (a_mode)
            {
                case OutSelectionMode.Random:
                    // Unity's integer Random.Range excludes its upper bound, so any index from 0
                    // to Count - 1 can be picked.
                    return cards[UnityEngine.Random.Range(0, cards.Count)];
                case OutSelectionMode.Sequence:
                    // Wraps by modulo; for example, with 3 cards and level index 4 the result is
                    // card 1.
                    return cards[a_levelIndex % cards.Count];
                default:
                    throw new ArgumentOutOfRangeException("a_mode", a_mode, null);
            }
        }

        // An empty list gives no transition card in either mode.
        return null;
    }

    public IEnumerable<Card> GetCards()
    {
        // The entrance uses an 'as' cast, so a link of the wrong type is skipped as null, while
        // LevelExitCards and DungeonEndCards use Cast, which throws on a wrong type.
        EncounterCard entranceCard = this.EntranceCardPrefab;
        if (entranceCard != null)
        {
            yield return entranceCard;
        }

        foreach (EncounterCard card in this.LevelExitCards)
        {
            if (card != null)
            {
                yield return card;
            }
        }

        foreach (EncounterCard card in this.DungeonEndCards)
        {
            if (card != null)
            {
                yield return card;
            }
        }
    }

    public IEnumerable<ICardHolder> GetCardHolders()
    {
        // Map layout sets act as card holders; null sets are skipped.
        foreach (MapLayoutSet set in this.AllMapLayoutSets)
        {
            if (set != null)
            {
                yield return set;
            }
        }
    }

    public IEnumerable<ICardHolderProxy> GetCardHolderProxies()
    {
        if (this.LevelDecksConfig != null)
        {
            yield return this.LevelDecksConfig;
        }
    }

    public IEnumerable<ITaskHolder> GetTaskHolders()
    {
        // There are no direct task holders; tasks come only through the layout set proxies below.
        yield break;
    }

    public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
    {
        foreach (MapLayoutSet set in this.AllMapLayoutSets)
        {
            if (set != null)
            {
                yield return set;
            }
        }
    }

    public Fentera.Data.MapLayoutData GetMapLayoutData(Dungeon a_dungeon)
    {
        // The slot budget is the challenge's deck card count plus the dungeon's encounter card
        // count.
        int runningDeckCardCount = Challenge.Instance.DecksCardCount + a_dungeon.EncounterCardCount;

        List<Fentera.Data.MapLayoutData> mapLayouts = new List<Fentera.Data.MapLayoutData>();

        foreach (MapLayoutSet localMapLayoutSet in a_dungeon.LocalMapLayoutSets)
        {
            foreach (MapLayoutSet.Entry setEntry in localMapLayoutSet.Entries)
            {
                int setSlotCount = setEntry.Definition.Data.UnreservedSlotDataCount;
                // A layout qualifies only when it has slots and fewer than those still unused; for
                // example, 20 deck cards plus 5 encounters minus 14 used leaves 11, so layouts
                // with 1 to 10 slots qualify.
                if (setSlotCount > 0 && setSlotCount < runningDeckCardCount - a_dungeon.MapSlotRunningTotal)
                {
                    mapLayouts.Add(setEntry.Definition.Data);
                }
            }
        }

        if (mapLayouts.Count == 0)
        {
            // With no qualifying layout the result is null, and no next level is built when the
            // earlier sources also return nothing.
            return null;
        }

        return mapLayouts[UnityEngine.Random.Range(0, mapLayouts.Count)];
    }

    public EncounterCard GetTransitionCardPrefab(Dungeon a_dungeon, Fentera.Data.MapLayoutData a_mapLayoutData)
    {
        // Uses a_dungeon's level-exit cards, current index and exit selection mode rather than
        // this instance's own fields.
        return GetTransitionCardPrefab(a_dungeon.LevelExitCards, a_dungeon.LevelIndex, a_dungeon.LevelExitSelectionMode);
    }
}
