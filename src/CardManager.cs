/*
 * Singleton holding card presentation settings: flight paths, rarity variations, chance card
 * prefabs, flip timing, token counts and trait bindings. Awake registers the instance, fetches
 * sibling components and indexes flight paths by name. Start waits for the AssetManager to finish
 * loading, then refreshes each common trait. Update, which is skipped while the timescale is zero,
 * advances the static batch deal and batch reposition lists, drops finished entries, and updates
 * the card processor. Lookup methods return null or an empty sequence when nothing matches.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardManager : MonoBehaviour, ICardProcessorOwner, ICardQuery {

    /// <summary>
    /// Class containing flight path information for a specific direction
    /// </summary>
    [Serializable]
    public class CardFlightPath {
        /// <summary>
        /// Key in m_cardFlightPathsByName, so it must be non-null and unique or Awake throws.
        /// </summary>
        public string Name;
        public FlightPath FlightPath;
    }

    /// <summary>
    /// Class containing information on the rarity visual variation
    /// </summary>
    [Serializable]
    public class CardRaretyVariation {
        /// <summary>
        /// Matched by GetCardRarityVariation, where the first entry with this rarity wins.
        /// </summary>
        [SerializeField] private CardRarity m_cardRarity;
        [SerializeField] private UIFont m_font = null;
        [SerializeField] private UIAtlas m_cardAtlas = null;
        [SerializeField] private Material m_spriteMaterial = null;

        public UIFont Font { get { return m_font; } }
        public CardRarity CardRarity { get { return m_cardRarity; } }
        public UIAtlas CardAtlas { get { return m_cardAtlas; } }
        public Material SpriteMaterial { get { return m_spriteMaterial; } }
    }

    /// <summary>
    /// Struct containing settings for card flipping for animations
    /// </summary>
    [Serializable]
    public struct CardFlipData {
        public Vector3 LiftHeight;
        public float UpTime;
        public GoEaseType UpEase;

        public float DownDelay;
        public float DownTime;
        public GoEaseType DownEase; 

        /// <summary>
        /// Copies all six fields from the given value.
        /// </summary>
        public CardFlipData(CardFlipData a_flipData)
        { 
            LiftHeight = a_flipData.LiftHeight;
            UpTime = a_flipData.UpTime;
            UpEase = a_flipData.UpEase;

            DownDelay = a_flipData.DownDelay;
            DownTime = a_flipData.DownTime;
            DownEase = a_flipData.DownEase;
        }
    }

    public enum DrawMode {
        Zoom,
        Choice
    }

    [Serializable]
    public class ChanceShuffle {
        public int Count;
        public float Speed;
    }

    [Serializable]
    public class AddonTokenCountData 
    {
        public AddonSetLink Addon;	
		public List<string> TokenCards = new List<string>();	
		public List<string> ShardCards = new List<string>();	
    }

    [Serializable]
    public struct CardTraitBinding {
        public CardType Type;
        public List<Card.CardTrait> CardTraits;
    }

    public delegate void OnCardDealtHandler(CardContainer a_from, CardContainer a_to, Card a_card);

    [SerializeField] private CardFlightPath[] m_cardFlightPaths = null;
    [SerializeField] private CardRaretyVariation[] m_cardRaretyVariations = null;
    [SerializeField] private string m_drawCardEventResultFlightPath = null;
    [SerializeField] private AnimationCurve m_drawSpeed = null;
    [SerializeField] private ChanceCard[] m_chanceCardPrefabs = null;
    [SerializeField] private CardFlipData m_cardFlipData = new CardFlipData();
    [SerializeField] private CardMark m_dealerCardMark = null;
    /// <summary>
    /// Token counts are serialized but hidden from the inspector; they are set through the public
    /// properties.
    /// </summary>
    [SerializeField, HideInInspector] private int m_encounterTokenCount;
    [SerializeField, HideInInspector] private int m_equipmentTokenCount;
    [SerializeField, HideInInspector] private int m_shardCount;
    [SerializeField, HideInInspector] private List<AddonTokenCountData> m_addonTokenCount;
    [SerializeField]private CardContainerEffectConfig m_containerEffectConfig = null;

    [SerializeField, AssetLinkType(typeof(EncounterCard))]
    private CardLink m_campfireCard = null;

    [SerializeField] private CardTraitBinding[] m_tokenCardTraits = null;
    [SerializeField] private CardTraitBinding[] m_unseenCardTraits = null;

    [SerializeField] private TrialBossManager m_trialBossManager = null;

    [SerializeField] private Card.CardTrait m_highScoreCardTrait = null;
    [SerializeField] private Card.CardTrait m_highScoreShortCardTrait = null;

    [SerializeField] private CardManagerRarityAppearances m_rarityAppearances = null;
    [SerializeField] private EffectSet m_defaultSpiceEffectSet = null;

    private static CardManager m_instance;

    /// <summary>
    /// Fetch the card manager singleton instance
    /// </summary>
    public static CardManager Instance { get { return m_instance; } }

    /// <summary>
    /// Fetch the card templates component
    /// </summary>
    public CardManagerTemplates Templates { get { return m_templates; } }

    /// <summary>
    /// Fetch the card border component
    /// </summary>
    public CardManagerBorders Borders { get { return m_borders; } }

    /// <summary>
    /// Fetch the card effectsets component
    /// </summary>
    public CardManagerEffectSets EffectSets { get { return m_effectSets; } }

    /// <summary>
    /// Filled once in Awake from m_cardFlightPaths.
    /// </summary>
    private Dictionary<string, CardFlightPath> m_cardFlightPathsByName = new Dictionary<string, CardFlightPath>();
    private CardManagerTemplates m_templates;
    private CardManagerBorders m_borders;
    private CardManagerEffectSets m_effectSets;
    private CardProcessor m_cardProcessor = new CardProcessor();
    private AssetBundleLoadAllAssetsOperation m_loadCardsOperation;

    /// <summary>
    /// Fetch the drawing result flight path
    /// </summary>
    public string DrawCardEventResultFlightPath { get { return m_drawCardEventResultFlightPath; } }

    /// <summary>
    /// Fetch the collection of chance card prefabs
    /// </summary>
    public ChanceCard[] ChanceCardPrefabs { get { return m_chanceCardPrefabs; } }


    /// <summary>
    /// Fetch the data for revealing a card
    /// </summary>
    public CardFlipData CardRevealData { get { return m_cardFlipData; } }

    /// <summary>
    /// Cache of Mark prefab for denoting the dealer
    /// </summary>
    public CardMark DealerCardMark { get { return m_dealerCardMark; } }

    /// <summary>
    /// Example: 3 encounter, 2 equipment and 1 shard give 6; addon counts are not included.
    /// </summary>
    public int TotalTokens { get { return m_encounterTokenCount + m_equipmentTokenCount + m_shardCount; } }
    public int EncounterTokenCount { get { return m_encounterTokenCount; } set { m_encounterTokenCount = value; } }
    public int EquipmentTokenCount { get { return m_equipmentTokenCount; } set { m_equipmentTokenCount = value; } }
    public int ShardCount { get { return m_shardCount; } set { m_shardCount = value; } }

    public List<AddonTokenCountData> AddonTokenCount { get { return m_addonTokenCount; } set { m_addonTokenCount = value; } }

    public CardFlightPath[] CardFlightPaths { get { return m_cardFlightPaths; } }
    public CardContainerEffectConfig ContainerEffectConfig { get { return m_containerEffectConfig; } }

    public CardTraitBinding[] TokenCardTraits { get { return m_tokenCardTraits; } }
    public CardTraitBinding[] UnseenCardTraits { get { return m_unseenCardTraits; } }

    /// <summary>
    /// Fetch the TrialBossManager from the singleton instance.
    /// </summary>
    public TrialBossManager TrialBossManager { get { return m_trialBossManager; } }

    public Card.CardTrait HighScoreCardTrait { get { return m_highScoreCardTrait; } }
    public Card.CardTrait HighScoreShortCardTrait { get { return m_highScoreShortCardTrait; } }

    public CardManagerRarityAppearances RarityAppearances { get { return m_rarityAppearances; } }
    public EffectSet DefaultSpiceEffectSet { get { return m_defaultSpiceEffectSet; } }

    /// <summary>
    /// Lazy sequence: token binding traits first, then unseen binding traits, then the two
    /// high-score traits, re-read on each enumeration and with no de-duplication.
    /// </summary>
    public IEnumerable<Card.CardTrait> CommonCardTraits {
        get {
            for(int i = 0; i < TokenCardTraits.Length; ++i)
            {
                List<Card.CardTrait> cardTraits = TokenCardTraits[i].CardTraits;
                for(int j = 0; j < cardTraits.Count; ++j)
                {
                    yield return cardTraits[j];
                }
            }

            for (int i = 0; i < UnseenCardTraits.Length; ++i)
            {
                List<Card.CardTrait> cardTraits = UnseenCardTraits[i].CardTraits;
                for (int j = 0; j < cardTraits.Count; ++j)
                {
                    yield return cardTraits[j];
                }
            }

            yield return HighScoreCardTrait;
            yield return HighScoreShortCardTrait;
        }
    }

    #region Unity Functions

    private void Awake()
    {
        // A later instance's Awake overwrites this reference.
        m_instance = this;
        m_templates = GetComponent<CardManagerTemplates>();
        m_borders = GetComponent<CardManagerBorders>();
        m_effectSets = GetComponent<CardManagerEffectSets>();


        // Dictionary.Add throws if two paths share a name or a name is null.
        for (int i = 0; i < m_cardFlightPaths.Length; ++i)
        {
            CardFlightPath path = m_cardFlightPaths[i];
            m_cardFlightPathsByName.Add(path.Name, path);
        }
    }

    private IEnumerator Start() {

        // Polls once per frame until the AssetManager exists and has stopped loading.
        while(AssetManager.Instance == null || AssetManager.Instance.IsLoading) {
            yield return null;
        }

        foreach (Card.CardTrait cardTrait in CommonCardTraits)
        {           
            cardTrait.Trait.UpdateBBFields();
        }
    }

    private void Update()
    {
        // Timescale 0 = freeze.
        if (Time.timeScale == 0.0f)
        {
            return;
        }

        // Walked backwards so RemoveAt does not skip the next entry.
        for (int i = Card.BatchDeals.Count - 1; i >= 0; --i)
        {
            CardBatchDeal batchDeal = Card.BatchDeals[i];
            batchDeal.Update();
            if (batchDeal.Done)
            {
                Card.BatchDeals.RemoveAt(i);
            }
        }

        for (int i = CardContainer.BatchRepositionProcesses.Count - 1; i >= 0; --i)
        {
            BatchRepositionCardsProcess batchReposition = CardContainer.BatchRepositionProcesses[i];
            if (batchReposition.Update())
            {
                // Complete runs before the entry is removed from the shared list.
                batchReposition.Complete();
                CardContainer.BatchRepositionProcesses.RemoveAt(i);
            }
        }

        m_cardProcessor.Update();
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    #endregion //Unity Functions

    #region Public Functions

    /// <summary>
    /// Find a card flight path by the given name
    /// </summary>
    /// <param name="a_name">The name of the path to find</param>
    /// <returns>If found, the flight path. Otherwise, null</returns>
    public FlightPath GetCardFlightPath(string a_name)
    {

        CardFlightPath pathInfo;
        // A null name makes TryGetValue throw; an unknown name returns null.
        if (m_cardFlightPathsByName.TryGetValue(a_name, out pathInfo))
        {
            return pathInfo.FlightPath;
        }
        return null;
    }

    /// <summary>
    /// Find a card rarity variation
    /// </summary>
    /// <param name="a_cardRarity">The card rarity to find</param>
    /// <returns>If found, its rarity data.  Otherwise, null</returns>
    public CardRaretyVariation GetCardRarityVariation(CardRarity a_cardRarity)
    {
        // FirstOrDefault gives the first match, or null if no entry has this rarity.
        return m_cardRaretyVariations.FirstOrDefault((CardRaretyVariation a_cardRaretyVariation) => a_cardRaretyVariation.CardRarity == a_cardRarity);
    }

    public ChanceCard GetChanceCardPrefab(ChanceType a_chanceType)
    {
        return m_chanceCardPrefabs.FirstOrDefault((ChanceCard c) => c.ChanceType == a_chanceType);
    }

    /// <summary>
    /// Passes through each step of the campfire card's art preload, so a coroutine yielding on this
    /// waits for it. It yields nothing if the link, the resolved card or the preload is null.
    /// </summary>
    public IEnumerator PreloadCampfireArt()
    {
        if (m_campfireCard != null)
        {
            Card campfireCard = m_campfireCard.Resolve();
            if (campfireCard != null)
            {
                var campfirePreload = ArtCardTemplateComponent.PreloadArt(campfireCard.CardArt);
                if (campfirePreload != null)
                {
                    while (campfirePreload.MoveNext()) yield return campfirePreload.Current;
                }
            }
        }
    }

    private IEnumerable<Card.CardTrait> GetGenericCardTraits(Card a_card, CardTraitBinding[] a_bindings)
    {
        for(int i = 0; i < a_bindings.Length; ++i)
        {
            CardTraitBinding binding = a_bindings[i];
            // The first binding whose type equals the card's type supplies its trait list as is;
            // if none matches, an empty sequence is returned.
            if(binding.Type == a_card.CardType)
            {
                return binding.CardTraits;
            }
        }

        return Enumerable.Empty<Card.CardTrait>();
    }

    public IEnumerable<Card.CardTrait> GetTokenCardTraits(Card a_card)
    {
        return GetGenericCardTraits(a_card, m_tokenCardTraits);
    }

    public IEnumerable<Card.CardTrait> GetUnseenTraits(Card a_card)
    {
        return GetGenericCardTraits(a_card, m_unseenCardTraits);
    }

    public CardProcessor CardProcessor
    {
        get { return m_cardProcessor; }
    }

    public Card GetCardById(string a_cardId)
    {
        // Looks up the card in the AssetManager's card collection.
        return AssetManager.Instance.Cards.GetById(a_cardId);
    }

    #endregion //Public Functions
}
