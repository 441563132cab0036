/*
 * Holds one challenge's authored settings and the live state of a run through it. The static
 * Create method replaces any previous instance. It instantiates the prefab and calls Load, which
 * copies the ChallengeData and builds a dungeon. It then resets other singletons and sets the
 * challenge card's rarity. SaveProgress and LoadProgress move run state in and out of
 * ChallengeSaveData, while Save and SaveToProfile write the ChallengeData record into the profile.
 * A card counts as hard mode when its Id matches one of the brimstone card prefabs, and such cards
 * raise rarities to Brimstone.
 */
using Fentera;
using Fentera.Data;
using Fentera.Environment;
using Fentera.EnvironmentalStates;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class Challenge
	: MonoBehaviour
	, ISerializationCallbackReceiver
	, ITaskHolderProxy
	, ICardHolder
	, ICardHolderProxy
	, ICardSetHolder
	, IStringLibraryOwner
	, IEncounterSource
	, IValidatable
	, IPlayerDeckDataOwner
{
	/// <summary>
	/// Tags a dungeon prefab field with a name string; the default prefab field uses an empty name
	/// and the tutorial field uses "Tutorial". The attribute only stores that name.
	/// </summary>
	public class DungeonPrefabAttribute : Attribute
	{
		public string Name;
		public DungeonPrefabAttribute(string a_name)
		{
			Name = a_name;
		}
	}

	/// <summary>
	/// Picks which prefab GetDungeonPrefab returns. GetDungeonPrefabType chooses Tutorial only for
	/// a challenge never completed whose tutorial prefab is assigned.
	/// </summary>
	public enum DungeonType
	{
		Default = 0,
		Tutorial = 1,
	}

	/// <summary>
	/// Set through SetStatus. Success and SuccessToken both post the challenge-complete voice
	/// trigger. Fail is the only value that lets GetEndRunText pick the challenge-fail text.
	/// </summary>
	public enum StatusType
	{
		InProgress = 0,
		Success = 1,
		Fail = 2,
		SuccessToken = 3,
	}

	public delegate void ChallengeDelegate(Challenge a_challenge);
	public delegate void AdventureDelegate(Challenge a_challenge, Adventure a_adventure);

	/// <summary>
	/// Serialized card recommendations plus two quotas, each defaulting to 2. Links are stored, and
	/// cards are produced only when the properties are read.
	/// </summary>
	[Serializable]
	public class DeckRecommendationConfig : IValidatable
	{
		[SerializeField]
		private List<CardLink> m_recommendedCardLinks = new List<CardLink>();

		[SerializeField]
		private List<CardLink> m_deprecatedCardLinks = new List<CardLink>();

		[SerializeField]
		private int m_newCardQuota = 2;

		[SerializeField]
		private int m_tokenCardQuota = 2;

		/// <summary>
		/// Calls Resolve on every read; this class stores no resolved result, so each enumeration
		/// goes back to the links.
		/// </summary>
		public IEnumerable<Card> RecommendedCards
		{
			get { return m_recommendedCardLinks.Resolve(); }
		}

		public IEnumerable<Card> DeprecatedCards
		{
			get { return m_deprecatedCardLinks.Resolve(); }
		}

		public int NewCardQuota
		{
			get { return m_newCardQuota; }
		}

		public int TokenCardQuota
		{
			get { return m_tokenCardQuota; }
		}

		/// <summary>
		/// Has no nested validatables; this config's own checks are in Validate.
		/// </summary>
		public IEnumerable<IValidatable> Validatables
		{
			get { return Enumerable.Empty<IValidatable>(); }
		}

		/// <summary>
		/// Reports one failure per null entry, so two unresolved links give two messages.
		/// a_failCallback is invoked without a null check, so callers must supply one.
		/// </summary>
		public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
		{
			foreach (Card recommendedCard in RecommendedCards)
			{
				if (recommendedCard == null)
				{
					string message = "DeckRecommendationConfig has a null card in RecommendedCards";
					a_failCallback(a_context, message);
				}
			}

			foreach (Card deprecatedCard in DeprecatedCards)
			{
				if (deprecatedCard == null)
				{
					string message = "DeckRecommendationConfig has a null card in DeprecatedCards";
					a_failCallback(a_context, message);
				}
			}
		}
	}

	/// <summary>
	/// Title and subtitle string keys for an end-of-run screen, read by GetEndRunContext.
	/// </summary>
	[Serializable]
	public class EndRunText
	{
		[IncludeParseVariables]
		public VariableString Title;
		[IncludeParseVariables]
		public VariableString Subtitle;

		/// <summary>
		/// True when at least one of the two has a key. For example, a null Title with a keyed
		/// Subtitle is valid, while two null fields are not. GetEndRunText treats invalid text as
		/// absent.
		/// </summary>
		public bool IsValid
		{
			get
			{
				if (Title != null && Title.HasKey)
				{
					return true;
				}

				if (Subtitle != null && Subtitle.HasKey)
				{
					return true;
				}

				return false;
			}
		}
	}

	public static readonly int MaxObjectiveChannels = 10;

	/// <summary>
	/// OnChallengeInit fires at the end of Load, after m_dungeon is assigned. OnAdventureEndEvent
	/// fires from OnAdventureComplete after the adventure is recorded and before best progress is
	/// updated.
	/// </summary>
	public static ChallengeDelegate OnChallengeInit;
	public static AdventureDelegate OnAdventureEndEvent;

	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy only if it still points at the object being
	/// destroyed, so tearing down an old instance leaves a newer one registered.
	/// </summary>
	private static Challenge m_instance;

	[SerializeField]
	private int m_version;
	[SerializeField]
	private ChallengeData m_data;

	[SerializeField]
	private string m_spriteName;
	/// <summary>
	/// Campfire prompt settings exposed through PingCampfire, PingCampfireHealth and
	/// PingCampfireFood. The defaults are enabled, a health threshold of 30 and 1 food.
	/// </summary>
	[SerializeField]
	private bool m_pingCampfireButton = true;
	[SerializeField]
	private float m_pingCampfireHealthThreshold = 30;
	[SerializeField]
	private int m_pingCampfireFood = 1;

	[SerializeField]
	[DungeonPrefab("")]
	private Dungeon m_dungeonPrefab;
	[SerializeField]
	[DungeonPrefab("Tutorial")]
	private Dungeon m_tutorialDungeonPrefab;

	[SerializeField]
	private float m_startingHealth = 100;
	[SerializeField]
	private float m_startingMaxHealth = 100;
	/// <summary>
	/// Blackboard-bindable parameters read through .value. UpdateBBFields binds them to
	/// m_blackboard, and OnAfterDeserialize can rebuild them from the hidden JSON strings further
	/// down.
	/// </summary>
	[SerializeField]
	private BBParameter<int> m_eatRate = 1;
	[SerializeField]
	private BBParameter<int> m_eatAmount = 1;
	[SerializeField]
	private BBParameter<float> m_healthFromEating = 5.0f;
	/// <summary>
	/// Negative by default, so starving subtracts 10 health when the value is applied as a delta.
	/// </summary>
	[SerializeField]
	private BBParameter<float> m_healthFromStarving = -10.0f;
	[SerializeField]
	[AssetLinkType(typeof(EncounterCard))]
	private CardLink m_campfireCardLink;
	[SerializeField]
	private StringLink m_campfireLabel;
	[SerializeField]
	private PoisonData m_poisonData;
	[SerializeField]
	private int m_startingFood = 20;
	[SerializeField]
	private int m_startingGold;

	[SerializeField]
	private int m_startingFame;

	[SerializeField]
	private string m_leaderboardSuffix;

	[SerializeField]
	private LeaderboardType m_leaderboardType;

	[SerializeField]
	private int m_playerStartingDice = 3;

	[SerializeField]
	private bool m_hasSandInHourglass;

	/// <summary>
	/// Limited to 0..1 in the inspector; Create copies it and HasSand into HourglassController.
	/// </summary>
	[SerializeField]
	[Range(0, 1)]
	private float m_sandTimeProgress;

	[SerializeField]
	private ChallengeSetupData m_challengeSetup;

    /// <summary>
    /// Scene setup options for the card table. The ChallengeSetup property returns a copy of this
    /// struct, so changing the returned value does not alter the stored one.
    /// </summary>
    [Serializable]
    public struct ChallengeSetupData
	{
		public CardTableLoader.CardTableSceneType CardTableScene;
		public bool NoDeal;
		public bool HasIntro;
		public IntroCutscene Intro;
		public GameObject[] CardTableProps;
	}


	[SerializeField]
	private SplashScreenUI.SplashData m_firstTimeSplashData;

	/// <summary>
	/// JSON text for the BBParameter fields above, hidden in the inspector and consumed by
	/// OnAfterDeserialize when not empty.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private string m_eatRateString;
	[SerializeField]
	[HideInInspector]
	private string m_eatAmountString;
	[SerializeField]
	[HideInInspector]
	private string m_healthFromEatingString;
	[SerializeField]
	[HideInInspector]
	private string m_healthFromStarvingString;

	[SerializeField]
	private CardSetLink m_defaultEquipmentLink;

	[SerializeField]
	private Blackboard m_blackboard;

	[SerializeField]
	private List<Fentera.EventListener> m_objectiveEventListeners = new List<Fentera.EventListener>();

	[SerializeField]
	private LocalStringLibrary m_stringLibrary;

	[SerializeField]
	private List<CardLink> m_dealerCards = new List<CardLink>();

	[SerializeField]
	private bool m_kallasBossBattle;

	/// <summary>
	/// m_card and m_dungeon are set by Load. m_statusType starts at InProgress, the enum's zero
	/// value, until SetStatus changes it.
	/// </summary>
	private Card m_card;
	private Dungeon m_dungeon;
	private StatusType m_statusType;

	[SerializeField]
	private BBParameter m_analyticVariable;
	[SerializeField]
	[HideInInspector]
	private string m_analyticVariableString;

	/// <summary>
	/// These runtime fields carry no SerializeField. Of them, SaveProgress persists m_timer, the
	/// campfire card, m_blockCampfireAccess, m_startTime and m_environmentStateType. m_winGoldToken
	/// and m_disableCampfire are not written to save data.
	/// </summary>
	private bool m_winGoldToken;
	private float m_timer;

	private EncounterCard m_campfireCard;
	private int m_disableCampfire;
	private bool m_blockCampfireAccess;
	private DateTime m_startTime;
	private EnvironmentStateType m_environmentStateType;

	/// <summary>
	/// FormerlySerializedAs lets assets saved under the older field name still load into this list.
	/// </summary>
	[FormerlySerializedAs("m_decks")]
	[SerializeField]
	private List<CardSet> m_localDecks = new List<CardSet>();
	[SerializeField]
	private List<CardSetLink> m_sharedDecks = new List<CardSetLink>();

	[FormerlySerializedAs("m_fallbackCardSets")]
	[SerializeField]
	private List<CardSet> m_localFallbackCardSets = new List<CardSet>();
	[SerializeField]
	private List<CardSetLink> m_sharedFallbackCardSets = new List<CardSetLink>();

	[SerializeField]
	private DeckRecommendationConfig m_recommendedDeckConfig = new DeckRecommendationConfig();

	[SerializeField]
	private DeckRecommendationConfig m_recommendedLoadoutConfig = new DeckRecommendationConfig();

	[SerializeField]
	private MusicSetLink m_mapMusicSetLink;

	[SerializeField]
	[IncludeParseVariables]
	private List<ObjectiveChannel> m_objectiveChannels = new List<ObjectiveChannel>();

	[SerializeField]
	private RuleChangeLink[] m_ruleChanges;

	[SerializeField]
	private List<CardLink> m_brimstoneCardPrefabs = new List<CardLink>();

	[SerializeField]
	[IncludeParseVariables]
	private EndRunText m_challengeFailText;
	[SerializeField]
	[IncludeParseVariables]
	private EndRunText m_combatDeathText;
	[SerializeField]
	[IncludeParseVariables]
	private EndRunText m_woundsDeathText;
	[SerializeField]
	[IncludeParseVariables]
	private EndRunText m_starvationDeathText;
	[SerializeField]
	[IncludeParseVariables]
	private EndRunText m_forfeitText;

	[SerializeField]
	[AssetLinkType(typeof(MapWall))]
	private MapWallLink m_mapWallLink;

	/// <summary>
	/// All six score multipliers start at 1. ApplyScoreMultiplier multiplies the global one with
	/// one per-category factor.
	/// </summary>
	private AdventuresTrackingData m_adventuresTrackingData = new AdventuresTrackingData();
	private float m_scoreMultiplierGlobal = 1f;
	private float m_scoreMultiplierTrials = 1f;
	private float m_scoreMultiplierEquipment = 1f;
	private float m_scoreMultiplierBlessings = 1f;
	private float m_scoreMultiplierCurses = 1f;
	private float m_scoreMultiplierAdventures = 1f;

	private ShopData m_shopData = new ShopData();

	/// <summary>
	/// Explicit end-run menu contexts keyed by end type. An entry here takes priority over the
	/// texts built in GetEndRunContext.
	/// </summary>
	private Dictionary<PlayerEndRunType, EndRunMenu.Context> m_endRunContext = new Dictionary<PlayerEndRunType, EndRunMenu.Context>();

	/// <summary>
	/// Refers to the most recently awakened Challenge, or null after it is destroyed.
	/// </summary>
	public static Challenge Instance
	{
		get { return m_instance; }
	}

	public int Version
	{
		get { return m_version; }
	}

	public ChallengeData Data
	{
		get { return m_data; }
	}

	public string Id
	{
		get { return Data.Id; }
	}

	public Dungeon DungeonPrefab
	{
		get { return m_dungeonPrefab; }
	}

	public Dungeon TutorialDungeonPrefab
	{
		get { return m_tutorialDungeonPrefab; }
	}

	public Dungeon Dungeon
	{
		get { return m_dungeon; }
	}

	public float StartingHealth
	{
		get { return m_startingHealth; }
	}

	public float StartingMaxHealth
	{
		get { return m_startingMaxHealth; }
	}

	public int EatRate
	{
		get { return m_eatRate.value; }
	}

	public int EatAmount
	{
		get { return m_eatAmount.value; }
	}

	public float HealthFromEating
	{
		get { return m_healthFromEating.value; }
	}

	public float HealthFromStarving
	{
		get { return m_healthFromStarving.value; }
	}

	public PoisonData ChallengePoisonData
	{
		get { return m_poisonData; }
	}

	public int StartingFood
	{
		get { return m_startingFood; }
	}

	public int StartingGold
	{
		get { return m_startingGold; }
	}

	public int StartingFame
	{
		get { return m_startingFame; }
	}

	public string LeaderboardSuffix
	{
		get { return m_leaderboardSuffix; }
	}

	public LeaderboardType LeaderboardType
	{
		get { return m_leaderboardType; }
	}

	public int PlayerStartingDice
	{
		get { return m_playerStartingDice; }
	}

	public bool KallasBossBattle
	{
		get { return m_kallasBossBattle; }
	}

	public Card Card
	{
		get { return m_card; }
	}

	public ChallengeCard ChallengeCard
	{
		get { return m_card as ChallengeCard; }
	}

	public string SpriteName
	{
		get { return m_spriteName; }
	}

	public Blackboard Blackboard
	{
		get { return m_blackboard; }
	}

	public StringLibrary StringLibrary
	{
		get { return m_stringLibrary; }
	}

	public StatusType Status
	{
		get { return m_statusType; }
	}

	public DeckRecommendationConfig RecommendedDeckConfig
	{
		get { return m_recommendedDeckConfig; }
	}

	public DeckRecommendationConfig RecommendedLoadoutConfig
	{
		get { return m_recommendedLoadoutConfig; }
	}

	public BBParameter AnalyticVariable
	{
		get { return m_analyticVariable; }
		set { m_analyticVariable = value; }
	}

	public float Timer
	{
		get { return m_timer; }
	}

	public EncounterCard CampfireCard
	{
		get { return m_campfireCard; }
	}

	public StringLink CampfireLabel
	{
		get { return m_campfireLabel; }
	}

	public bool PingCampfire
	{
		get { return m_pingCampfireButton; }
	}

	public float PingCampfireHealth
	{
		get { return m_pingCampfireHealthThreshold; }
	}

	public int PingCampfireFood
	{
		get { return m_pingCampfireFood; }
	}

	public bool WinGoldToken
	{
		get { return m_winGoldToken; }
		set { m_winGoldToken = value; }
	}

	public List<ObjectiveChannel> ObjectiveChannels
	{
		get { return m_objectiveChannels; }
	}

	public bool HasSand
	{
		get { return m_hasSandInHourglass; }
	}

	public float SandTimeProgress
	{
		get { return m_sandTimeProgress; }
	}

	public ChallengeSetupData ChallengeSetup
	{
		get { return m_challengeSetup; }
	}

	public SplashScreenUI.SplashData SplashData
	{
		get { return m_firstTimeSplashData; }
	}

	/// <summary>
	/// False when the card is not a ChallengeCard, because the cast in ChallengeCard yields null.
	/// </summary>
	public bool IsScored
	{
		get { return ChallengeCard != null && ChallengeCard.IsScored; }
	}

	public AdventuresTrackingData AdventuresTrackingData
	{
		get { return m_adventuresTrackingData; }
	}

	public MusicSet MapMusicSet
	{
		get { return m_mapMusicSetLink.Resolve(); }
	}

	public float ScoreMultiplierGlobal
	{
		get { return m_scoreMultiplierGlobal; }
		set { m_scoreMultiplierGlobal = value; }
	}

	public float ScoreMultiplierTrials
	{
		get { return m_scoreMultiplierTrials; }
		set { m_scoreMultiplierTrials = value; }
	}

	public float ScoreMultiplierEquipment
	{
		get { return m_scoreMultiplierEquipment; }
		set { m_scoreMultiplierEquipment = value; }
	}

	public float ScoreMultiplierBlessings
	{
		get { return m_scoreMultiplierBlessings; }
		set { m_scoreMultiplierBlessings = value; }
	}

	public float ScoreMultiplierCurses
	{
		get { return m_scoreMultiplierCurses; }
		set { m_scoreMultiplierCurses = value; }
	}

	public float ScoreMultiplierAdventures
	{
		get { return m_scoreMultiplierAdventures; }
		set { m_scoreMultiplierAdventures = value; }
	}

	public int DisableCampfire
	{
		get { return m_disableCampfire; }
		set { m_disableCampfire = value; }
	}

	public bool BlockCampfireAccess
	{
		get { return m_blockCampfireAccess; }
		set { m_blockCampfireAccess = value; }
	}

	public DateTime StartTime
	{
		get { return m_startTime; }
	}

	public ShopData ShopData
	{
		get { return m_shopData; }
	}

	public EnvironmentStateType EnvironmentStateType
	{
		get { return m_environmentStateType; }
		set { m_environmentStateType = value; }
	}

	public EndRunText ChallengeFailText
	{
		get { return m_challengeFailText; }
	}

	public EndRunText CombatDeathText
	{
		get { return m_combatDeathText; }
	}

	public EndRunText WoundsDeathText
	{
		get { return m_woundsDeathText; }
	}

	public EndRunText StarvationDeathText
	{
		get { return m_starvationDeathText; }
	}

	public EndRunText ForfeitText
	{
		get { return m_forfeitText; }
	}

	public MapWall MapWall
	{
		get { return m_mapWallLink.Resolve(); }
	}

	/// <summary>
	/// Counts only EncounterCard entries across Decks. For example, a deck with 3 encounter cards
	/// and 2 equipment cards contributes 3.
	/// </summary>
	public int DecksCardCount
	{
		get
		{
			int count = 0;
			foreach (CardSet deck in Decks)
			{
				count += deck.Cards.Count(c => c is EncounterCard);
			}

			return count;
		}
	}

	public EncounterCard CampfireCardPrefab
	{
		get { return m_campfireCardLink.Resolve() as EncounterCard; }
	}

	public CardSet DefaultEquipment
	{
		get { return m_defaultEquipmentLink.Resolve(); }
	}

	public IEnumerable<Card> DealerCards
	{
		get { return m_dealerCards.Resolve(); }
	}

	/// <summary>
	/// Yields local decks first, then shared links in order, and skips any shared link that
	/// resolves to null.
	/// </summary>
	public IEnumerable<CardSet> Decks
	{
		get
		{
			for (int i = 0; i < m_localDecks.Count; i++)
			{
				yield return m_localDecks[i];
			}

			for (int i = 0; i < m_sharedDecks.Count; i++)
			{
				CardSet sharedDeck = m_sharedDecks[i].Resolve();
				if (sharedDeck != null)
				{
					yield return sharedDeck;
				}
			}
		}
	}

	/// <summary>
	/// Same order as Decks, but each shared link's resolved value is yielded as is, without the
	/// null filter.
	/// </summary>
	public IEnumerable<CardSet> FallbackCardSets
	{
		get
		{
			for (int i = 0; i < m_localFallbackCardSets.Count; i++)
			{
				yield return m_localFallbackCardSets[i];
			}

			for (int i = 0; i < m_sharedFallbackCardSets.Count; i++)
			{
				yield return m_sharedFallbackCardSets[i].Resolve();
			}
		}
	}

	/// <summary>
	/// Shared instances checked by CheckRequirements ahead of any requirement components on the
	/// challenge.
	/// </summary>
	private static TierChallengeRequirement m_tierRequirement = new TierChallengeRequirement();
	private static ChallengeStoryRequirement m_challengeStoryRequirement = new ChallengeStoryRequirement();

	/// <summary>
	/// Scratch table reused by GetCompletedCount and cleared at the start of every call.
	/// </summary>
	static Dictionary<string, int> s_timesCompleted = new Dictionary<string, int>();

	/// <summary>
	/// Counts completions against the challenges in a set. Each data entry with TimesCompleted
	/// above 0 adds 1 to its Id, so the size of TimesCompleted is not summed. For example, entries
	/// A with 5 and B with 0, in a set holding A and B, give 1. The total then sums the tally for
	/// each prefab Id in the set, so a set listing the same Id twice counts it twice.
	/// </summary>
	public static int GetCompletedCount(ChallengeSet a_challengeSet,
		List<ChallengeData> a_challengeData)
	{
		int completedCount = 0;
		int challengeDataCount = a_challengeData.Count;
		s_timesCompleted.Clear();
		for (int dataIndex = 0; dataIndex < challengeDataCount; dataIndex++)
		{
			ChallengeData challengeData = a_challengeData[dataIndex];
			if (challengeData.TimesCompleted > 0)
			{
				int timesCompleted = 0;
				s_timesCompleted.TryGetValue(challengeData.Id, out timesCompleted);
				s_timesCompleted[challengeData.Id] = timesCompleted + 1;
			}
		}

		foreach (ChallengeCard challengeCardPrefab in a_challengeSet.ChallengeCardPrefabs)
		{
			int timesCompleted = 0;
			if (s_timesCompleted.TryGetValue(challengeCardPrefab.ChallengePrefab.Id,
				out timesCompleted))
			{
				completedCount += timesCompleted;
			}
		}

		return completedCount;
	}

	/// <summary>
	/// Saves a copy made by Save rather than the live m_data.
	/// </summary>
	public static void SaveToProfile(Challenge a_challenge)
	{
		SaveToProfile(a_challenge.Save());
	}

	/// <summary>
	/// Replaces the first profile entry with the same Id and stops there. If no entry matches, the
	/// data is appended, so one Id never gains a second entry through this method.
	/// </summary>
	public static void SaveToProfile(ChallengeData a_challengeData)
	{
		ProfileData profile = ProfileManager.Instance.Profile;
		for (int i = 0; i < profile.ChallengeData.Count; i++)
		{
			if (profile.ChallengeData[i].Id == a_challengeData.Id)
			{
				profile.ChallengeData[i] = a_challengeData;
				return;
			}
		}
		profile.ChallengeData.Add(a_challengeData);
	}

	/// <summary>
	/// Unity defers Object.Destroy to the end of the frame, while Instantiate runs the new object's
	/// Awake at once. The new instance therefore takes m_instance first, and the old one's
	/// OnDestroy leaves it alone.
	/// </summary>
	public static Challenge Create(Challenge a_prefab, ChallengeCard a_card, ChallengeData a_data)
	{
		if (Instance != null)
		{
			UnityEngine.Object.Destroy(Instance.gameObject);
		}

		Challenge challenge = UnityEngine.Object.Instantiate(a_prefab);
		// Load must come before InitDecks and UpdateDifficulty, which read Data, PlayerDeckData
		// and Card, all set by Load.
		challenge.Load(a_card, a_data);
		challenge.m_startTime = DateTime.UtcNow;

		// Dev runs skip deck generation from saved deck data.
		if (!Game.IsDevRun)
		{
			InitDecks(challenge, challenge.Data);
		}

		if (Player.Instance != null)
		{
			Player.Instance.Reset();
		}

		if (FactionRuleChanges.Instance != null)
		{
			FactionRuleChanges.Instance.ResetData();
		}

		if (ChallengeStats.Instance != null)
		{
			ChallengeStats.Instance.Init();
		}

		if (GlobalBlackboardManager.Instance != null)
		{
			GlobalBlackboardManager.Instance.ResetChallenges();
		}

		UIBossLoadoutState_Category.ClearCardPool();

		HourglassController.HasSand = challenge.HasSand;
		HourglassController.Progress = challenge.SandTimeProgress;

        SnekBookController.NextPage();
        ShadowRealmTableProp.InitShadowRealm();
        
        UpdateDifficulty(challenge);

        challenge.Card.UpdateRarityAppearance(false);

		return challenge;
	}

	/// <summary>
	/// Rarity becomes Brimstone if any card in the player deck data is a hard-mode card, and Common
	/// otherwise. It is forced onto the challenge card with the flag set to true.
	/// </summary>
	static void UpdateDifficulty(Challenge a_challenge)
	{
	    CardRarity rarity = a_challenge.GetDifficulty();
        Card.OverrideRarity(a_challenge.Card, rarity, true);
	}

    /// <summary>
    /// Refreshes the challenge card, then each given card instance. A card gets Brimstone, as an
    /// int, only if it is hard mode and its Id also appears in one of the player's deck lists;
    /// every other card gets -1. Each card's appearance is then redrawn.
    /// </summary>
    public static void UpdateDifficulties(Challenge a_challenge, IEnumerable<Card> a_cardInstances)
	{
		UpdateDifficulty(a_challenge);

	    if (a_cardInstances != null)
	    {
	        foreach (var cardInstance in a_cardInstances)
	        {
	            int overrideRarity = -1;

	            if (a_challenge.IsHardModeCard(cardInstance.CardData))
	            {
	                overrideRarity = GetDeckCardHardModeDifficulty(cardInstance, a_challenge.PlayerDeckData);
	            }

	            Card.OverrideRarity(cardInstance.CardData, overrideRarity, false);
                cardInstance.UpdateRarityAppearance(true);
            }
	    }
	}

	/// <summary>
	/// Single-card form of the method above, matching against the given deck list instead of the
	/// whole PlayerDeckData.
	/// </summary>
	public static void UpdateDifficulties(Challenge a_challenge, Card a_card, List<CardData> a_deckData)
	{
		UpdateDifficulty(a_challenge);

	    if (a_card != null)
	    {
	        int overrideRarity = -1;

	        if (a_challenge.IsHardModeCard(a_card.CardData))
	        {
	            overrideRarity = GetDeckCardHardModeDifficulty(a_card, a_deckData);
	        }

	        Card.OverrideRarity(a_card.CardData, overrideRarity, false);
	        a_card.UpdateRarityAppearance(true);
        }
	}

	/// <summary>
	/// Checks the encounter, equipment, companion and loadout lists in that order and stops at the
	/// first hit. Every hit yields the same Brimstone value, so the order only affects how many
	/// lists are scanned.
	/// </summary>
	private static int GetDeckCardHardModeDifficulty(Card a_card, PlayerDeckData a_playerDeckData)
	{
		int cardRarity = GetDeckCardHardModeDifficulty(a_card, a_playerDeckData.EncounterCardData);
		if (cardRarity > -1)
		{
			return cardRarity;
		}
		
		cardRarity = GetDeckCardHardModeDifficulty(a_card, a_playerDeckData.EquipmentCardData);
		if (cardRarity > -1)
		{
			return cardRarity;
		}
		
		cardRarity = GetDeckCardHardModeDifficulty(a_card, a_playerDeckData.CompanionCardData);
		if (cardRarity > -1)
		{
			return cardRarity;
		}
		
		cardRarity = GetDeckCardHardModeDifficulty(a_card, a_playerDeckData.LoadoutCardData);
		if (cardRarity > -1)
		{
			return cardRarity;
		}

		return -1;
	}
	
	/// <summary>
	/// Matches by CardData Id. Returns Brimstone as an int on the first match and -1 when no entry
	/// has that Id, including for an empty list.
	/// </summary>
	private static int GetDeckCardHardModeDifficulty(Card a_card, List<CardData> a_deckData)
	{
		for (int i = 0; i < a_deckData.Count; i++)
		{
			CardData cardData = a_deckData[i];
			if (a_card.CardData.Id == cardData.Id)
			{
				return (int) CardRarity.Brimstone;
			}
		}

		return -1;
	}

	/// <summary>
	/// Runs three generators from the saved deck data. Encounter and equipment both draw from the
	/// player's deck card set, and loadout draws from the loadout card set. Companion data is not
	/// generated here. Player.Instance is used without a null check, so it must exist.
	/// </summary>
	public static void InitDecks(Challenge a_challenge, ChallengeData a_data)
	{
		var encounterDeckGeneratorData = new DeckGenerator<EncounterCard>.Data
		{
			Title = "Challenge Init Encounter",
			Owner = a_challenge,
			SourceCards = Player.Instance.DeckCardSet.Cards,
			DeckData = a_data.PlayerDeckData.EncounterCardData
		};

		var encounterDeckGenerator = new ChallengeInitDeckGenerator<EncounterCard>(encounterDeckGeneratorData);
		encounterDeckGenerator.Generate();

		var equipmentDeckGeneratorData = new DeckGenerator<EquipmentCard>.Data()
		{
			Title = "Challenge Init Equipment",
			Owner = a_challenge,
			SourceCards = Player.Instance.DeckCardSet.Cards,
			DeckData = a_data.PlayerDeckData.EquipmentCardData
		};

		var equipmentDeckGenerator = new ChallengeInitDeckGenerator<EquipmentCard>(equipmentDeckGeneratorData);
		equipmentDeckGenerator.Generate();

		var loadoutDeckGeneratorData = new DeckGenerator<Card>.Data()
		{
			Title = "Challenge Init Loadout",
			Owner = a_challenge,
			SourceCards = Player.Instance.LoadoutCardSet.Cards,
			DeckData = a_data.PlayerDeckData.LoadoutCardData
		};

		var loadoutDeckGenerator = new ChallengeInitDeckGenerator<Card>(loadoutDeckGeneratorData);
		loadoutDeckGenerator.Generate();
	}

	/// <summary>
	/// For example, TimesCompleted 0 with no tutorial prefab assigned still yields Default.
	/// </summary>
	public static DungeonType GetDungeonPrefabType(Challenge a_challenge, ChallengeData a_data)
	{
		if (a_data.TimesCompleted == 0 && a_challenge.m_tutorialDungeonPrefab != null)
		{
			return DungeonType.Tutorial;
		}

		return DungeonType.Default;
	}

	/// <summary>
	/// Returns the first failing requirement, checking in this order: story, tier, then the
	/// IChallengeRequirement components on the challenge's GameObject in GetComponents order.
	/// Returns null only when all of them pass.
	/// </summary>
	public static IChallengeRequirement CheckRequirements(ChallengeSet a_challengeSet,
		Challenge a_challenge,
		List<ChallengeData> a_challengeData)
	{
		if (!m_challengeStoryRequirement.Check(a_challengeSet, a_challenge, a_challengeData))
		{
			return m_challengeStoryRequirement;
		}

		if (!m_tierRequirement.Check(a_challengeSet, a_challenge, a_challengeData))
		{
			return m_tierRequirement;
		}

		IChallengeRequirement[] requirements = a_challenge.GetComponents<IChallengeRequirement>();
		foreach (IChallengeRequirement requirement in requirements)
		{
			if (!requirement.Check(a_challengeSet,
				a_challenge,
				a_challengeData))
			{
				return requirement;
			}
		}

		return null;
	}

	/// <summary>
	/// Runs during Instantiate, before Load. It gives every objective channel this challenge's
	/// string library and binds the BBParameter fields to the blackboard.
	/// </summary>
	private void Awake()
	{
		m_instance = this;
		for (int i = 0; i < ObjectiveChannels.Count; i++)
		{
			ObjectiveChannel objectiveChannel = ObjectiveChannels[i];
			objectiveChannel.StringLibrary = StringLibrary;
		}

		UpdateBBFields();
	}

	/// <summary>
	/// OnDestroy undoes these three subscriptions in reverse order.
	/// </summary>
	private void Start()
	{
		SubscribeCard();
		SubscribeObjectives();
		Adventure.OnAdventureComplete += OnAdventureComplete;
	}

	private void OnDestroy()
	{
		if (this == m_instance)
		{
			m_instance = null;
		}

		Adventure.OnAdventureComplete -= OnAdventureComplete;
		UnsubscribeObjectives();
		UnsubscribeCard();
	}

	/// <summary>
	/// The play timer advances only while the last button press is more recent than the manager's
	/// IdleTime, and only when both managers exist. For example, with an IdleTime of 60, time spent
	/// 90 seconds after the last press is not counted.
	/// </summary>
	private void Update()
	{
		InputManager input = InputManager.Instance;
		ChallengeManager challengeManager = ChallengeManager.Instance;

		if (input && challengeManager && input.TimeSinceAnyButtonDown < challengeManager.IdleTime)
		{
			m_timer += Time.deltaTime;
		}
	}

	/// <summary>
	/// Returns a new ChallengeData built from m_data, not m_data itself.
	/// </summary>
	public ChallengeData Save()
	{
		return new ChallengeData(m_data);
	}

	/// <summary>
	/// Needs Dungeon set by Load and ChallengeManager.Instance present. Tracking and shop data are
	/// copied into new objects, so the save does not share them with the live run.
	/// </summary>
	public ChallengeSaveData SaveProgress()
	{
		var a_data = new ChallengeSaveData
		{
			Version = this.m_version,
			StartTime = this.m_startTime,
		};

		int objectiveChannelCount = ObjectiveChannels.Count;
		for (int i = 0; i < objectiveChannelCount; i++)
		{
			a_data.ObjectiveChannelData.Add(ObjectiveChannels[i].Save());
		}

		a_data.DungeonData = Dungeon.Save();
		a_data.Timer = m_timer;
		if (CampfireCard != null)
		{
			a_data.CampfireCardData = CampfireCard.Save();
		}
		a_data.ChallengeSet = ChallengeManager.Instance.ChallengeSet.AssetId;
		a_data.AdventuresTrackingData = new AdventuresTrackingData(m_adventuresTrackingData);
		a_data.ShopData = new ShopData(m_shopData);

		// Without a FactionRuleChanges instance, an empty list is saved instead of null.
		List<FactionRuleChangeData> rcData = new List<FactionRuleChangeData>();
		if (FactionRuleChanges.Instance != null)
		{
			rcData = FactionRuleChanges.Instance.Save();
		}

		a_data.FactionRuleChangeData = rcData;

		a_data.EnvironmentStateType = (int) m_environmentStateType;

		if (Blackboard != null)
		{
			a_data.BlackboardData = Blackboard.Save();
		}

		a_data.BlockCampfireAccess = BlockCampfireAccess;

		return a_data;
	}

	/// <summary>
	/// The copied data, not the caller's, decides the dungeon type. The dungeon is instantiated
	/// under this transform and initialised before m_dungeon is assigned and OnChallengeInit
	/// listeners run.
	/// </summary>
	public void Load(ChallengeCard a_challengeCard, ChallengeData a_challengeData)
	{
		m_card = a_challengeCard;
		m_data = new ChallengeData(a_challengeData);
		
		DungeonType dungeonType = GetDungeonPrefabType(this, Data);
		Dungeon dungeonPrefab = GetDungeonPrefab(dungeonType);
		Dungeon dungeonInstance = ObjectUtils.Instantiate(dungeonPrefab, transform, true);
		dungeonInstance.Init(dungeonType);
		
		m_dungeon = dungeonInstance;

		if (OnChallengeInit != null)
		{
			OnChallengeInit(this);
		}
	}

	/// <summary>
	/// Expects Load to have run already, because it loads into m_dungeon. Channel data is applied
	/// by index, so the saved channel count must not exceed ObjectiveChannels.Count.
	/// </summary>
	public void LoadProgress(ChallengeSaveData a_saveData)
	{
		ChallengeManager.Instance.SetChallengeSet(a_saveData.ChallengeSet);
		int objectiveChannelCount = a_saveData.ObjectiveChannelData.Count;
		for (int i = 0; i < objectiveChannelCount; i++)
		{
			ObjectiveChannels[i].Load(a_saveData.ObjectiveChannelData[i]);
		}

		m_dungeon.Load(a_saveData.DungeonData);
		m_timer = a_saveData.Timer;
		m_startTime = a_saveData.StartTime;

		// The campfire card is rebuilt in the campfire deck only when one was saved; otherwise
		// m_campfireCard keeps its current value.
		if (a_saveData.CampfireCardData != null)
		{
			m_campfireCard = Card.Create(a_saveData.CampfireCardData, DeckManager.Instance.CampfireDeck, true) as EncounterCard;
		}

		m_adventuresTrackingData = new AdventuresTrackingData(a_saveData.AdventuresTrackingData);
		m_shopData = new ShopData(a_saveData.ShopData);

		if (FactionRuleChanges.Instance != null)
		{
			FactionRuleChanges.Instance.Load(a_saveData.FactionRuleChangeData);
		}

		m_environmentStateType = (EnvironmentStateType)a_saveData.EnvironmentStateType;
		if (Blackboard != null)
		{
			Blackboard.Load(a_saveData.BlackboardData);
		}

		BlockCampfireAccess = a_saveData.BlockCampfireAccess;
	}

	/// <summary>
	/// Any value outside the two enum members throws ArgumentOutOfRangeException.
	/// </summary>
	public Dungeon GetDungeonPrefab(DungeonType a_dungeonType)
	{
		switch (a_dungeonType)
		{
		case DungeonType.Default:
			return m_dungeonPrefab;

		case DungeonType.Tutorial:
			return m_tutorialDungeonPrefab;
		}

		throw new ArgumentOutOfRangeException();
	}

	private void SubscribeCard()
	{
		// Unity's bool conversion treats a destroyed card as false, so a destroyed card is skipped
		// like a missing one.
		if (m_card)
		{
			m_card.SubscribeEventListeners();
		}
	}

	private void UnsubscribeCard()
	{
		if (m_card)
		{
			m_card.UnsubscribeEventListeners();
		}
	}

	/// <summary>
	/// Does nothing when no EventManager exists. Each listener is initialised before it is
	/// subscribed, and its trigger is routed to HandleObjectiveListener.
	/// </summary>
	private void SubscribeObjectives()
	{
		EventManager manager = EventManager.Instance;
		if (manager != null)
		{
			foreach (Fentera.EventListener listener in m_objectiveEventListeners)
			{
				listener.Init();
				EventManager.Instance.Subscribe(listener);
				listener.OnHandleTrigger += HandleObjectiveListener;
			}
		}
	}

	/// <summary>
	/// Runs for every listener whether or not SubscribeObjectives found an EventManager.
	/// </summary>
	private void UnsubscribeObjectives()
	{
		foreach (Fentera.EventListener listener in m_objectiveEventListeners)
		{
			UnsubscribeObjective(listener);
		}
	}

	public void UnsubscribeObjective(Fentera.EventListener a_listener)
	{
		EventManager.Unsubscribe(a_listener);
		a_listener.OnHandleTrigger -= HandleObjectiveListener;
	}

	/// <summary>
	/// Always answers true to the callback, and skips the call when no callback is given.
	/// </summary>
	private void HandleObjectiveListener(Fentera.EventListener a_listener, Agent a_agent, Action<bool> a_callback)
	{
		if (a_callback != null)
		{
			a_callback(true);
		}
	}

	public void SetStatus(StatusType a_statusType)
	{
		m_statusType = a_statusType;
		if (m_statusType == StatusType.Success
			|| m_statusType == StatusType.SuccessToken)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.ChallengeComplete);
		}
	}

	/// <summary>
	/// Any EncounterCard has the mark; every other card type does not.
	/// </summary>
	public bool HasDealersMark(Card a_card)
	{
		return a_card is EncounterCard;
	}

	public void UpdateBBFields()
	{
		BBParameter.SetBBFields(this, m_blackboard, null);
	}

	/// <summary>
	/// Coroutine that yields one frame after each default equipment card. DefaultEquipment must
	/// resolve, since its Cards are read without a null check.
	/// </summary>
	public IEnumerator InitDefaultEquipment(bool a_isFirstChallenge)
	{
		foreach (Card card in DefaultEquipment.Cards)
		{
		    // On the first challenge, equipment whose category is Armour is skipped; all other
		    // cards are added.
		    if (a_isFirstChallenge)
		    {
		        var equipmentCard = card as EquipmentCard;
		        
		        // skip body armour if first challenge.
		        if (equipmentCard != null && equipmentCard.EquipmentCategory == Equipment.EquipmentType.Armour)
		        {
		            continue;
		        }
		    }
		    
			CardData cardData = card.Save();
			AddEquipment(cardData);
			yield return null;
		}

		// disguise equipment
		if (!ProfileManager.Instance.Profile.CustomisationData.EthnicitySet)
		{
			// When no ethnicity is set, the coroutine waits one more frame and then adds the hood
			// and armour disguise cards.
			yield return null;
			AddEquipment(CustomisationHelper.Instance.HoodDisguise.CardData);
			AddEquipment(CustomisationHelper.Instance.ArmorDisguise.CardData);
		}
	}

	/// <summary>
	/// Changes the CardData passed in, giving it a fresh GUID instance id and the Default flag. The
	/// card is created out of action, reserved, and then marked as seen by the player.
	/// </summary>
	private void AddEquipment(CardData a_data)
	{
		a_data.InstanceId = Guid.NewGuid().ToString();
		a_data.Default = true;
		var equipmentCard = Card.Create(a_data, DeckManager.Instance.PlayerOutOfActionContainer, false) as EquipmentCard;
		PlayerEquipment.Reserve(equipmentCard, DeckManager.Instance.ReserveDeck, null, 0f);
		var inventoryData = Player.Instance.InventoryData;
		// The first shield added becomes the inventory's last shield only while none is recorded.
		if (inventoryData.LastShield == null && equipmentCard.EquipmentCategory == Equipment.EquipmentType.Shield)
		{
			Inventory.SetLastShield(inventoryData, equipmentCard.Equipment as ShieldRef, equipmentCard);
		}

		Player.Instance.SeeCard(equipmentCard);
	}

	/// <summary>
	/// If the campfire link does not resolve to an EncounterCard, m_campfireCard is left unchanged.
	/// </summary>
	public void CreateCampfireCard(CardContainer a_container)
	{
		EncounterCard campfireCard = CampfireCardPrefab;
		if (campfireCard != null)
		{
			m_campfireCard = Card.Create(campfireCard, a_container, true, null) as EncounterCard;
		}
	}

	/// <summary>
	/// Records a copy of the adventure's tracking data and raises the profile's completed-adventure
	/// count. Best progress and its analytics post change only on a new record; for example, a best
	/// of 3 becomes 4 when the fourth adventure completes.
	/// </summary>
	private void OnAdventureComplete(Adventure a_adventure)
	{
		m_adventuresTrackingData.CompletedAdventures.Add(new AdventureTrackingData(a_adventure.TrackingData));
		ProfileManager.Instance.Profile.AdventuresComplete++;

		if (OnAdventureEndEvent != null)
		{
			OnAdventureEndEvent(this, a_adventure);
		}

		int numAdventures = m_adventuresTrackingData.CompletedAdventures.Count;
		if (numAdventures > Data.BestAdventureProgress)
		{
			Data.BestAdventureProgress = numAdventures;
			Analytics.PostBestAdventureProgress(numAdventures);
		}
	}

	/// <summary>
	/// Multiplies by the global factor, then by one category factor, and rounds up. For example, a
	/// score of 7 with a global factor of 1.5 and an adventures factor of 1 gives 10.5, which
	/// becomes 11. Categories not listed throw NotSupportedException.
	/// </summary>
	public int ApplyScoreMultiplier(ScoreCategoryEnum a_scoreCategory, int a_score)
	{
		float score = a_score * m_scoreMultiplierGlobal;
		switch (a_scoreCategory)
		{
			case ScoreCategoryEnum.CompletedTrialCards:
				score *= m_scoreMultiplierTrials;
				break;
			case ScoreCategoryEnum.SacrificedEquipment:
				score *= m_scoreMultiplierEquipment;
				break;
			case ScoreCategoryEnum.SacrificedBlessings:
				score *= m_scoreMultiplierBlessings;
				break;
			case ScoreCategoryEnum.WillingCurses:
				score *= m_scoreMultiplierCurses;
				break;
			case ScoreCategoryEnum.CompletedAdventureCards:
				score *= m_scoreMultiplierAdventures;
				break;
			default:
				throw new NotSupportedException();
		}

		return Mathf.CeilToInt(score);
	}

	/// <summary>
	/// A null array equips nothing. Links that resolve to null are skipped, and each resolved
	/// prefab gets a new instance that is equipped on the player.
	/// </summary>
	public void EquipRuleChanges()
	{
		if (m_ruleChanges != null)
		{
			for (int i = 0; i < m_ruleChanges.Length; i++)
			{
				RuleChange rcPrefab = m_ruleChanges[i].Resolve();
				if (rcPrefab != null)
				{
					RuleChange rcInstance = RuleChange.Create(rcPrefab, null);
					PlayerRuleChanges.Equip(rcInstance);
				}
			}
		}
	}

	/// <summary>
	/// Inserts the context or overwrites an existing one, keeping one context per end type.
	/// </summary>
	public void AddEndRunContext(PlayerEndRunType a_endRunType, EndRunMenu.Context a_context)
	{
		if (!m_endRunContext.ContainsKey(a_endRunType))
		{
			m_endRunContext.Add(a_endRunType, a_context);
		}
		else
		{
			m_endRunContext[a_endRunType] = a_context;
		}
	}

	/// <summary>
	/// A stored context wins. Otherwise a context is built from the matching EndRunText using this
	/// challenge's string library. The built context is not stored, and the result is null when no
	/// valid text applies.
	/// </summary>
	public EndRunMenu.Context GetEndRunContext(PlayerEndRunType a_endRunType, PlayerDeathType a_deathType)
	{
		EndRunMenu.Context context = null;
		if (!m_endRunContext.TryGetValue(a_endRunType, out context))
		{
			EndRunText endRunText = GetEndRunText(a_endRunType, a_deathType);
			if (endRunText != null)
			{
				var endRunMenuContext = new EndRunMenu.Context();
				endRunMenuContext.TitleText = endRunText.Title;
				endRunMenuContext.TitleStringLib = StringLibrary;
				endRunMenuContext.SubtitleText = endRunText.Subtitle;
				endRunMenuContext.SubtitleStringLib = StringLibrary;

				context = endRunMenuContext;
			}
		}

		return context;
	}

	/// <summary>
	/// Challenge end types use the fail text only when Status is Fail. Death uses the text for the
	/// combat, starvation or wounds death type. The enum's default end type with a Combat death
	/// also uses the combat text. Any other combination returns null, and text that fails IsValid
	/// becomes null too.
	/// </summary>
	private EndRunText GetEndRunText(PlayerEndRunType a_endRunType, PlayerDeathType a_deathType)
	{
		EndRunText endRunText = null;
		if (a_endRunType == PlayerEndRunType.Challenge && Status == StatusType.Fail)
		{
			endRunText = m_challengeFailText;
		}
		else if (a_endRunType == PlayerEndRunType.Forfeit)
		{
			endRunText = m_forfeitText;
		}
		else if (a_endRunType == PlayerEndRunType.Death)
		{
			if (a_deathType == PlayerDeathType.Combat)
			{
				endRunText = m_combatDeathText;
			}
			else if (a_deathType == PlayerDeathType.Starvation)
			{
				endRunText = m_starvationDeathText;
			}
			else if (a_deathType == PlayerDeathType.Wounds)
			{
				endRunText = m_woundsDeathText;
			}
		}
		else if (a_endRunType == default(PlayerEndRunType)
			&& a_deathType == PlayerDeathType.Combat)
		{
			endRunText = m_combatDeathText;
		}

		if (endRunText != null && !endRunText.IsValid)
		{
			endRunText = null;
		}

		return endRunText;
	}

	/// <summary>
	/// Returns Brimstone as soon as any of the four deck lists holds a hard-mode card, and Common
	/// otherwise.
	/// </summary>
	private CardRarity GetDifficulty()
	{
		CardRarity lowestRarity = GetDeckDifficulty(PlayerDeckData.EncounterCardData);
		if (lowestRarity == CardRarity.Brimstone)
		{
			return lowestRarity;
		}

		lowestRarity = GetDeckDifficulty(PlayerDeckData.EquipmentCardData);
		if (lowestRarity == CardRarity.Brimstone)
		{
			return lowestRarity;
		}

		lowestRarity = GetDeckDifficulty(PlayerDeckData.CompanionCardData);
		if (lowestRarity == CardRarity.Brimstone)
		{
			return lowestRarity;
		}

		lowestRarity = GetDeckDifficulty(PlayerDeckData.LoadoutCardData);
		if (lowestRarity == CardRarity.Brimstone)
		{
			return lowestRarity;
		}

		return CardRarity.Common;
	}

	private CardRarity GetDeckDifficulty(List<CardData> a_cardData)
	{
		for (int i = 0; i < a_cardData.Count; i++)
		{
			if (IsHardModeCard(a_cardData[i]))
			{
				return CardRarity.Brimstone;
			}
		}

		return CardRarity.Common;
	}

	public void OnBeforeSerialize()
	{

	}

	/// <summary>
	/// Returns early when JSONSerializer runtime optimisations are on and the instance ID is
	/// positive. Otherwise each BBParameter is rebuilt from its JSON string, and empty strings keep
	/// the current value. The serializer context is reset at the end.
	/// </summary>
	public void OnAfterDeserialize()
	{
		if (JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0)
		{
			return;
		}

		if (!string.IsNullOrEmpty(m_eatRateString))
		{
			m_eatRate = JSONSerializer.Deserialize<BBParameter<int>>(m_eatRateString);
		}

		if (!string.IsNullOrEmpty(m_eatAmountString))
		{
			m_eatAmount = JSONSerializer.Deserialize<BBParameter<int>>(m_eatAmountString);
		}

		if (!string.IsNullOrEmpty(m_healthFromEatingString))
		{
			m_healthFromEating = JSONSerializer.Deserialize<BBParameter<float>>(m_healthFromEatingString);
		}

		if (!string.IsNullOrEmpty(m_healthFromStarvingString))
		{
			m_healthFromStarving = JSONSerializer.Deserialize<BBParameter<float>>(m_healthFromStarvingString);
		}

		if (!string.IsNullOrEmpty(m_analyticVariableString))
		{
			m_analyticVariable = JSONSerializer.Deserialize<BBParameter>(m_analyticVariableString);
		}

		JSONSerializer.ResetContext();
	}

	/// <summary>
	/// Yields the non-null objective listeners in list order.
	/// </summary>
	public IEnumerable<ITaskHolder> GetTaskHolders()
	{
		int objectiveCount = m_objectiveEventListeners.Count;
		for (int i = 0; i < objectiveCount; i++)
		{
			Fentera.EventListener eventListener = m_objectiveEventListeners[i];
			if (eventListener != null)
			{
				yield return eventListener;
			}
		}
	}

	/// <summary>
	/// Yields whichever dungeon prefabs are assigned, default before tutorial.
	/// </summary>
	public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
	{
		if (m_dungeonPrefab != null)
		{
			yield return m_dungeonPrefab;
		}

		if (m_tutorialDungeonPrefab != null)
		{
			yield return m_tutorialDungeonPrefab;
		}
	}

	/// <summary>
	/// Yields the campfire card, then dealer cards, then brimstone prefabs, and skips links that
	/// resolve to null.
	/// </summary>
	public IEnumerable<Card> GetCards()
	{
		if (m_campfireCardLink != null)
		{
			Card campfireCard = m_campfireCardLink.Resolve();
			if (campfireCard != null)
			{
				yield return campfireCard;
			}
		}

		int dealerCardCount = m_dealerCards.Count;
		for (int i = 0; i < dealerCardCount; i++)
		{
			Card dealerCard = m_dealerCards[i].Resolve();
			if (dealerCard != null)
			{
				yield return dealerCard;
			}
		}

		int brimstoneCardCount = m_brimstoneCardPrefabs.Count;
		for (int i = 0; i < brimstoneCardCount; i++)
		{
			Card brimstoneCard = m_brimstoneCardPrefabs[i].Resolve();
			if (brimstoneCard != null)
			{
				yield return brimstoneCard;
			}
		}
	}

	/// <summary>
	/// The blackboard is wrapped in a BlackboardCardHolder so its cards can be enumerated next to
	/// the dungeon prefabs.
	/// </summary>
	public IEnumerable<ICardHolder> GetCardHolders()
	{
		if (m_blackboard != null)
		{
			yield return new BlackboardCardHolder(m_blackboard);
		}

		if (m_dungeonPrefab != null)
		{
			yield return m_dungeonPrefab;
		}

		if (m_tutorialDungeonPrefab != null)
		{
			yield return m_tutorialDungeonPrefab;
		}
	}

	public IEnumerable<ICardHolderProxy> GetCardHolderProxies()
	{
		if (m_dungeonPrefab != null)
		{
			yield return m_dungeonPrefab;
		}

		if (m_tutorialDungeonPrefab != null)
		{
			yield return m_tutorialDungeonPrefab;
		}
	}

	/// <summary>
	/// Order is default equipment, then Decks, then FallbackCardSets. Only the default equipment is
	/// null-checked here.
	/// </summary>
	public IEnumerable<CardSet> GetCardSets()
	{
		CardSet defaultEquipment = DefaultEquipment;
		if (defaultEquipment != null)
		{
			yield return defaultEquipment;
		}

		foreach (CardSet deck in Decks)
		{
			yield return deck;
		}

		foreach (CardSet fallback in FallbackCardSets)
		{
			yield return fallback;
		}
	}

	/// <summary>
	/// Yields every deck from Decks, then the deck and loadout recommendation configs.
	/// </summary>
	public IEnumerable<IValidatable> Validatables
	{
		get
		{
			foreach (CardSet deck in Decks)
			{
				yield return deck;
			}

			yield return RecommendedDeckConfig;
			yield return RecommendedLoadoutConfig;
		}
	}

	/// <summary>
	/// Only null entries from the local deck list can reach this check, because Decks drops shared
	/// links that resolve to null. Unlike DeckRecommendationConfig.Validate, a missing callback is
	/// allowed.
	/// </summary>
	public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback = null)
	{
		foreach (CardSet deck in Decks)
		{
			if (deck == null)
			{
				string message = "Challenge has a null deck";
				if (a_failCallback != null)
				{
					a_failCallback(this, message);
				}
			}
		}
	}

	public PlayerDeckData PlayerDeckData
	{
		get { return Data.PlayerDeckData; }
	}

	/// <summary>
	/// Resolves every brimstone link on each call and compares CardData Ids. It returns true on the
	/// first match and false when the list is empty or nothing matches.
	/// </summary>
	public bool IsHardModeCard(CardData a_cardData)
	{
		for (int i = 0; i < m_brimstoneCardPrefabs.Count; i++)
		{
			Card card = m_brimstoneCardPrefabs[i].Resolve();
			if (card != null)
			{
				CardData cardData = card.CardData;
				if (a_cardData.Id == cardData.Id)
				{
					return true;
				}
			}
		}

		return false;
	}
	
	public void OnCardDataAddedToDeck(CardData a_cardData, List<CardData> a_cardDataList)
	{
		
	}

	public void OnCardDataRemovedFromDeck(CardData a_cardData, List<CardData> a_cardDataList)
	{
		
	}
}
