/*
 * Runs one adventure from start to end. Begin starts a coroutine that discards the previous
 * adventure's cards, then hands off through a chain of callbacks: an optional setup encounter,
 * trial selection, trial start encounters, a first-adventure tutorial, encounter and equipment
 * deck building, post-deck-build events, dealing filler and dealer cards, and entering the first
 * dungeon level. End resolves every trial card in one sequence, then fires the completion events.
 * The component also supplies the dungeon with each level's map layout and transition card. Static
 * card lists carry cards from one adventure's End to the next Setup and are saved and loaded as
 * instance ids.
 */
using Fentera;
using Fentera.Data;
using Fentera.UI;
using NodeCanvas.Framework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Adventure : MonoBehaviour, IMapLayoutDataSource, IEncounterSource, ICardHolder
{
    /// <summary>
    /// Cards picked in the previous adventure. At the next Setup, each one is added to
    /// CardsToRecirculate and, if it can circulate, discarded; the list is then cleared.
    /// </summary>
    public static List<Card> LastChosenCards = new List<Card>();
    /// <summary>
    /// Cards waiting to return to the refill container of their stockpile deck. Setup only removes
    /// the entries that CanCirculate allows, so equipped or reserved cards stay listed for a later
    /// adventure. Filler cards are added when they are dealt.
    /// </summary>
    public static List<Card> CardsToRecirculate = new List<Card>();
    /// <summary>
    /// Filled in End from every trial's non-null dealer cards. At the next Setup they are
    /// discarded; once the first level is built, any still in their default container or discard
    /// deck are destroyed, and the list is cleared.
    /// </summary>
    public static List<Card> LastDealerCardInstances = new List<Card>();

    /// <summary>
    /// Asset bundle name of the optional setup encounter. Setup loads it through
    /// m_setupEncounterLoad, and if SetupEncounterPrefab then yields null, every setup encounter
    /// step is skipped.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    [AssetBundleLink(typeof(Encounter), "encounters", true)]
    private string m_setupEncounterPrefab = null;
    /// <summary>
    /// Fallback exit card, used by SetDungeonData when the dungeon data has none; GetCards also
    /// yields it.
    /// </summary>
    [SerializeField]
    [AssetLinkType(typeof(EncounterCard))]
    private CardLink m_exitEncounterCardPrefab = null;
    /// <summary>
    /// Fallback end card, used the same way as the exit card above; GetTransitionCardPrefab hands
    /// it out for the last level.
    /// </summary>
    [SerializeField]
    [AssetLinkType(typeof(EncounterCard))]
    private CardLink m_endEncounterCardPrefab = null;

    /// <summary>
    /// Load state shared by StartPrefabLoad, WaitForPrefabLoad and the SetupEncounterPrefab getter,
    /// so the getter is read only after the wait in Setup.
    /// </summary>
    private Encounter.PrefabLoad m_setupEncounterLoad = new Encounter.PrefabLoad();
    /// <summary>
    /// Moves from DeckBuild (setup encounter created) to Tutorial to Final during setup.
    /// </summary>
    private SetupPhaseType m_setupPhase = SetupPhaseType.DeckBuild;
    /// <summary>
    /// Set to -1 at Setup and raised by one in NextAdventureLevel on each dungeon end-level event,
    /// so the first increment points at map layout set 0.
    /// </summary>
    private int m_levelIndex = -1;
    private AdventureDeckBuilder.Data m_deckBuilderData = null;
    private DungeonData m_dungeonData = null;
    /// <summary>
    /// Replaced with a fresh object at each Setup, and rebuilt from the saved data on Load.
    /// </summary>
    private AdventureTrackingData m_trackingData = new AdventureTrackingData();

    public Encounter SetupEncounterPrefab
    {
        get { return Encounter.ResolveEncounterPrefab(m_setupEncounterPrefab, m_setupEncounterLoad, this); }
    }
    public int LevelIndex
    {
        get { return m_levelIndex; }
    }
    public int RemainingLevels
    {
        // Example: with 3 layout sets, index 2 gives 1, which makes GetTransitionCardPrefab return
        // the end card. Before the first level, index -1 gives 4.
        get { return m_dungeonData.MapLayoutSets.Count - LevelIndex; }
    }
    public SetupPhaseType SetupPhase
    {
        get { return m_setupPhase; }
    }
    public Trial Trial
    {
        get { return GetComponent<Trial>(); }
    }
    public AdventureTrackingData TrackingData
    {
        get { return m_trackingData; }
    }
    private bool CanProgress
    {
        get { return LevelIndex < m_dungeonData.MapLayoutSets.Count; }
    }

    public delegate void AdventureDelegate(Adventure a_adventure);
    public delegate void TrialDelegate(Adventure a_adventure, Trial a_trial);
    /// <summary>
    /// Raised from OptionalTrialProgressUpdated for non-adventure trial cards that End subscribed.
    /// </summary>
    public static TrialDelegate OnOptionalTrialProgressUpdated = null;
    /// <summary>
    /// Raised in End_CardEvent, before OnAdventureEnd, and only when the player can continue the
    /// run.
    /// </summary>
    public static AdventureDelegate OnAdventureComplete = null;
    public static AdventureDelegate OnAdventureEnd = null;

    public enum SetupPhaseType
    {
        DeckBuild,
        Final,
        Tutorial,
    }

    /// <summary>
    /// Per-adventure configuration. It is either passed in by SetDungeonData or rebuilt by Load,
    /// which restores only layout sets, end/exit cards and their names, so dealer and filler lists
    /// are empty after a load.
    /// </summary>
    public class DungeonData
    {
        /// <summary>
        /// A trial and the pool of prefabs it makes dealer cards from. CreateDealerCards removes
        /// each prefab it picks, so the pool shrinks as cards are dealt.
        /// </summary>
        public class DealerCardData
        {
            public Trial Trial = null;
            public List<Card> CardPrefabs = new List<Card>();
        }

        public List<MapLayoutSet> MapLayoutSets = new List<MapLayoutSet>();
        /// <summary>
        /// Number of optional picks attempted in Setup_DealerCards; each attempt adds at most one
        /// card.
        /// </summary>
        public int OptionalDealerCardLimit = 0;
        public List<DealerCardData> DealerCardPrefabs = new List<DealerCardData>();
        public List<DealerCardData> OptionalDealerCardPrefabs = new List<DealerCardData>();
        public EncounterCard EndEncounterCardPrefab = null;
        public EncounterCard ExitEncounterCardPrefab = null;
        public List<Card> FillerCards = new List<Card>();
        public List<StringLink> EndEncounterNames = new List<StringLink>();
        public List<StringLink> ExitEncounterNames = new List<StringLink>();
    }

    private void Awake()
    {
        // Binds this component's blackboard-linked fields to the Blackboard on the same object.
        BBParameter.SetBBFields(this, GetComponent<Blackboard>());
    }

    private void OnDestroy()
    {
        // End adds this handler and End_Resolved removes it; removing it here too covers the
        // component being destroyed in between.
        PlayerTrials.OnUnequip -= OnTrialCardUnequipped;
    }

    /// <summary>
    /// Clears the static lists, which otherwise outlive any Adventure instance.
    /// </summary>
    public static void StaticReset()
    {
        LastChosenCards.Clear();
        CardsToRecirculate.Clear();
        LastDealerCardInstances.Clear();
    }

    /// <summary>
    /// Non-equippable cards can always circulate; equippable ones cannot while equipped or
    /// reserved.
    /// </summary>
    public static bool CanCirculate(Card a_card)
    {
        IEquippableCard equippableCard = a_card as IEquippableCard;
        if (equippableCard != null)
        {
            if (equippableCard.IsEquipped)
                return false;
            if (equippableCard.IsReserved)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Rejects a trial card whose companion type bits overlap the current companion's mask.
    /// Example: 0b0110 &amp; 0b0100 = 0b0100, which is non-zero, so the card is rejected. With no
    /// companion, every card passes.
    /// </summary>
    public static bool CanUseTrialCard(TrialCard a_card)
    {
        CompanionCard companionCard = Player.Instance.CompanionCard;
        if (companionCard != null && (a_card.CompanionType & companionCard.CompanionTypeMask) != 0)
            return false;

        return true;
    }

    /// <summary>
    /// Captures the level index, layout set ids, end/exit card ids and name keys, the three static
    /// lists as instance ids, and the tracking data. Dealer card pools and filler cards are not
    /// stored. Only LastDealerCardInstances is checked for null entries.
    /// </summary>
    public AdventureData Save()
    {
        AdventureData data = new AdventureData();

        data.LevelIndex = LevelIndex;
        data.MapLayoutSets = new List<string>();
        if (m_dungeonData != null)
        {
            for (int i = 0; i < m_dungeonData.MapLayoutSets.Count; ++i)
                data.MapLayoutSets.Add(m_dungeonData.MapLayoutSets[i].Id);

            if (m_dungeonData.EndEncounterCardPrefab != null)
                data.EndEncounterCardPrefab = m_dungeonData.EndEncounterCardPrefab.CardData.Id;

            for (int i = 0; i < m_dungeonData.EndEncounterNames.Count; ++i)
            {
                StringLink link = m_dungeonData.EndEncounterNames[i];
                data.EndEncounterNameKeys.Add(link.Key);
            }

            if (m_dungeonData.ExitEncounterCardPrefab != null)
                data.ExitEncounterCardPrefab = m_dungeonData.ExitEncounterCardPrefab.CardData.Id;

            for (int i = 0; i < m_dungeonData.ExitEncounterNames.Count; ++i)
            {
                StringLink link = m_dungeonData.ExitEncounterNames[i];
                data.ExitEncounterNameKeys.Add(link.Key);
            }
        }
        else
        {
            // Without dungeon data, the card ids are set to null and the name key lists are left
            // as AdventureData creates them.
            data.EndEncounterCardPrefab = null;
            data.ExitEncounterCardPrefab = null;
        }

        for (int i = 0; i < LastChosenCards.Count; ++i)
        {
            Card chosenCard = LastChosenCards[i];
            data.LastChosenCards.Add(chosenCard.CardData.InstanceId);
        }

        for (int i = 0; i < CardsToRecirculate.Count; ++i)
        {
            Card card = CardsToRecirculate[i];
            data.CardsToRecirculate.Add(card.CardData.InstanceId);
        }

        // Stores a new tracking object built from the current one, not the live field.
        data.TrackingData = new AdventureTrackingData(m_trackingData);

        for (int i = 0; i < LastDealerCardInstances.Count; ++i)
        {
            Card card = LastDealerCardInstances[i];
            if (card != null)
                data.LastDealerCardInstances.Add(card.CardData.InstanceId);
        }

        return data;
    }

    /// <summary>
    /// Does nothing for null data. Otherwise it rebuilds dungeon data from ids and appends restored
    /// cards to the static lists without clearing them first; instance ids that resolve to no card
    /// are dropped. It ends by subscribing the same dungeon and map handlers that Setup adds.
    /// </summary>
    public void Load(AdventureData a_data)
    {
        if (a_data != null)
        {
            m_levelIndex = a_data.LevelIndex;
            m_dungeonData = new DungeonData();

            m_dungeonData.MapLayoutSets = new List<MapLayoutSet>();
            for (int i = 0; i < a_data.MapLayoutSets.Count; ++i)
            {
                MapLayoutSet mapLayoutSet = AssetManager.Instance.MapLayoutSets.GetById(a_data.MapLayoutSets[i]);
                m_dungeonData.MapLayoutSets.Add(mapLayoutSet);
            }

            AssetManager.AssetLibrary<Card> cardsLibrary = AssetManager.Instance.Cards;

            // The as cast gives null when the id's card is not an EncounterCard. Unlike
            // SetDungeonData, there is no fallback to the serialized links here.
            m_dungeonData.EndEncounterCardPrefab = cardsLibrary.GetById(a_data.EndEncounterCardPrefab) as EncounterCard;
            for (int i = 0; i < a_data.EndEncounterNameKeys.Count; ++i)
            {
                string key = a_data.EndEncounterNameKeys[i];
                m_dungeonData.EndEncounterNames.Add(new StringLink(key));
            }

            m_dungeonData.ExitEncounterCardPrefab = cardsLibrary.GetById(a_data.ExitEncounterCardPrefab) as EncounterCard;
            for (int i = 0; i < a_data.ExitEncounterNameKeys.Count; ++i)
            {
                string key = a_data.ExitEncounterNameKeys[i];
                m_dungeonData.ExitEncounterNames.Add(new StringLink(key));
            }

            for (int i = 0; i < a_data.LastChosenCards.Count; ++i)
            {
                string cardInstanceId = a_data.LastChosenCards[i];
                Card card = Card.GetCardInstanceByInstanceId(cardInstanceId);
                if (card != null)
                    LastChosenCards.Add(card);
            }

            for (int i = 0; i < a_data.CardsToRecirculate.Count; ++i)
            {
                string cardInstanceId = a_data.CardsToRecirculate[i];
                Card card = Card.GetCardInstanceByInstanceId(cardInstanceId);
                if (card != null)
                    CardsToRecirculate.Add(card);
            }

            m_trackingData = new AdventureTrackingData(a_data.TrackingData);

            for (int i = 0; i < a_data.LastDealerCardInstances.Count; ++i)
            {
                string cardInstanceId = a_data.LastDealerCardInstances[i];
                Card card = Card.GetCardInstanceByInstanceId(cardInstanceId);
                if (card != null)
                    LastDealerCardInstances.Add(card);
            }

            Challenge.Instance.Dungeon.OnEndLevel += OnDungeonEndLevel;
            Map.Instance.OnFillExitSlot += OnMapFillExitSlot;
        }
    }

    /// <summary>
    /// Setup_ChooseTrials writes the adventure card into this data, and both deck builder steps
    /// read it, so it must be set before Begin reaches them.
    /// </summary>
    public void SetDeckBuilderData(AdventureDeckBuilder.Data a_data)
    {
        m_deckBuilderData = a_data;
    }

    /// <summary>
    /// Keeps the passed object itself, so later draining of its dealer prefab pools in
    /// Setup_DealerCards changes the caller's data too. Missing end/exit cards are filled from the
    /// serialized links, and the layout set names are logged.
    /// </summary>
    public void SetDungeonData(DungeonData a_data)
    {
        string debugLog = "Adventure Setting Dungeon Data";

        m_dungeonData = a_data;

        string mapLayoutsString = "MapLayoutSets:";
        for (int i = 0; i < m_dungeonData.MapLayoutSets.Count; ++i)
        {
            MapLayoutSet mapLayoutSet = m_dungeonData.MapLayoutSets[i];
            mapLayoutsString += "\n" + mapLayoutSet.name;
        }

        if (m_dungeonData.EndEncounterCardPrefab == null)
        {
            EncounterCard card = m_endEncounterCardPrefab.Resolve() as EncounterCard;
            m_dungeonData.EndEncounterCardPrefab = card;
        }

        if (m_dungeonData.ExitEncounterCardPrefab == null)
        {
            EncounterCard card = m_exitEncounterCardPrefab.Resolve() as EncounterCard;
            m_dungeonData.ExitEncounterCardPrefab = card;
        }

        debugLog += mapLayoutsString;
        Debug.Log(debugLog);
    }

    /// <summary>
    /// a_callback runs once the whole setup chain finishes, after the first dungeon level is
    /// entered.
    /// </summary>
    public void Begin(AdventureCard a_card, System.Action a_callback)
    {
        Debug.Log("Beginning Adventure");

        StartCoroutine(Setup(a_card, a_callback));
    }

    private IEnumerator Setup(AdventureCard a_card, System.Action a_callback)
    {
        // Fresh tracking data for each new adventure.
        m_trackingData = new AdventureTrackingData();

        // Reset dungeon leveling
        m_levelIndex = -1;

        // Auto-refill is turned off on both decks while previous cards are discarded; the original
        // values are saved and restored afterwards.
        CardContainer encounterDeck = DeckManager.Instance.EncounterDeck;
        bool isEncounterAutoRefill = encounterDeck.AutoRefill;
        encounterDeck.AutoRefill = false;

        CardContainer equipmentDeck = DeckManager.Instance.EquipmentDeck;
        bool isEquipmentAutoRefill = equipmentDeck.AutoRefill;
        equipmentDeck.AutoRefill = false;

        // Lets OnMapFillExitSlot give exit and end cards a random title when the map places them.
        Map.Instance.OnFillExitSlot += OnMapFillExitSlot;
        {
            // Do the Stockpile deals first, as they are rearranged on the map only
            List<Card> stockpileCardsToDiscard = new List<Card>();
            // Iterates backwards so RemoveAt does not shift entries that are still unvisited.
            for (int i = CardsToRecirculate.Count - 1; i >= 0; --i)
            {
                Card card = CardsToRecirculate[i];
                if (CanCirculate(card))
                {
                    stockpileCardsToDiscard.Add(card);
                    CardsToRecirculate.RemoveAt(i);
                }
            }
            // Sends each card to the refill container of the stockpile deck for its type, with the
            // whole batch capped at one second. This discard is not waited on.
            if (stockpileCardsToDiscard.Count > 0)
            {
                CardBatchDeal.Data discardData = new CardBatchDeal.Data
                {
                    Cards = stockpileCardsToDiscard,
                    GetContainer = (Card c) => DeckManager.Instance.GetStockpileDeck(c.CardType).RefillContainer,
                    MaxTotalDuration = 1f,
                };
                Card.Discard(discardData);
            }

            // Then the chosen cards (trials and their dealer cards), as they are placed next to eachother
            List<Card> cardsToDiscard = new List<Card>();

            // Every chosen card is queued for recirculation, even the ones discarded now, so the
            // next Setup sends it on to its stockpile's refill container.
            for (int i = 0; i < LastChosenCards.Count; ++i)
            {
                Card chosenCard = LastChosenCards[i];
                CardsToRecirculate.Add(chosenCard);
                if (CanCirculate(chosenCard))
                    cardsToDiscard.Add(chosenCard);
            }

            for (int i = 0; i < LastDealerCardInstances.Count; ++i)
            {
                Card card = LastDealerCardInstances[i];
                if (CanCirculate(card))
                    cardsToDiscard.Add(card);
            }

            if (cardsToDiscard.Count > 0)
            {
                CardBatchDeal.Data discardData = new CardBatchDeal.Data
                {
                    Cards = cardsToDiscard,
                };
                // Polls once per frame until this discard reports Done before restoring
                // auto-refill.
                CardBatchDeal discard = Card.Discard(discardData);
                while (!discard.Done)
                    yield return null;
            }

            LastChosenCards.Clear();
        }

        encounterDeck.AutoRefill = isEncounterAutoRefill;
        equipmentDeck.AutoRefill = isEquipmentAutoRefill;

        // Trial is read with GetComponent on this object each time it is accessed.
        Trial.InitObjective();

        // See if we have a special deck building encounter.
        Encounter.StartPrefabLoad(m_setupEncounterPrefab, m_setupEncounterLoad);
        yield return StartCoroutine(Encounter.WaitForPrefabLoad(m_setupEncounterLoad));

        Encounter prefab = SetupEncounterPrefab;
        // The setup encounter shares this object's blackboard and nests the adventure card's
        // strings. The same instance is reused by the tutorial and final phases, and it is
        // destroyed in Setup_Dungeon.
        if (prefab != null)
        {
            m_setupPhase = SetupPhaseType.DeckBuild;
            Encounter setupEncounter = Instantiate(prefab);
            setupEncounter.blackboard = GetComponent<Blackboard>();
            setupEncounter.StringLibrary.AddNestedLibrary(a_card.StringLibrary);

            CardTableManager.Instance.EncounterPanel.AttachEncounter(setupEncounter);
            setupEncounter.Begin(a_card, () =>
            {
                Setup_ChooseTrials(a_card, setupEncounter, a_callback);
            });
        }
        else
        {
            Setup_ChooseTrials(a_card, null, a_callback);
        }
    }

    /// <summary>
    /// With a companion present, trial cards whose companion type overlaps its mask are removed
    /// from the trial deck and destroyed, walking backwards for safe removal.
    /// </summary>
    private void Setup_ChooseTrials(AdventureCard a_card, Encounter a_setupEncounter, System.Action a_callback)
    {
        // Go through the trial deck, removing any trial cards that don't apply now (one with the helper)
        CompanionCard companionCard = Player.Instance.CompanionCard;
        if (companionCard != null)
        {
            CardContainer trialDeck = DeckManager.Instance.TrialDeck;
            for (int i = trialDeck.Cards.Count - 1; i >= 0; --i)
            {
                TrialCard trialCard = trialDeck.Cards[i] as TrialCard;
                if (trialCard != null && !CanUseTrialCard(trialCard))
                {
                    trialDeck.RemoveCard(trialCard);
                    Destroy(trialCard.gameObject);
                }
            }
        }

        // The setup encounter comes off the encounter panel before the trial builder UI opens.
        if (a_setupEncounter != null)
            CardTableManager.Instance.EncounterPanel.DetachEncounter(a_setupEncounter);

        m_deckBuilderData.AdventureCard = a_card;
        UI3D.Instance.AdventureDeckBuilder.BuildTrials(m_deckBuilderData, () =>
        {
            Setup_StartTrials(a_card, a_setupEncounter, a_callback);
        });
    }

    /// <summary>
    /// Builds one start-encounter step per chosen trial card and runs them as one sequence.
    /// </summary>
    private void Setup_StartTrials(AdventureCard a_card, Encounter a_setupEncounter, System.Action a_callback)
    {
        Voice.Instance.PostTrigger(Voice.Trigger.AdventureStart, Player.Instance.TrialsData.AdventureCard);

        List<ISequencable> callbackSequenceList = new List<ISequencable>();
        List<TrialCard> trialCards = Player.Instance.TrialsData.TrialCards;
        for (int i = 0; i < trialCards.Count; ++i)
        {
            var startEncounter = new TrialCard.StartEncounterSequencable(trialCards[i]);
            callbackSequenceList.Add(startEncounter);
        }

        Sequence.Begin(callbackSequenceList, () =>
        {
            Setup_Tutorial(a_card, a_setupEncounter, a_callback);
        });
    }

    /// <summary>
    /// The setup encounter runs a second time only when no adventure has been completed yet and a
    /// setup encounter exists; otherwise it goes straight to deck building.
    /// </summary>
    private void Setup_Tutorial(AdventureCard a_card, Encounter a_setupEncounter, System.Action a_callback)
    {
        m_setupPhase = SetupPhaseType.Tutorial;

        if (Challenge.Instance.AdventuresTrackingData.CompletedAdventures.Count == 0 && a_setupEncounter != null)
        {
            CardTableManager.Instance.EncounterPanel.AttachEncounter(a_setupEncounter);
            a_setupEncounter.Begin(a_card, () =>
            {
                Setup_DeckBuild(a_card, a_setupEncounter, a_callback);
            });
        }
        else
        {
            Setup_DeckBuild(a_card, a_setupEncounter, a_callback);
        }
    }

    private void Setup_DeckBuild(AdventureCard a_card, Encounter a_setupEncounter, System.Action a_callback)
    {
        // Detaches whenever a setup encounter exists, whether or not the tutorial branch attached
        // it.
        if (a_setupEncounter != null)
            CardTableManager.Instance.EncounterPanel.DetachEncounter(a_setupEncounter);

        UI3D.Instance.AdventureDeckBuilder.BuildEncountersAndEquipment(m_deckBuilderData, () =>
        {
            Setup_PostDeckBuild_CardEvent(a_card, a_setupEncounter, a_callback);
        });
    }

    private void Setup_PostDeckBuild_CardEvent(AdventureCard a_card, Encounter a_setupEncounter, System.Action a_callback)
    {
        // The card event must finish before the simple event in Setup_PostDeckBuild_SimpleEvent
        // fires, and only then does the final phase start.
        EventManager.Trigger<CardEventOnAdventurePostDeckBuild>(Agent.Make(this), (_) =>
        {
            Setup_PostDeckBuild_SimpleEvent(a_card, a_setupEncounter, a_callback);
        });
    }

    private void Setup_PostDeckBuild_SimpleEvent(AdventureCard a_card, Encounter a_setupEncounter, System.Action a_callback)
    {
        EventManager.Trigger<SimpleEventOnAdventurePostDeckBuild>(Agent.Make(this), (_) =>
        {
            Setup_FinalPhase(a_card, a_setupEncounter, a_callback);
        });
    }

    /// <summary>
    /// In the final phase, the setup encounter continues through RunBehaviour instead of a second
    /// Begin.
    /// </summary>
    private void Setup_FinalPhase(AdventureCard a_card, Encounter a_setupEncounter, System.Action a_callback)
    {
        m_setupPhase = SetupPhaseType.Final;

        if (a_setupEncounter != null)
        {
            a_setupEncounter.RunBehaviour(a_card, () =>
            {
                Setup_DealerCards(a_setupEncounter, a_callback);
            });

        }
        else
        {
            Setup_DealerCards(a_setupEncounter, a_callback);
        }
    }

    /// <summary>
    /// First deals the dungeon's filler cards to their default containers without waiting, and
    /// queues them for recirculation. It then builds the dealer cards, hands them to the deck
    /// tamperer, and continues to Setup_Dungeon when the tamper coroutine calls back. Deal music
    /// pushed here is popped in Setup_FirstAdventureLevel.
    /// </summary>
    private void Setup_DealerCards(Encounter a_setupEncounter, System.Action a_callback)
    {
        AdventureDeckBuilder deckBuilder = UI3D.Instance.AdventureDeckBuilder;
        MusicManager.Instance.Push(deckBuilder.DealMusic, false);
        
        // Add the dungeon filler cards
        List<Card> cardsInstances = new List<Card>();
        for (int i = 0; i < m_dungeonData.FillerCards.Count; ++i)
        {
            Card card = m_dungeonData.FillerCards[i];
            cardsInstances.Add(card);
            CardsToRecirculate.Add(card);
        }

        CardBatchDeal.Data cardInstanceDealData = new CardBatchDeal.Data
        {
            Cards = cardsInstances,
            GetContainer = DeckManager.Instance.GetDefaultContainer,
        };
        Card.Deal(cardInstanceDealData);

        // Select the dealer cards to use
        DeckTamperer deckTamperer = CardTableManager.Instance.DeckTamperer;
        List<Card> dealerCards = new List<Card>();

        // Copies only the list; the DealerCardData entries are shared, so their prefab pools in
        // m_dungeonData are drained.
        List<DungeonData.DealerCardData> defaultDealerCardPrefabs = new List<DungeonData.DealerCardData>(m_dungeonData.DealerCardPrefabs);
        for (int i = 0; i < defaultDealerCardPrefabs.Count; ++i)
        {
            DungeonData.DealerCardData prefabData = defaultDealerCardPrefabs[i];
            // Asking for the full pool count uses every prefab of each default entry, in random
            // order.
            foreach (Card dealerCard in CreateDealerCards(prefabData, deckTamperer.DeckChangesDeck, prefabData.CardPrefabs.Count))
                dealerCards.Add(dealerCard);
        }

        List<DungeonData.DealerCardData> optionalDealerCardPrefabs = new List<DungeonData.DealerCardData>(m_dungeonData.OptionalDealerCardPrefabs);
        // A pick that yields no card still counts toward the limit. Example: limit 2, entries A (1
        // prefab) and B (0 prefabs). If B is picked first, it is removed; A is then picked, giving
        // 1 card in total. A successful entry stays in the list and can be picked again.
        for (int i = 0; i < m_dungeonData.OptionalDealerCardLimit && optionalDealerCardPrefabs.Count > 0; ++i)
        {
            int index = UnityEngine.Random.Range(0, optionalDealerCardPrefabs.Count);
            DungeonData.DealerCardData prefabData = optionalDealerCardPrefabs[index];

            bool hasValidCards = false;
            foreach (Card dealerCard in CreateDealerCards(prefabData, deckTamperer.DeckChangesDeck, 1))
            {
                dealerCards.Add(dealerCard);
                hasValidCards = true;
            }
            
            // If the data didnt include any valid cards, remove it from the list and try again
            if (!hasValidCards)
                optionalDealerCardPrefabs.RemoveAt(index);
        }

        DeckTamperer.TamperData deckTamper = new DeckTamperer.TamperData
        {
            Cards = dealerCards,
            GetTargetContainer = DeckManager.Instance.GetDefaultContainer,
        };
        // Dealer cards are queued here and moved only when Tamper runs below.
        deckTamperer.EnqueueTamperData(deckTamper);

        // Move them into place, saving the Dealer Cards to display later.
        StartCoroutine(deckTamperer.Tamper(true, DeckTamperer.TamperType.Default, () =>
        {
          Setup_Dungeon(a_setupEncounter, a_callback);
        }));
    }

    /// <summary>
    /// Lazy iterator: a card is created only when the caller's foreach asks for the next one. It
    /// stops early once the pool is empty, so it can yield fewer than a_num cards.
    /// </summary>
    private IEnumerable<Card> CreateDealerCards(DungeonData.DealerCardData a_dealerCardData, CardContainer a_container, int a_num)
    {
        for (int i = 0; i < a_num && a_dealerCardData.CardPrefabs.Count > 0; ++i)
        {
            int index = UnityEngine.Random.Range(0, a_dealerCardData.CardPrefabs.Count);
            Card cardPrefab = a_dealerCardData.CardPrefabs[index];
            a_dealerCardData.CardPrefabs.RemoveAt(index); // Removing so we select different ones the next time around

            // The card is created by the trial that owns this pool, into the given container.
            Card card = a_dealerCardData.Trial.CreateDealerCard(cardPrefab, a_container);
            yield return card;
        }
    }

    /// <summary>
    /// Sorts the encounter deck, strips the even-distribution sort component from every trial's
    /// dealer cards, and destroys the setup encounter. It then subscribes the level handler before
    /// asking the dungeon to end its current level.
    /// </summary>
    private void Setup_Dungeon(Encounter a_setupEncounter, System.Action a_callback)
    {
        CardContainer encounterDeck = DeckManager.Instance.EncounterDeck;
        encounterDeck.Sort();

        List<TrialCard> trialCards = Player.Instance.TrialsData.TrialCards;
        for (int i = 0; i < trialCards.Count; ++i)
        {
            TrialCard trialCard = trialCards[i];
            for (int j = 0; j < trialCard.Trial.DealerCardInstances.Count; ++j)
            {
                Card card = trialCard.Trial.DealerCardInstances[j];
                if (card != null) // Some decks will include less cards than the trial defines, and will be null
                {
                    CardSortMethodEvenlyDistribute evenlyDistribute = card.GetComponent<CardSortMethodEvenlyDistribute>();
                    Destroy(evenlyDistribute);
                }
            }
        }

        if (a_setupEncounter != null)
            Destroy(a_setupEncounter.gameObject);

        Dungeon dungeon = Challenge.Instance.Dungeon;
        dungeon.OnEndLevel += OnDungeonEndLevel;
        dungeon.EndLevel((d, m) =>
        {
            // The dungeon passes itself and the layout build data for the next level.
            Setup_FirstAdventureLevel(d, m, a_callback);
        });
    }

    /// <summary>
    /// Destroys last adventure's dealer cards that are still in their default container or discard
    /// deck. Cards found elsewhere stay where they are, but the list is cleared either way. Null
    /// build data calls a_callback directly, skipping Setup_Complete and its music and voice steps.
    /// </summary>
    private void Setup_FirstAdventureLevel(Dungeon a_dungeon, Dungeon.MapLayoutBuildData a_mapLayoutBuildData, System.Action a_callback)
    {
        DeckManager deckManager = DeckManager.Instance;
        for (int i = 0; i < LastDealerCardInstances.Count; ++i)
        {
            Card card = LastDealerCardInstances[i];
            if (card != null)
            {
                if (card.Container == deckManager.GetDefaultContainer(card) || card.Container == deckManager.GetDiscardDeck(card))
                {
                    card.Container.ReleaseCard(card);
                    Destroy(card.gameObject);
                }
            }
        }
        LastDealerCardInstances.Clear();

        MusicManager.Instance.Pop(UI3D.Instance.AdventureDeckBuilder.DealMusic);

        if (a_mapLayoutBuildData != null)
        {
            a_dungeon.NextLevel(a_mapLayoutBuildData, () =>
            {
                Setup_Complete(a_callback);
            });
        }
        else
        {
            a_callback.Invoke();
        }
    }

    /// <summary>
    /// Pops the deck builder music and posts the ready voice trigger. The callback is null-checked
    /// here.
    /// </summary>
    private void Setup_Complete(System.Action a_callback)
    {
        MusicManager.Instance.Pop(UI3D.Instance.AdventureDeckBuilder.Music);
        Voice.Instance.PostTrigger(Voice.Trigger.AdventureReady);

        if (a_callback != null)
            a_callback.Invoke();
    }

    /// <summary>
    /// The level index is raised before the dungeon's callback runs, so the next GetMapLayoutData
    /// reads the new level.
    /// </summary>
    private void OnDungeonEndLevel(Dungeon a_dungeon, System.Action a_callback)
    {
        NextAdventureLevel(a_callback);
    }

    private void NextAdventureLevel(System.Action a_callback)
    {
        ++m_levelIndex;
        a_callback.Invoke();
    }

    /// <summary>
    /// Adds the unequip handler, copies each trial's non-null dealer cards into
    /// LastDealerCardInstances, and queues a resolve step per trial card. Adventure cards also get
    /// resolved card and simple events, queued after their resolve step. Other trial cards get the
    /// progress handler instead. The whole sequence continues to End_Resolved.
    /// </summary>
    public void End(System.Action a_callback)
    {
        Debug.Log("Ending Adventure");

        PlayerTrials.OnUnequip += OnTrialCardUnequipped;

        List<ISequencable> callbackSequenceList = new List<ISequencable>();
        {
            List<TrialCard> trialCards = Player.Instance.TrialsData.TrialCards;
            for (int i = 0; i < trialCards.Count; ++i)
            {
                TrialCard trialCard = trialCards[i];
                for (int j = 0; j < trialCard.Trial.DealerCardInstances.Count; ++j)
                {
                    Card card = trialCard.Trial.DealerCardInstances[j];
                    if (card != null)
                        LastDealerCardInstances.Add(card);
                }

                TrialCard.ResolveEncounterSequencable resolve = new TrialCard.ResolveEncounterSequencable(trialCard);
                callbackSequenceList.Add(resolve);

                if (trialCard is AdventureCard)
                {
                    Agent otherAgent = Agent.Make(trialCard);
                    CardEventSequencable<CardEventOnAdventureResolved> cardEvent = new CardEventSequencable<CardEventOnAdventureResolved>(otherAgent);
                    SimpleEventSequencable<SimpleEventOnAdventureResolved> simpleEvent = new SimpleEventSequencable<SimpleEventOnAdventureResolved>(otherAgent);

                    callbackSequenceList.Add(cardEvent);
                    callbackSequenceList.Add(simpleEvent);
                }
                else
                {
                    // Removed again if the card is unequipped while OnTrialCardUnequipped is
                    // subscribed, which is from here until End_Resolved.
                    trialCard.OnTrialProgressUpdated += OptionalTrialProgressUpdated;
                }
            }
        }

        Sequence.Begin(callbackSequenceList, () =>
        {
            End_Resolved(a_callback);
        });
    }

    /// <summary>
    /// Drops the handlers added by Setup, Load and End, with null guards on the Challenge and Map
    /// singletons. When the run cannot continue, the completion events are skipped and only the
    /// callback runs.
    /// </summary>
    private void End_Resolved(System.Action a_callback)
    {
        PlayerTrials.OnUnequip -= OnTrialCardUnequipped;

        Challenge challenge = Challenge.Instance;
        if (challenge != null)
            challenge.Dungeon.OnEndLevel -= OnDungeonEndLevel;

        if (Map.Instance != null)
            Map.Instance.OnFillExitSlot -= OnMapFillExitSlot;

        if (Player.Instance.CanContinueRun())
            End_CardEvent(a_callback);
        else
            End_Callback(a_callback);
    }

    /// <summary>
    /// The voice plays unless the trial failed, but both static delegates fire either way, followed
    /// by the card event, then the simple event, then the callback.
    /// </summary>
    private void End_CardEvent(System.Action a_callback)
    {
        if (Trial.Status != Trial.StatusType.Failure)
            Voice.Instance.PostTrigger(Voice.Trigger.AdventureComplete);

        if (OnAdventureComplete != null)
            OnAdventureComplete(this);

        if (OnAdventureEnd != null)
            OnAdventureEnd(this);

        // Send the card event for completing an adventure
        EventManager.Trigger<CardEventOnAdventureEnd>(Agent.Make(this), (_) =>
        {
            End_SimpleEvent(a_callback);
        });
    }

    private void End_SimpleEvent(System.Action a_callback)
    {
        EventManager.Trigger<SimpleEventOnAdventureEnd>(Agent.Make(this), (_) =>
        {
            End_Callback(a_callback);
        });
    }

    private void End_Callback(System.Action a_callback)
    {
        if (a_callback != null)
            a_callback.Invoke();
    }

    /// <summary>
    /// Each update that arrives while the trial's status is Success adds one to the completed
    /// optional trial count.
    /// </summary>
    private void OptionalTrialProgressUpdated(TrialCard a_card)
    {
        if (a_card.Trial.Status == Trial.StatusType.Success)
            ++m_trackingData.CompletedOptionalTrialsCount;

        if (OnOptionalTrialProgressUpdated != null)
            OnOptionalTrialProgressUpdated(this, a_card.Trial);
    }

    private void OnTrialCardUnequipped(TrialCard a_card)
    {
        a_card.OnTrialProgressUpdated -= OptionalTrialProgressUpdated;
    }

    /// <summary>
    /// Matches by card data id against the dungeon's prefabs. Exit is checked first, so if both
    /// prefabs share an id, the exit names are used. Any other card is left unchanged.
    /// </summary>
    private void OnMapFillExitSlot(Card a_card)
    {
        EncounterCard exit = m_dungeonData.ExitEncounterCardPrefab;
        EncounterCard end = m_dungeonData.EndEncounterCardPrefab;
        if (exit != null && a_card.CardData.Id == exit.CardData.Id)
            SetExitCardTitle(a_card, m_dungeonData.ExitEncounterNames);
        else if (end != null && a_card.CardData.Id == end.CardData.Id)
            SetExitCardTitle(a_card, m_dungeonData.EndEncounterNames);
    }

    /// <summary>
    /// A null or empty list leaves the card's title as it is.
    /// </summary>
    private void SetExitCardTitle(Card a_card, List<StringLink> a_titles)
    {
        if (a_titles != null && a_titles.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, a_titles.Count);
            StringLink titleLink = a_titles[index];
            a_card.SetOverrideTitle(titleLink);
        }
    }

    /// <summary>
    /// LevelIndex must be between 0 and the set count minus 1 here. The set is fixed per level,
    /// while the layout inside it is chosen at random.
    /// </summary>
    public MapLayoutData GetMapLayoutData(Dungeon a_dungeon)
    {
        MapLayoutSet mapLayoutSet = m_dungeonData.MapLayoutSets[LevelIndex]; // Get correct level
        int index = UnityEngine.Random.Range(0, mapLayoutSet.Entries.Count); // Random Map from set

        MapLayoutSet.Entry entry = mapLayoutSet.Entries[index];
        Debug.Log("Adventure Building Level Using " + entry.Definition.name + " MapLayout");

        return entry.Definition.Data;
    }

    /// <summary>
    /// Returns the end card on the last level or when the quick-adventure cheat is on. Otherwise it
    /// returns the configured exit card, and if there is none, lets Dungeon pick from its own exit
    /// cards using its level index and selection mode.
    /// </summary>
    public EncounterCard GetTransitionCardPrefab(Dungeon a_dungeon, MapLayoutData a_mapLayoutData)
    {
        if (RemainingLevels == 1 || DebugMenu_Cheats.QuickAdventure)
            return m_dungeonData.EndEncounterCardPrefab;

        EncounterCard card = m_dungeonData.ExitEncounterCardPrefab;
        if (card != null)
            return card;

        return Dungeon.GetTransitionCardPrefab(a_dungeon.LevelExitCards, a_dungeon.LevelIndex, a_dungeon.LevelExitSelectionMode);
    }

    /// <summary>
    /// Yields the resolved serialized end card, then the exit card, skipping links that are null or
    /// resolve to nothing.
    /// </summary>
    public IEnumerable<Card> GetCards()
    {
        if (m_endEncounterCardPrefab != null)
        {
            Card card = m_endEncounterCardPrefab.Resolve();
            if (card != null)
                yield return card;
        }

        if (m_exitEncounterCardPrefab != null)
        {
            Card card = m_exitEncounterCardPrefab.Resolve();
            if (card != null)
                yield return card;
        }
    }
}
