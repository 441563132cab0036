/*
 * Holds the state of the current run's player, reached through a static instance: health, max
 * health, food, gold, fame and poison stats from serialized components, four defence stats that
 * feed a total, one score stat per category, and running totals of healing, damage and resources
 * gained. Reset builds a fresh run from Challenge.Instance, and Save and Load move the same values
 * to and from PlayerData. Eating, starving, poison ticks and poison steps each send their amount
 * through a card-group event and then a simple event, so listeners can change the value before it
 * is applied, and each stage continues through a callback. In combat, health changes on the
 * spawned controller's Destroyable are copied back into the Health stat. Food, gold and fame can
 * be held in a queue during combat and applied afterwards one at a time. TryEndRun and
 * CanContinueRun decide from challenge status, health and any pending death type whether the run
 * is over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using Fentera;
using Action = System.Action;
using Fentera.Data;
using Fentera.Cameras;

public class Player : MonoBehaviour
{
	public delegate int GetFuelDelegate ();
	/// <summary>
	/// Signature for OnPlayerScoreInit, which InitScore raises once the run's score record has been
	/// tagged with its challenge and companion.
	/// </summary>
	public delegate void PlayerDelegate ();
	public delegate void PoisonDelegate ();
	public delegate void StarveDelegate ();

	/// <summary>
	/// Source tag passed to Health.Set by ApplyEat and also by ApplyStarve, so OnHealthUpdated
	/// counts both eating gains and starvation losses in the eating totals.
	/// </summary>
	public struct HealthFromEating : IStatModSource
	{
		public IStatModSource StatModSource
		{
			get { return this; }
		}
	}

	/// <summary>
	/// Source tag for health values copied from the combat Destroyable; OnHealthUpdated sends these
	/// changes to the combat totals.
	/// </summary>
	public struct HealthFromCombat : IStatModSource
	{
		public IStatModSource StatModSource
		{
			get { return this; }
		}
	}

	/// <summary>
	/// Source tag for poison damage; OnHealthUpdated has no branch for it, so poison damage ends up
	/// in the "other" totals.
	/// </summary>
	public struct HealthFromPoison : IStatModSource
	{
		public IStatModSource StatModSource
		{
			get { return this; }
		}
	}

	/// <summary>
	/// Raised by Starve before its event chain begins, so listeners run before the starvation
	/// amount is adjusted or applied.
	/// </summary>
	public Player.StarveDelegate OnStarve;
	/// <summary>
	/// Raised through TriggerPoisonRefresh when a poison tick is about to remove a stack and deal
	/// damage.
	/// </summary>
	public Player.PoisonDelegate OnPoison;
	public static PlayerDelegate OnPlayerScoreInit;

	[SerializeField] private PlayerHealthStat m_health;
	[SerializeField] private PlayerMaxHealthStat m_maxHealth;
	[SerializeField] private PlayerFoodStat m_food;
	[SerializeField] private PlayerGoldStat m_gold;
	[SerializeField] private PlayerFameStat m_fame;
	[SerializeField] private PlayerPoisonStat m_poison;
	[SerializeField] private PlayerPoisonCounterStat m_poisonCounter;
	[SerializeField] private PlayerCamera m_playerCameraPrefab;
	/// <summary>
	/// Asset bundle path of the controller prefab; LoadPlayerControllerAsync loads it, and the
	/// caller passes the loaded prefab to InstantiatePlayerController.
	/// </summary>
	[SerializeField, AssetBundleLink(typeof(PlayerController), "player", true)] private string m_playerControllerPrefab;
	/// <summary>
	/// Resolved again every time InitialDeck or InitialLoadout is read.
	/// </summary>
	[SerializeField] private CardSetLink m_initialDeck;
	[SerializeField] private CardSetLink m_initialLoadout;
	[SerializeField] private PlayerCustomisation m_customisation;

	/// <summary>
	/// Applied to the UI camera's vignette when starvation (ApplyStarve) or poison damage
	/// (ApplyPoisonDamage) is applied.
	/// </summary>
	[SerializeField] private CameraVignetteConfig m_starveVignetteConfig;
	[SerializeField] private CameraVignetteConfig m_poisonVignetteConfig;

	/// <summary>
	/// Used by Reset when the current challenge supplies no poison data of its own.
	/// </summary>
	[SerializeField] private PoisonData m_defaultPoisonData;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; static helpers and several methods here reach the
	/// player only through this field.
	/// </summary>
	private static Player m_instance;

	private PlayerController m_playerController;
	private Destroyable m_destroyable;
	/// <summary>
	/// Built from profile data by Init, each on its own child object; Init destroys the previous
	/// object before it builds a replacement.
	/// </summary>
	private PlayerCardSet m_deckCardSet;
	private PlayerCardSet m_loadoutCardSet;
	private PlayerCardSet m_customisationCardSet;
	private CompanionCard m_companionCard;
	/// <summary>
	/// Stays None until SetPendingDeath or TryEndRun records a cause; GetEndRunType turns any other
	/// value into Death or Forfeit.
	/// </summary>
	private PlayerDeathType m_deathType;
	private PlayerEndRunType m_endRunType;

	/// <summary>
	/// Handed to the controller's components in InstantiatePlayerController; ClearInventory swaps
	/// in a new, empty inventory object.
	/// </summary>
	private Inventory.Data m_inventoryData = new Inventory.Data();
	private Modifiers.Data m_modifiersData = new Modifiers.Data();
	private Utilities.Data m_utilitiesData = new Utilities.Data();
	private Trials.Data m_trialsData = new Trials.Data();
	private RuleChanges.Data m_ruleChangesData = new RuleChanges.Data();

	private PlayerDeckUtils m_playerDeckUtils = new PlayerDeckUtils();

	/// <summary>
	/// Reset points this at the Food stat, so UseFuel spends food.
	/// </summary>
	private IntStat m_fuel;
	/// <summary>
	/// Created as components in Awake rather than serialized; Total's offset holds the sum of the
	/// four part values, each clamped at zero.
	/// </summary>
	private PlayerDefenceStat m_defenceArmour;
	private PlayerDefenceStat m_defenceHelm;
	private PlayerDefenceStat m_defenceShield;
	private PlayerDefenceStat m_defenceRings;
	private PlayerDefenceStat m_defenceTotal;
	private List<Card> m_projectedCards = new List<Card>();
	/// <summary>
	/// Filled by OnHealthUpdated by the source of each change; damage is stored as a positive
	/// amount.
	/// </summary>
	private float m_totalHealingEating;
	private float m_totalHealingFortune;
	private float m_totalHealingCombat;
	private float m_totalHealingOther;
	private float m_totalDamageEating;
	private float m_totalDamageFortune;
	private float m_totalDamageCombat;
	private float m_totalDamageOther;
	/// <summary>
	/// Only increases are added, through the OnIncreased handlers that Reset installs, so spending
	/// never lowers these totals.
	/// </summary>
	private int m_totalFood;
	private int m_totalGold;
	private int m_totalFame;
	/// <summary>
	/// Incremented on every Encounter.OnEncounterStart and carried through Save and Load.
	/// </summary>
	private int m_encounterCounter;
	private int m_startingCardsIndex;
	/// <summary>
	/// -1 means no ability use count was read; CacheAbilityUse fills these after a fight.
	/// </summary>
	private int m_lastCombatArtifactUsed;
	private int m_lastCombatWeaponUsed;
	private bool m_forceKilled;
	/// <summary>
	/// Added to the challenge's starting food in both Reset and InitForCustomisation.
	/// </summary>
	private int m_startingFoodOffset;
	private int m_diceCount;
	private int m_diceRerolls = 1;

	private float m_thiefResourceMultiplier = 1f;
	private float m_thiefEquipmentMultiplier = 1f;
	private float m_weaponDamageMultiplier = 1f;

	/// <summary>
	/// Score items for each category, keyed by the int value of ScoreCategoryEnum; m_runScoreStats
	/// shows the totals worked out from these lists.
	/// </summary>
	private ScoreData m_runScore = new ScoreData();
	private PlayerPointsStat m_totalSCore;
	private Dictionary<ScoreCategoryEnum, PlayerPointsStat> m_runScoreStats;

	/// <summary>
	/// Working queue for ApplyQueuedStats; each stat is dequeued only when the stat before it has
	/// finished applying.
	/// </summary>
	private Queue<Stat<int>> m_statQueue = new Queue<Stat<int>>();

	private bool m_apprenticeCombat;

	/// <summary>
	/// Copied from the chosen PoisonData on every Reset.
	/// </summary>
	private ModifiableFloat m_poisonFoodHealingModifier;
	private ModifiableFloat m_poisonDamagePercent;
	private ModifiableFloat m_poisonStepsPerStack;
	private float m_damageUntilPoisoned;
	private float m_poisonRecoveryRate;
	private float m_poisonRecoveryDelay;

	public static Player Instance { get { return m_instance; } }
	public PlayerController PlayerController { get { return m_playerController; } }
	public Destroyable Destroyable { get { return m_destroyable; } }
	public PlayerCustomisation Customisation { get { return m_customisation; } }
	public PlayerCardSet DeckCardSet { get { return m_deckCardSet; } }
	public PlayerCardSet LoadoutCardSet { get { return m_loadoutCardSet; } }
	public PlayerCardSet CustomisationCardSet { get { return m_customisationCardSet; } }
	public PlayerDeckUtils PlayerDeckUtils { get { return m_playerDeckUtils; } }
	public Inventory.Data InventoryData { get { return m_inventoryData; } set { m_inventoryData = value; } }
	public Modifiers.Data ModifiersData { get { return m_modifiersData; } set { m_modifiersData = value; } }
	public Utilities.Data UtilitiesData { get { return m_utilitiesData; } set { m_utilitiesData = value; } }
	public Trials.Data TrialsData { get { return m_trialsData; } set { m_trialsData = value; } }
	public RuleChanges.Data RuleChangesData { get { return m_ruleChangesData; } set { m_ruleChangesData = value; } }
	public CompanionCard CompanionCard { get { return m_companionCard; } }
	public PlayerDeathType DeathType { get { return m_deathType; } }
	public PlayerEndRunType EndRunType { get { return m_endRunType; } }
	public int StartingCardsIndex { get { return m_startingCardsIndex; } set { m_startingCardsIndex = value; } }

	public IntStat Fuel { get { return m_fuel; } set { m_fuel = value; } }
	public PlayerPoisonStat Poison { get { return m_poison; } }
	public PlayerPoisonCounterStat PoisonCounter { get { return m_poisonCounter; } }
	public PlayerFoodStat Food { get { return m_food; } }
	public PlayerFameStat Fame { get { return m_fame; } }
	public PlayerGoldStat Gold { get { return m_gold; } }
	public PlayerHealthStat Health { get { return m_health; } }
	public PlayerMaxHealthStat MaxHealth { get { return m_maxHealth; } }
	public PlayerDefenceStat DefenceArmour { get { return m_defenceArmour; } }
	public PlayerDefenceStat DefenceHelm { get { return m_defenceHelm; } }
	public PlayerDefenceStat DefenceShield { get { return m_defenceShield; } }
	public PlayerDefenceStat DefenceRings { get { return m_defenceRings; } }
	public PlayerDefenceStat DefenceTotal { get { return m_defenceTotal; } }
	public float TotalHealingEating { get { return m_totalHealingEating; } }
	public float TotalHealingFortune { get { return m_totalHealingFortune; } }
	public float TotalHealingCombat { get { return m_totalHealingCombat; } }
	public float TotalHealingOther { get { return m_totalHealingOther; } }
	public float TotalDamageEating { get { return m_totalDamageEating; } }
	public float TotalDamageFortune { get { return m_totalDamageFortune; } }
	public float TotalDamageCombat { get { return m_totalDamageCombat; } }
	public float TotalDamageOther { get { return m_totalDamageOther; } }
	public int TotalFood { get { return m_totalFood; } }
	public int TotalGold { get { return m_totalGold; } }
	public int TotalFame { get { return m_totalFame; } }
	public int LastCombatArtifactUsed { get { return m_lastCombatArtifactUsed; } }
	public int LastCombatWeaponUsed { get { return m_lastCombatWeaponUsed; } }

	public CardSet InitialDeck { get { return m_initialDeck.Resolve(); } }
	public CardSet InitialLoadout { get { return m_initialLoadout.Resolve(); } }
	public bool Forfeit { get { return m_deathType == PlayerDeathType.Forfeit; } }
	public bool ForceKilled { get { return m_forceKilled; } }
	public int StartingFoodOffset { get { return m_startingFoodOffset; } set { m_startingFoodOffset = value; } }
	public int DiceCount { get { return m_diceCount; } set { m_diceCount = value; } }
	public int DiceRerolls { get { return m_diceRerolls; } }
	public float ThiefResourceMultiplier { get { return m_thiefResourceMultiplier; } set { m_thiefResourceMultiplier = value; } }
	public float ThiefEquipmentMultiplier { get { return m_thiefEquipmentMultiplier; } set { m_thiefEquipmentMultiplier = value; } }
	public float WeaponDamageMultiplier { get { return m_weaponDamageMultiplier; } set { m_weaponDamageMultiplier = value; } }
	public ScoreData RunScore { get { return m_runScore; } }
	public Dictionary<ScoreCategoryEnum, PlayerPointsStat> RunScoreStats { get { return m_runScoreStats; } }
	/// <summary>
	/// The Total key is always present, because InitScore adds a stat for every enum value.
	/// </summary>
	public int CurrentScore { get { return m_runScoreStats[ScoreCategoryEnum.Total].Get(); } }
	public bool IsPoisoned { get { return Poison.Get() > 0; } }

	public float PoisonFoodHealingModifier_Value { get { return m_poisonFoodHealingModifier.Value; } }
	public float PoisonDamagePercent_Value { get { return m_poisonDamagePercent.Value; } }
	/// <summary>
	/// Rounded down to whole steps, so a modified value of 3.7 gives 3.
	/// </summary>
	public int PoisonStepsPerStack_Value { get { return Mathf.FloorToInt(m_poisonStepsPerStack.Value); } }

	public bool ApprenticeCombat { get { return m_apprenticeCombat; } set { m_apprenticeCombat = value; } }

	public ModifiableFloat PoisonFoodHealingModifier { get { return m_poisonFoodHealingModifier; } }
	public ModifiableFloat PoisonDamagePercent { get { return m_poisonDamagePercent; } }
	public ModifiableFloat PoisonStepsPerStack { get { return m_poisonStepsPerStack; } }
	public float DamageUntilPoisoned { get { return m_damageUntilPoisoned; } }
	public float PoisonRecoveryDelay { get { return m_poisonRecoveryDelay; } }
	public float PoisonRecoveryRate { get { return m_poisonRecoveryRate; } }
	/// <summary>
	/// The order here (food, gold, fame) sets the order in which queued combat changes are applied
	/// and announced.
	/// </summary>
	private IEnumerable<Stat<int>> DelayedCombatStats
	{
		get
		{
			yield return Food;
			yield return Gold;
			yield return Fame;
		}
	}

	/// <summary>
	/// Sets the instance and builds the defence and score stats before Start or Reset reads them.
	/// It also registers CanContinueRun so the encounter tree asks whether the run may go on before
	/// it enters a node.
	/// </summary>
	private void Awake ()
	{
		m_instance = this;

		// A child object keeps the runtime defence components apart from the serialized stats; its
		// transform is zeroed so it sits at the player's origin.
		GameObject defenceGameObject = new GameObject("Defence");
		Transform defenceTransform = defenceGameObject.transform;
		defenceTransform.parent = transform;
		defenceTransform.localPosition = Vector3.zero;
		defenceTransform.localRotation = Quaternion.identity;
		defenceTransform.localScale = Vector3.one;
		m_defenceArmour = defenceGameObject.AddComponent<PlayerDefenceArmourStat>();
		m_defenceHelm = defenceGameObject.AddComponent<PlayerDefenceHelmStat>();
		m_defenceShield = defenceGameObject.AddComponent<PlayerDefenceShieldStat>();
		m_defenceRings = defenceGameObject.AddComponent<PlayerDefenceRingsStat>();
		m_defenceTotal = defenceGameObject.AddComponent<PlayerDefenceTotalStat>();

		// Must come before any Reset or Load, because both use m_runScoreStats.
		InitScore();

		// Only the four part stats are wired, so each change to a part moves the total's offset by
		// the clamped difference.
		m_defenceArmour.OnUpdated += OnDefenceArmourUpdated;
		m_defenceHelm.OnUpdated += OnDefenceHelmUpdated;
		m_defenceShield.OnUpdated += OnDefenceShieldUpdated;
		m_defenceRings.OnUpdated += OnDefenceRingsUpdated;

		EncounterTree.CanEnterNode += CanContinueRun;
	}

	/// <summary>
	/// Hooks encounter starts to the encounter counter, max-health drops to a voice cue, and poison
	/// changes to the poison counter reset.
	/// </summary>
	private void Start ()
	{
		Encounter.OnEncounterStart += OnEncounterStarted;
		MaxHealth.OnUpdated += OnMaxHealthChanged;
		Poison.OnUpdated += OnPoisonChanged;
	}

	private void OnDestroy ()
	{
		Encounter.OnEncounterStart -= OnEncounterStarted;
		EncounterTree.CanEnterNode -= CanContinueRun;

		Poison.OnUpdated -= OnPoisonChanged;

		m_instance = null;
	}

	/// <summary>
	/// Adds one PlayerPointsStat per distinct enum value to a child "Score" object. Distinct drops
	/// enum members that share a numeric value; without it, Dictionary.Add would throw on the
	/// repeated key.
	/// </summary>
	private void InitScore()
	{
		GameObject scoreGameObject = new GameObject("Score");
		scoreGameObject.transform.parent = transform;

		m_runScoreStats = new Dictionary<ScoreCategoryEnum, PlayerPointsStat>();
		foreach(ScoreCategoryEnum scoreCategoryEnum in Enum.GetValues(typeof(ScoreCategoryEnum)).Cast<ScoreCategoryEnum>().Distinct())
		{
			PlayerPointsStat scoreStat = scoreGameObject.AddComponent<PlayerPointsStat>();
			scoreStat.Category = scoreCategoryEnum;
			m_runScoreStats.Add(scoreCategoryEnum, scoreStat);
		}
	}

	/// <summary>
	/// Reset reads the equipped companion when it tags the run's score record.
	/// </summary>
	public static void EquipCompanion(Player a_player, CompanionCard a_companionCard)
	{
		a_player.m_companionCard = a_companionCard;
	}

	public static void UnequipCompanion(Player a_player)
	{
		a_player.m_companionCard = null;
	}

	public void ClearInventory()
	{
		m_inventoryData = new Inventory.Data();
	}

	/// <summary>
	/// In a normal run, rebuilds the deck, loadout and customisation card sets from the current
	/// profile. Each old set's object is destroyed first so only one of each is rebuilt. Unity's
	/// Destroy takes effect at the end of the frame, so the old and new objects exist side by side
	/// until then. Customisation is initialised in every kind of run.
	/// </summary>
	public void Init()
	{
		if(!Game.IsDevRun)
		{
			ProfileData profile = ProfileManager.Instance.Profile;

			if (m_deckCardSet != null)
			{
				GameObject.Destroy(m_deckCardSet.gameObject);
			}
			m_deckCardSet = this.LoadCardSet("PlayerDeckCardSet", profile.DeckCardSetData);

			if (m_loadoutCardSet != null)
			{
				GameObject.Destroy(m_loadoutCardSet.gameObject);
			}
			m_loadoutCardSet = this.LoadCardSet("PlayerLoadoutCardSet", profile.LoadoutCardSetData);

			if (m_customisationCardSet != null)
			{
				GameObject.Destroy(m_customisationCardSet.gameObject);
			}
			m_customisationCardSet = this.LoadCardSet("CustomisationCardSet", profile.CustomisationCardSetData);
		}

		m_customisation.Init();
	}

	public void InitNewPlayer()
	{
		ProfileData profile = ProfileManager.Instance.Profile;
		InitNewPlayer(profile);
	}

	/// <summary>
	/// Overwrites the profile's deck and loadout data with the serialized initial sets, marking
	/// each card as seen in that profile.
	/// </summary>
	public void InitNewPlayer(ProfileData a_profile)
	{
		a_profile.DeckCardSetData = InitCardSet(InitialDeck, a_profile);
		a_profile.LoadoutCardSetData = InitCardSet(InitialLoadout, a_profile);
	}

	/// <summary>
	/// Marks every non-null card as seen, saves the set, and gives each saved entry a new GUID, so
	/// two copies of the same card get different instance ids.
	/// </summary>
	private CardSetData InitCardSet(CardSet a_cardSet, ProfileData a_profile)
	{
		foreach(Card card in a_cardSet.Cards)
		{
			if(card != null)
			{
				SeeCard(card, a_profile);
			}
		}

		CardSetData cardSetData = a_cardSet.Save();
		for(int i = 0; i < cardSetData.CardData.Count; ++i)
		{
			CardData currentCardData = cardSetData.CardData[i];
			currentCardData.InstanceId = Guid.NewGuid().ToString();
		}
		return cardSetData;
	}

	/// <summary>
	/// Sets only health, food, gold, max health and fame from the given challenge; poison, defence,
	/// totals and score stay as they are.
	/// </summary>
	public void InitForCustomisation(Challenge a_prevChallenge)
	{
		m_health.Init(a_prevChallenge.StartingHealth);
		m_food.Init(a_prevChallenge.StartingFood + m_startingFoodOffset);
		m_gold.Init(a_prevChallenge.StartingGold);
		m_maxHealth.Init(a_prevChallenge.StartingMaxHealth);
		m_fame.Init(a_prevChallenge.StartingFame);
	}

	/// <summary>
	/// Prepares a new run from Challenge.Instance. It clears death and end-run state, resets stats
	/// and the counters that feed the totals, loads poison settings, zeroes defences, and starts a
	/// new score record. It finally clamps health to max health.
	/// </summary>
	public void Reset()
	{
		if(!Game.IsDevRun)
		{
			// The starting cards index goes back to 0 in both kinds of run.
			m_startingCardsIndex = 0;
		}
		else
		{
			m_startingCardsIndex = 0;
		}

		m_deathType = PlayerDeathType.None;
		m_endRunType = PlayerEndRunType.None;

		m_health.Init(Challenge.Instance.StartingHealth);
		m_food.Init(Challenge.Instance.StartingFood + m_startingFoodOffset);
		// From here Fuel and Food are the same stat, so spending fuel spends food.
		Fuel = Food;
		m_poison.Init(0);
		m_poisonCounter.Init(0);
		m_gold.Init(Challenge.Instance.StartingGold);
		m_maxHealth.Init(Challenge.Instance.StartingMaxHealth);
		m_diceCount = Challenge.Instance.PlayerStartingDice;
		m_fame.Init(Challenge.Instance.StartingFame);
		m_forceKilled = false;
		Inventory.ClearLastShield(InventoryData);
		m_totalHealingEating = m_totalHealingFortune = m_totalHealingCombat = m_totalHealingOther = 0f;
		m_totalDamageEating = m_totalDamageFortune = m_totalDamageCombat = m_totalDamageOther = 0f;
		// These handlers are assigned, not added, so each Reset installs just the totals handler
		// in place of whatever the delegate held. Do this before InstantiatePlayerController adds
		// its own health handler.
		m_health.OnUpdated = OnHealthUpdated;
		m_totalFood = 0;
		m_food.OnIncreased = OnFoodIncreased;
		m_totalGold = 0;
		m_gold.OnIncreased = OnGoldIncreased;
		m_totalFame = 0;
		m_fame.OnIncreased = OnFameIncreased;

		// The challenge's own poison settings win; the serialized default is used only when it has
		// none.
		PoisonData poisonData = Challenge.Instance.ChallengePoisonData;
		if(poisonData == null)
		{
			poisonData = m_defaultPoisonData;
		}
		m_poisonFoodHealingModifier = poisonData.PoisonFoodHealingModifier;
		m_poisonDamagePercent = poisonData.PoisonDamagePercent;
		m_poisonStepsPerStack = poisonData.PoisonStepsPerStack;
		m_damageUntilPoisoned = poisonData.DamageUntilPoisoned;
		m_poisonRecoveryDelay = poisonData.PoisonRecoverDelay;
		m_poisonRecoveryRate = poisonData.PoisonRecoveryRate;

		m_defenceArmour.Init(0);
		m_defenceHelm.Init(0);
		m_defenceShield.Init(0);
		m_defenceRings.Init(0);
		m_defenceTotal.Init(0);
		m_lastCombatArtifactUsed = -1;
		m_lastCombatWeaponUsed = -1;

		// The new record has no challenge card id, so InitScore below, or the first AddScore,
		// fills it in.
		m_runScore = new ScoreData();
		foreach(KeyValuePair<ScoreCategoryEnum, PlayerPointsStat> kvp in m_runScoreStats)
		{
			kvp.Value.Init(0);
		}
		m_runScoreStats[ScoreCategoryEnum.Total].Set(0);
		
		// Without a companion, tagging waits until the first AddScore, which then records an empty
		// companion.
		if(Challenge.Instance != null && Player.Instance.CompanionCard != null)
		{
			Player.Instance.InitScore(Challenge.Instance.ChallengeCard, Player.Instance.CompanionCard);
		}

		// For example, a starting health of 12 with a starting max of 10 becomes 10.
		if(m_health.Get() > m_maxHealth.Get())
		{
			m_health.Set(m_maxHealth.Get());
		}
	}

	/// <summary>
	/// Captures the run for saving. Max health and defences store their BaseValue, while the other
	/// stats store their current value. It also stores pending shards, pending tokens (owner id and
	/// bowl index), and the last shield card. Challenge.Instance must exist.
	/// </summary>
	public PlayerData Save()
	{
		PlayerData data = new PlayerData();

		data.MaxHealth = MaxHealth.BaseValue;
		data.Health = Health.Get();
		data.Food = Food.Get();
		data.Gold = Gold.Get();
		data.Fame = Fame.Get();
		data.Poison = Poison.Get();
		data.PoisonCounter = PoisonCounter.Get();

		data.DefenceArmour = DefenceArmour.BaseValue;
		data.DefenceHelm = DefenceHelm.BaseValue;
		data.DefenceShield = DefenceShield.BaseValue;
		data.DefenceRings = DefenceRings.BaseValue;
		data.DefenceTotal = DefenceTotal.BaseValue;
		data.TotalHealingEating = m_totalHealingEating;
		data.TotalHealingFortune = m_totalHealingFortune;
		data.TotalHealingCombat = m_totalHealingCombat;
		data.TotalHealingOther = m_totalHealingOther;
		data.TotalDamageEating = m_totalDamageEating;
		data.TotalDamageFortune = m_totalDamageFortune;
		data.TotalDamageCombat = m_totalDamageCombat;
		data.TotalDamageOther = m_totalDamageOther;
		data.TotalFood = m_totalFood;
		data.TotalGold = m_totalGold;
		data.TotalFame = m_totalFame;
		data.EncounterCounter = m_encounterCounter;

		data.RunScore = m_runScore;
		data.ShardTypeData = ShardManager.Instance.PendingShards;
		data.ApprenticeCombat = m_apprenticeCombat;

		Shield.Data shieldData = InventoryData.LastShield;
		if(shieldData != null && shieldData.Card != null)
		{
			data.LastShieldCardData = InventoryData.LastShield.Card.Save();
		}

		// Each pending token is saved as its owner's id and its bowl index; RefreshTokenBowl
		// rebuilds it from these two values.
		foreach(Token token in TokenManager.Instance.Pending)
		{
			TokenOwnerData tokenOwnerData = new TokenOwnerData();
			tokenOwnerData.Id = token.Owner.Id;

			TokenInstanceData tokenInstanceData = new TokenInstanceData();
			tokenInstanceData.BowlIndex = token.BoneIndex;

			tokenOwnerData.TokenInstanceData = tokenInstanceData;

			data.TokenOwnerData.Add(tokenOwnerData);
		}

		ChallengeCard challengeCard = Challenge.Instance.ChallengeCard;
		if(challengeCard.TokenOwner != null)
		{
			TokenOwner challengeCardOwnerPrefab = Token.GetTokenOwnerPrefab(challengeCard.TokenOwner);
			// True when the challenge card has a token owner and no pending challenge token
			// belongs to that owner's prefab.
			data.GoldTokenLost = !TokenManager.Instance.PendingChallengeTokens.Any(t => t.Owner == challengeCardOwnerPrefab);
		}

		return data;
	}

	/// <summary>
	/// Restores a saved run. Max health is initialised before health. Defence Total gets its saved
	/// value first, then each part's handler is called with the part's full value as its diff. The
	/// score stats are rebuilt from the saved score items.
	/// </summary>
	public void Load(PlayerData a_data)
	{
		Food.Init(a_data.Food);
		MaxHealth.Init(a_data.MaxHealth);
		Health.Init(a_data.Health);
		Gold.Init(a_data.Gold);
		Fame.Init(a_data.Fame);
		Poison.Init(a_data.Poison);
		PoisonCounter.Init(a_data.PoisonCounter);
		DefenceTotal.Init(a_data.DefenceTotal);

		DefenceArmour.Init(a_data.DefenceArmour);
		// With a full-value diff the previous value comes out as 0, so armour of 3 adds 3 to
		// Total's offset.
		OnDefenceArmourUpdated(null, DefenceArmour.Get());

		DefenceHelm.Init(a_data.DefenceHelm);
		OnDefenceHelmUpdated(null, DefenceHelm.Get());

		DefenceShield.Init(a_data.DefenceShield);
		OnDefenceShieldUpdated(null, DefenceShield.Get());

		DefenceRings.Init(a_data.DefenceRings);
		OnDefenceRingsUpdated(null, DefenceRings.Get());
		
		m_totalHealingEating = a_data.TotalHealingEating;
		m_totalHealingFortune = a_data.TotalHealingFortune;
		m_totalHealingCombat = a_data.TotalHealingCombat;
		m_totalHealingOther = a_data.TotalHealingOther;
		m_totalDamageEating = a_data.TotalDamageEating;
		m_totalDamageFortune = a_data.TotalDamageFortune;
		m_totalDamageCombat = a_data.TotalDamageCombat;
		m_totalDamageOther = a_data.TotalDamageOther;
		m_totalFood = a_data.TotalFood;
		m_totalGold = a_data.TotalGold;
		m_totalFame = a_data.TotalFame;
		m_encounterCounter = a_data.EncounterCounter;
		m_apprenticeCombat = a_data.ApprenticeCombat;

		int totalScore = 0;

		m_runScore = a_data.RunScore;
		// Each category total is recomputed from its saved items rather than read from a stored
		// number.
		foreach(KeyValuePair<int, List<ScoreItemData>> kvp in m_runScore.Scores)
		{
			ScoreCategoryEnum category = (ScoreCategoryEnum)kvp.Key;
			int categoryScore = ScoreUtils.CalculateCategoryTotal(kvp.Value);
			m_runScoreStats[category].Set(categoryScore);
			totalScore += categoryScore;
		}

		// When the saved scores sum to zero or less, the Total stat keeps whatever value it
		// already had.
		if(totalScore > 0)
		{
			m_runScoreStats[ScoreCategoryEnum.Total].Set(totalScore);
		}

		RefreshTokenBowl(a_data);
	}
	
	/// <summary>
	/// For each saved entry, instantiates a copy of the owner prefab, builds its token, adds the
	/// token to the existing pending list with its saved bowl index, and places the bet. Null data
	/// does nothing. An entry with an empty id logs an error, and an id with no matching owner is
	/// skipped without a message.
	/// </summary>
	public void RefreshTokenBowl (PlayerData a_data)
	{
		if (a_data != null)
		{
			foreach (TokenOwnerData tokenOwnerData in a_data.TokenOwnerData)
			{
				if (!string.IsNullOrEmpty(tokenOwnerData.Id))
				{
					TokenOwner tokenOwnerPrefab = TokenOwner.GetTokenOwnerById (tokenOwnerData.Id);
					if (tokenOwnerPrefab != null)
					{
						TokenOwner tokenOwner = GameObject.Instantiate (tokenOwnerPrefab);
						tokenOwner.BuildTokenInstance ();

						TokenInstanceData savedTokenInstance = tokenOwnerData.TokenInstanceData;

						TokenManager.Instance.Pending.Add (tokenOwner.TokenInstance);

						tokenOwner.TokenInstance.BoneIndex = savedTokenInstance.BowlIndex;
						TokenManager.Instance.InsertBet (tokenOwner.TokenInstance);
					}
				}
				else
				{
					Debug.LogError ("Token Owner with Null Data");
				}
			}
		}
	}

	/// <summary>
	/// Any camera already in the scene is destroyed and replaced, with an error logged.
	/// </summary>
	public void InstantiatePlayerCamera()
	{
		if(PlayerCamera.Instance != null)
		{
			Debug.LogError("There is a player camera already in the scene, the existing camera will be replaced.");
			GameObject.Destroy(PlayerCamera.Instance.gameObject);
		}
		
		GameObject.Instantiate(m_playerCameraPrefab);
	}

	public AssetBundleLoadAssetOperation LoadPlayerControllerAsync()
	{
		return AssetBundleManager.Instance.LoadAssetAsync<GameObject>(m_playerControllerPrefab);
	}

	/// <summary>
	/// Spawns the controller at the level's player spawn and seeds its Destroyable from MaxHealth
	/// and Health. Health is then linked both ways: combat damage, healing and max-health changes
	/// write back into the stats, and Health updates are pushed into the Destroyable. Afterwards
	/// the controller components are initialised with this player's data, then the model, then
	/// combat.
	/// </summary>
	public void InstantiatePlayerController(PlayerController playerControllerPrefab)
	{
		Transform spawnTransform = LevelManager.Instance.CurrentLevel.PlayerSpawn;

		m_playerController = GameObject.Instantiate(playerControllerPrefab, spawnTransform.position, spawnTransform.rotation);
		m_destroyable = m_playerController.GetComponent<Destroyable>();
		m_destroyable.MaxHealth.BaseValue = MaxHealth.Get();
		m_destroyable.CurrentHealth = m_health.Get();
		m_destroyable.OnDamaged += OnDamaged;
		m_destroyable.OnHealed += OnHealed;
		m_destroyable.OnMaxHealthChanged += OnMaxHealthChangedInCombat;
		Health.OnUpdated += m_destroyable.UpdateHealthFromPlayer;
		PlayerController.Inventory.Init(m_inventoryData);
		PlayerController.Modifiers.Init(m_modifiersData);
		PlayerController.Utilities.Init(m_utilitiesData);
		PlayerController.RuleChanges.Init(m_ruleChangesData);

		m_playerController.InitModel();
		m_playerController.InitPlayerCombat();
	}

	public void ClearPlayerController()
	{
		m_playerController = null;
	}

	/// <summary>
	/// Each set lives on a new child object at the player's origin, named so it can be told apart
	/// in the hierarchy.
	/// </summary>
	private PlayerCardSet LoadCardSet (string a_name, CardSetData a_data)
	{
		PlayerCardSet cardSet = new GameObject().AddComponent<PlayerCardSet>();
		cardSet.gameObject.name = a_name;
		cardSet.transform.parent = transform;
		cardSet.transform.localPosition = Vector3.zero;
		cardSet.Load (a_data);
		return cardSet;
	}

	/// <summary>
	/// Starts from the challenge's healing for eating and scales it when poisoned, so 4 with a
	/// modifier of 0.5 becomes 2. The amount then passes through both eating events before
	/// ApplyEat.
	/// </summary>
	public void Eat(Action a_callback)
	{
		float healthRegain = Challenge.Instance.HealthFromEating;

		if(IsPoisoned)
		{
			healthRegain *= m_poisonFoodHealingModifier.Value;
		}

		ModifyHealthFromEating1(healthRegain, a_callback);
	}

	/// <summary>
	/// A pooled FloatAgent carries the amount; listeners to the trigger may change it, and the
	/// completion callback reads the possibly changed value into the next stage.
	/// </summary>
	private void ModifyHealthFromEating1(float a_health, Action a_callback)
	{
		FloatAgent floatAgent = EventManager.GetAgent<FloatAgent>();
		floatAgent.Set(a_health);
		EventManager.Trigger<CardGroupEventOnModifyHealthFromEating>(Agent.Make(floatAgent), (Agent a) => {
			ModifyHealthFromEating2(floatAgent.Get(), a_callback);
		});
	}

	private void ModifyHealthFromEating2(float a_health, Action a_callback)
	{
		FloatAgent floatAgent = EventManager.GetAgent<FloatAgent>();
		floatAgent.Set(a_health);
		EventManager.Trigger<SimpleEventOnModifyHealthFromEating>(Agent.Make(floatAgent), (Agent a) => {
			ApplyEat(floatAgent.Get(), a_callback);
		});
	}

	/// <summary>
	/// Removes one unit of fuel, never going below zero.
	/// </summary>
	public void UseFuel()
	{
		IntStat fuel = Player.Instance.Fuel;
		if(fuel.Get() > 0)
			fuel.Set(Fuel.Get() - 1);
	}

	/// <summary>
	/// Adds the challenge's starving amount to health, so the voice cue plays only when that
	/// amount, after both events, is negative.
	/// </summary>
	public void Starve(Action a_callback)
	{
		float healthLost = Challenge.Instance.HealthFromStarving;
		if(OnStarve != null)
		{
			OnStarve();
		}
		ModifyHealthFromStarving1(healthLost, a_callback);
	}

	private void ModifyHealthFromStarving1(float a_health, Action a_callback)
	{
		FloatAgent floatAgent = EventManager.GetAgent<FloatAgent>();
		floatAgent.Set(a_health);
		EventManager.Trigger<CardGroupEventOnModifyHealthFromStarving>(Agent.Make(floatAgent), (Agent a) => {
			ModifyHealthFromStarving2(floatAgent.Get(), a_callback);
		});
	}

	private void ModifyHealthFromStarving2(float a_health, Action a_callback)
	{
		FloatAgent floatAgent = EventManager.GetAgent<FloatAgent>();
		floatAgent.Set(a_health);
		EventManager.Trigger<SimpleEventOnModifyHealthFromStarving>(Agent.Make(floatAgent), (Agent a) => {
			ApplyStarve(floatAgent.Get(), a_callback);
		});
	}

	/// <summary>
	/// The chain ends in DoReducePoisonCounter, which adds the amount to PoisonCounter, the step
	/// count that TryPoisonPlayer compares with PoisonStepsPerStack.
	/// </summary>
	public void ReducePoisonCounter(Action a_callback)
	{
		int reduceAmount = 1;
		ReducePoisonCounter1(reduceAmount, a_callback);
	}

	private void ReducePoisonCounter1(int a_amount, Action a_callback)
	{
		IntAgent intAgent = EventManager.GetAgent<IntAgent>();
		intAgent.Set(a_amount);
		EventManager.Trigger<CardGroupEventOnReducePoisonSteps>(Agent.Make(intAgent), (Agent a) => {
			ReducePoisonCounter2(intAgent.Get(), a_callback);
		});
	}

	private void ReducePoisonCounter2(int a_amount, Action a_callback)
	{
		IntAgent intAgent = EventManager.GetAgent<IntAgent>();
		intAgent.Set(a_amount);
		EventManager.Trigger<SimpleEventOnReducePoisonSteps>(Agent.Make(intAgent), (Agent a) => {
			DoReducePoisonCounter(intAgent.Get(), a_callback);
		});
	}

	/// <summary>
	/// A tick happens only when poisoned and the step counter has reached PoisonStepsPerStack. For
	/// example, with 3 steps per stack, a counter of 3 and 2 stacks, it raises OnPoison, drops to 1
	/// stack and deals percentage damage. In every other case the callback runs straight away.
	/// </summary>
	public void TryPoisonPlayer(Action a_callback)
	{
		if(IsPoisoned && PoisonCounter.Get() >= m_poisonStepsPerStack.Value)
		{
			float healthLost = m_poisonDamagePercent.Value;
			TriggerPoisonRefresh();
			Poison.Set(Poison.Get() - 1);
			ModifyHealthFromPoison1(healthLost, a_callback);
		}
		else if(a_callback != null)
		{
			a_callback();
		}
	}

	private void ModifyHealthFromPoison1(float a_health, Action a_callback)
	{
		FloatAgent floatAgent = EventManager.GetAgent<FloatAgent>();
		floatAgent.Set(a_health);
		EventManager.Trigger<CardGroupEventOnModifyHealthFromPoison>(Agent.Make(floatAgent), (Agent a) => {
			ModifyHealthFromPoison2(floatAgent.Get(), a_callback);
		});
	}

	private void ModifyHealthFromPoison2(float a_health, Action a_callback)
	{
		FloatAgent floatAgent = EventManager.GetAgent<FloatAgent>();
		floatAgent.Set(a_health);
		EventManager.Trigger<SimpleEventOnModifyHealthFromPoison>(Agent.Make(floatAgent), (Agent a) => {
			ApplyPoisonDamage(floatAgent.Get(), a_callback);
		});
	}

	/// <summary>
	/// Adds the amount without clamping and tags it as eating. Needs UI3D.Instance and its camera
	/// to exist. The callback runs right after the health set is requested.
	/// </summary>
	private void ApplyStarve(float a_health, Action a_callback)
	{
		if(Voice.Instance != null && a_health < 0)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.Starving);
		}

		CameraVignette vignette = UI3D.Instance.UICamera.GetComponent<CameraVignette>();
		if (vignette != null)
		{
			vignette.SetConfig(m_starveVignetteConfig);
		}

        Health.Set(Health.Get() + a_health, null, new HealthFromEating());
		if(a_callback != null)
		{
			a_callback();
		}
	}

	/// <summary>
	/// Negative amounts become 0, so events can reduce healing but never turn eating into damage.
	/// The callback is handed to Health.Set and runs when that set completes.
	/// </summary>
	private void ApplyEat(float a_health, Action a_callback)
	{
		a_health = Mathf.Max(0f, a_health);
		Health.Set(Health.Get() + a_health, a_callback == null ? (Action<Agent>)null : (Agent a) => { a_callback(); }, new HealthFromEating());
	}

	private void DoReducePoisonCounter(int a_amount, Action a_callback)
	{
		PoisonCounter.Set(PoisonCounter.Get() + a_amount);
		if(a_callback != null)
		{
			a_callback();
		}
	}

	/// <summary>
	/// Damage is a fraction of current health, so 20 health at 0.25 loses 5 and drops to 15. The
	/// step counter then restarts if stacks remain.
	/// </summary>
	private void ApplyPoisonDamage(float a_percent, Action a_callback)
	{
		if(Voice.Instance != null)
			Voice.Instance.PostTrigger(Voice.Trigger.Poison);

		CameraVignette vignette = UI3D.Instance.UICamera.GetComponent<CameraVignette>();
		if (vignette != null)
		{
			vignette.SetConfig(m_poisonVignetteConfig);
		}
		
		float percent = Health.Get() * a_percent;
		Health.Set(Health.Get() - percent, null, new HealthFromPoison());
		RefillPoisonCounter();
		if(a_callback != null)
		{
			a_callback();
		}
	}

	/// <summary>
	/// Resets the step counter when poisoned or when forced.
	/// </summary>
	private void RefillPoisonCounter(bool a_resetCounter = false)
	{
		if(IsPoisoned || a_resetCounter)
		{
			PoisonCounter.Set(0);
		}
	}

	/// <summary>
	/// The Poison update then reaches OnPoisonChanged, which may reset the step counter.
	/// </summary>
	public void AddPoisonStacks(int a_stacks, Action a_callback)
	{
		Player.Instance.Poison.Set(Player.Instance.Poison.Get() + a_stacks);
		if(a_callback != null)
		{
			a_callback();
		}
	}

	public void TriggerPoisonRefresh()
	{
		if(OnPoison != null)
		{
			OnPoison(); 
		}
	}

	/// <summary>
	/// ForceKilled is exposed only while the health update runs, so handlers reacting to that
	/// change can read it; it is cleared right after.
	/// </summary>
	private void OnDamaged(Destroyable a_destroyable, Destroyable.Damage a_damage)
	{
		m_forceKilled = a_destroyable.ForceKilled;
		Health.Set(a_destroyable.CurrentHealth, null, new HealthFromCombat());
		m_forceKilled = false;
	}

	private void OnHealed(Destroyable a_destroyable, Destroyable.Heal a_heal)
	{
		Health.Set(a_destroyable.CurrentHealth, null, new HealthFromCombat());
	}

	/// <summary>
	/// Max health is set first so the following health value is applied under the new maximum.
	/// </summary>
	private void OnMaxHealthChangedInCombat(Destroyable a_destroyable)
	{
		MaxHealth.Set(a_destroyable.MaxHealth);
		Health.Set(a_destroyable.CurrentHealth, null, new HealthFromCombat());
	}

	private void OnEncounterStarted(Encounter a_encounter)
	{
		m_encounterCounter++;
	}

	public void SetPendingDeath(PlayerDeathType a_deathType)
	{
		m_deathType = a_deathType;
	}

	public void Die()
	{
		Game.Instance.SetActiveGameState<GameState_Post>();
	}

	/// <summary>
	/// Records how many times the equipped artifact and weapon abilities were used; a slot with no
	/// equipment or no Ability keeps -1.
	/// </summary>
	public void CacheAbilityUse()
	{
		m_lastCombatArtifactUsed = -1;
		m_lastCombatWeaponUsed = -1;

		if(PlayerController.Instance != null)
		{
			Inventory inventory = PlayerController.Instance.Inventory;
			if(inventory != null)
			{
				CacheAbilityUse(inventory.Artifact, ref m_lastCombatArtifactUsed);
				CacheAbilityUse(inventory.Weapon, ref m_lastCombatWeaponUsed);
			}
		}
	}

	private void CacheAbilityUse(Equipment a_equipment, ref int a_useCount)
	{
		if(a_equipment != null)
		{
			Ability ability = a_equipment.GetComponent<Ability>();
			if(ability != null)
			{
				a_useCount = ability.Used;
			}
		}
	}

	/// <summary>
	/// Writes the deck to the profile, then refreshes each challenge's saved encounter, equipment
	/// and companion lists against the current deck.
	/// </summary>
	public void SaveDeckCardSet()
	{
		ProfileData profile = ProfileManager.Instance.Profile;
		profile.DeckCardSetData = DeckCardSet.Save();

		for(int i = 0; i < profile.ChallengeData.Count; ++i)
		{
			ChallengeData challengeData = profile.ChallengeData[i];
			
			PlayerDeckUtils.RefreshDeckData(challengeData.PlayerDeckData.EncounterCardData, DeckCardSet);
			PlayerDeckUtils.RefreshDeckData(challengeData.PlayerDeckData.EquipmentCardData, DeckCardSet);
			PlayerDeckUtils.RefreshDeckData(challengeData.PlayerDeckData.CompanionCardData, DeckCardSet);
		}
	}

	public void SaveLoadoutCardSet()
	{
		ProfileData profile = ProfileManager.Instance.Profile;
		profile.LoadoutCardSetData = LoadoutCardSet.Save();

		for(int i = 0; i < profile.ChallengeData.Count; ++i)
		{
			ChallengeData challengeData = profile.ChallengeData[i];
			
			PlayerDeckUtils.RefreshDeckData(challengeData.PlayerDeckData.LoadoutCardData, LoadoutCardSet);
		}
	}

	/// <summary>
	/// Counts initial-deck cards of the given type, plus non-hidden reward cards of that type from
	/// each token owner the profile holds. Owner ids with no match are skipped. For example, 2
	/// matching deck cards and 3 visible matching rewards give 5.
	/// </summary>
	public int GetUnlockedCardCount(Type a_type)
	{
		int count = 0;

		foreach(Card card in InitialDeck.Cards)
		{
			if(a_type.IsInstanceOfType(card))
			{
				count++;
			}
		}

		foreach(string tokenOwnerId in ProfileManager.Instance.Profile.TokenOwners)
		{
			TokenOwner tokenOwner = TokenOwner.GetTokenOwnerById(tokenOwnerId);
			if(tokenOwner != null)
			{
				foreach(CardRewards.Entry entry in tokenOwner.GetRewardAddCards())
				{
					if(entry.Card.CardData.Hidden)
						continue;
					if(!a_type.IsInstanceOfType(entry.Card))
						continue;

					count++;
				}
			}
		}

		return count;
	}

	public int GetProjectedCardCount(Type a_type)
	{
		return m_projectedCards.Count(a_type.IsInstanceOfType);
	}

	public void SeeCard(Card a_card)
	{
		SeeCard(a_card, ProfileManager.Instance.Profile);
	}

	/// <summary>
	/// A card with an alias is recorded under the alias id. OnSee fires only the first time a card
	/// is recorded.
	/// </summary>
	private static void SeeCard(Card a_card, ProfileData a_profileData)
	{
		if(!Card.IsSeen(a_card, a_profileData))
		{
			string id = a_card.CardData.Id;
			if(!a_card.Alias.IsNull)
			{
				id = a_card.Alias.Id;
			}

			a_profileData.SeenCards.Add(id);
			a_card.OnSee();
		}
	}

	/// <summary>
	/// The max-health-reduced voice cue is skipped while progress is loading.
	/// </summary>
	private void OnMaxHealthChanged(StatModification a_mod, ModifiableFloat a_diff)
	{
		if(Voice.Instance != null && (float)a_diff < 0f && !ProfileManager.Instance.IsLoadingProgress)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.MaxHealthReduced);
		}
	}

	/// <summary>
	/// If a_diff is the change just made, current minus diff is the stack count before it. Going
	/// from 0 to 2 stacks gives 2−2=0 and resets the step counter, so new poison starts counting
	/// from zero.
	/// </summary>
	private void OnPoisonChanged(StatModification a_mod, int a_diff)
	{
		bool healed = Poison.Get() - a_diff <= 0;
		if(healed)
		{
			RefillPoisonCounter(true);
		}
	}

	/// <summary>
	/// Sorts each health change by its source into eating, fortune, combat or other totals. Damage
	/// is stored as a positive number, so a diff of −3 adds 3. Sources without a branch of their
	/// own, including poison, go to "other".
	/// </summary>
	private void OnHealthUpdated(StatModification a_mod, float a_diff)
	{
		if(a_mod.Source is HealthFromEating)
		{
			if(a_diff > 0f)
			{
				m_totalHealingEating += a_diff;
			}
			else
			{
				m_totalDamageEating -= a_diff;
			}
		}
		else if(a_mod.Source is FortuneCard)
		{
			if(a_diff > 0f)
			{
				m_totalHealingFortune += a_diff;
			}
			else
			{
				m_totalDamageFortune -= a_diff;
			}
		}
		else if(a_mod.Source is HealthFromCombat)
		{
			if(a_diff > 0f)
			{
				m_totalHealingCombat += a_diff;
			}
			else
			{
				m_totalDamageCombat -= a_diff;
			}
		}
		else
		{
			if(a_diff > 0f)
			{
				m_totalHealingOther += a_diff;
			}
			else
			{
				m_totalDamageOther -= a_diff;
			}
		}
	}

	private void OnFoodIncreased(StatModification a_mod, int a_diff)
	{
		m_totalFood += a_diff;
	}

	private void OnGoldIncreased(StatModification a_mod, int a_diff)
	{
		m_totalGold += a_diff;
	}

	private void OnFameIncreased(StatModification a_mod, int a_diff)
	{
		m_totalFame += a_diff;
	}

	private void OnDefenceArmourUpdated(StatModification a_mod, ModifiableFloat a_diff)
	{
		OnDefenceUpdated(m_defenceArmour.Get(), a_diff);
	}

	private void OnDefenceHelmUpdated(StatModification a_mod, ModifiableFloat a_diff)
	{
		OnDefenceUpdated(m_defenceHelm.Get(), a_diff);
	}

	private void OnDefenceShieldUpdated(StatModification a_mod, ModifiableFloat a_diff)
	{
		OnDefenceUpdated(m_defenceShield.Get(), a_diff);
	}

	private void OnDefenceRingsUpdated(StatModification a_mod, ModifiableFloat a_diff)
	{
		OnDefenceUpdated(m_defenceRings.Get(), a_diff);
	}

	/// <summary>
	/// Negative part values count as 0. Armour going from 2 to 5 (diff 3) moves Total's offset by
	/// +3.
	/// </summary>
	private void OnDefenceUpdated(ModifiableFloat a_current, ModifiableFloat a_diff)
	{
		float current = Mathf.Max(0f, (float)a_current);
		float previous = Mathf.Max(0f, current - (float)a_diff);
		float actualDiff = current - previous;
		m_defenceTotal.SetOffset(m_defenceTotal.GetOffset() + actualDiff, null, null);
	}

	/// <summary>
	/// Any value without a matching case throws NotSupportedException.
	/// </summary>
	public PlayerDefenceStat GetDefenceStat(DefenceType a_defenceType)
	{
		switch(a_defenceType)
		{
			case DefenceType.Armour: return m_defenceArmour;
			case DefenceType.Helm: return m_defenceHelm;
			case DefenceType.Shield: return m_defenceShield;
			case DefenceType.Rings: return m_defenceRings;
			case DefenceType.Total: return m_defenceTotal;
		}

		throw new NotSupportedException();
	}

	/// <summary>
	/// Editor context-menu action that adds 500 points in the Special category.
	/// </summary>
	[ContextMenu("Test Score")]
	private void TestScore()
	{
		AddScore(ScoreCategoryEnum.Special, "generic", 500, true, null, null);
	}

	/// <summary>
	/// Runs only for scored challenges whose record has no challenge card yet, so it tags a record
	/// once per Reset. With no companion, an empty id and a type mask of 0 are stored.
	/// </summary>
	public void InitScore(ChallengeCard a_challengeCard, CompanionCard a_companionCard)
	{
		if(Challenge.Instance.IsScored && string.IsNullOrEmpty(m_runScore.ChallengeCard))
		{
			m_runScore.ChallengeCard = a_challengeCard.CardData.Id;
			m_runScore.CompanionCard = a_companionCard != null ? a_companionCard.CardData.Id : string.Empty;
			m_runScore.CompanionType = (int)(a_companionCard != null ? a_companionCard.CompanionTypeMask : (CompanionType)0);

			if(OnPlayerScoreInit != null) { OnPlayerScoreInit(); }
		}
	}

	/// <summary>
	/// In a scored challenge, applies the challenge multiplier, appends the item to its category
	/// list, and recomputes that category's total. The category stat, then the Total stat, are set
	/// in a callback chain that ends with an optional announcement and the callback. In unscored
	/// challenges only the callback runs.
	/// </summary>
	public void AddScore(ScoreCategoryEnum a_category, string a_card, int a_value, bool a_announce, IStatModSource a_source, Action a_callback)
	{
		if(Challenge.Instance.IsScored)
		{
			if(string.IsNullOrEmpty(m_runScore.ChallengeCard))
			{
				this.InitScore(Challenge.Instance.ChallengeCard, this.CompanionCard);
			}

			a_value = Challenge.Instance.ApplyScoreMultiplier(a_category, a_value);

			int categoryKey = (int)a_category;
			List<ScoreItemData> category;

			if(!m_runScore.Scores.TryGetValue(categoryKey, out category))
			{
				category = new List<ScoreItemData>();
				m_runScore.Scores.Add(categoryKey, category);
			}

			category.Add(new ScoreItemData { CardId = a_card, Score = a_value });

			int categoryTotal = ScoreUtils.CalculateCategoryTotal(category);

			PlayerPointsStat scoreStat;
			if(m_runScoreStats.TryGetValue(a_category, out scoreStat))
			{
				int lastScore = scoreStat.Get();
				scoreStat.Set(categoryTotal, (Agent a) => { AddScore_OnScoreStatSet(a_category, scoreStat, lastScore, a_announce, a_callback); }, a_source);
			}
			else
			{
				// Only reached when the category has no stat; the chain goes on with a diff of 0,
				// so nothing is announced.
				AddScore_OnScoreStatSet(a_category, null, 0, a_announce, a_callback);
			}
		}
		else if(a_callback != null)
		{
			a_callback();
		}
	}

	/// <summary>
	/// The diff is the category stat's new value minus its value before the set, and Total is
	/// recomputed from the whole score record.
	/// </summary>
	private void AddScore_OnScoreStatSet(ScoreCategoryEnum a_category, PlayerPointsStat a_playerPointsStat, int a_lastScore, bool a_announce, Action a_callback)
	{
		int diff = 0;

		if(a_playerPointsStat != null)
		{
			diff = a_playerPointsStat.Get() - a_lastScore;
		}

		int runTotal = ScoreUtils.CalculateTotal(m_runScore);

		m_runScoreStats[ScoreCategoryEnum.Total].Set(runTotal, (Agent a) => { AddScore_OnRunScoreStatSet(diff, a_announce, a_callback); }, new ScoreSource(a_category));
	}

	/// <summary>
	/// Announces only positive gains, and only when asked to and when an announcements collection
	/// exists.
	/// </summary>
	private void AddScore_OnRunScoreStatSet(int a_diff, bool a_announce, Action a_callback)
	{
		if(a_diff > 0)
		{
			if(a_announce)
			{
				AnnouncementsCollection announcements = Announcement.DefaultAnnouncementsCollection;
				if(announcements != null)
				{
					Announcement.IconData iconData = new Announcement.IconData("gui_trait_infinity_icon");
					Announcement a = new Announcement(GlobalStrings.Instance.AddScore, GlobalStringLibrary.Instance, iconData, "#PTS", a_diff);
					announcements.Page.Enqueue(a);
				}
			}
		}

		if(a_callback != null)
		{
			a_callback();
		}
	}

	/// <summary>
	/// A run ended by the challenge still counts as able to continue here; only death and forfeit
	/// block entering the next node.
	/// </summary>
	public bool CanContinueRun()
	{
		PlayerEndRunType endRunType = GetEndRunType();
		return endRunType == PlayerEndRunType.None || endRunType == PlayerEndRunType.Challenge;
	}

	/// <summary>
	/// Challenge status is checked first, then health at or below zero (always Death, even if a
	/// forfeit is pending), then any pending death type.
	/// </summary>
	private PlayerEndRunType GetEndRunType()
	{
		Challenge challenge = Challenge.Instance;
		if(challenge != null)
		{
			if(challenge.Status == Challenge.StatusType.Fail || challenge.Status == Challenge.StatusType.Success || challenge.Status == Challenge.StatusType.SuccessToken)
			{
				return PlayerEndRunType.Challenge;
			}
		}

		if(Health.Get() <= 0)
		{
			return PlayerEndRunType.Death;
		}

		if(m_deathType != PlayerDeathType.None)
		{
			if(m_deathType == PlayerDeathType.Forfeit)
			{
				return PlayerEndRunType.Forfeit;
			}
			else
			{
				return PlayerEndRunType.Death;
			}
		}

		return PlayerEndRunType.None;
	}

	public bool TryEndRun()
	{
		return TryEndRun(PlayerDeathType.None, null);
	}

	/// <summary>
	/// If health has run out and no cause is set yet, records the given cause. A run with an end
	/// type runs a_action first, then ends the dungeon (challenge) or moves to the post-game state
	/// (death or forfeit). It returns whether the run ended.
	/// </summary>
	public bool TryEndRun(PlayerDeathType a_healthDeathType, Action a_action)
	{
		if(m_deathType == PlayerDeathType.None && Health.Get() <= 0)
		{
			SetPendingDeath(a_healthDeathType);
		}

		m_endRunType = GetEndRunType();

		if(m_endRunType != PlayerEndRunType.None)
		{
			if(a_action != null)
			{
				a_action.Invoke();
			}

			if(m_endRunType == PlayerEndRunType.Challenge)
			{
				Challenge.Instance.Dungeon.EndDungeon();
			}
			else if(m_endRunType == PlayerEndRunType.Death || m_endRunType == PlayerEndRunType.Forfeit)
			{
				Die();
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// In combat the delayed stats switch to queue mode, holding their changes until
	/// ApplyQueuedStats.
	/// </summary>
	public void SetStatsCombatMode(bool a_combat)
	{
		StatMode statMode = StatMode.Default;
		if(a_combat) { statMode = StatMode.Queue; }

		foreach(Stat<int> stat in DelayedCombatStats)
		{
			stat.SetMode(statMode);
		}
	}

	/// <summary>
	/// With a pending death the queued changes are not applied and the callback runs at once.
	/// </summary>
	public void ApplyQueuedStats(Action a_callback)
	{
		if(DeathType == PlayerDeathType.None)
		{
			foreach(Stat<int> stat in DelayedCombatStats)
			{
				m_statQueue.Enqueue(stat);
			}

			ApplyNextQueuedStat(a_callback);
		}
		else if(a_callback != null)
		{
			a_callback();
		}
	}

	/// <summary>
	/// Applies one stat's queue and passes the next step as its completion callback, so the stats
	/// finish in order before a_callback runs. A non-zero change is announced when the stat
	/// supports announcements.
	/// </summary>
	private void ApplyNextQueuedStat(Action a_callback)
	{
		if(m_statQueue.Count > 0)
		{
			Stat<int> stat = m_statQueue.Dequeue();
			int previousResult = stat.Get();
			stat.ApplyQueue(() => { ApplyNextQueuedStat(a_callback); });
			int afterResult = stat.Get();

			int diff = afterResult - previousResult;
			if(diff != 0)
			{
				if(stat is IAnnouncementStat<int>)
				{
					AnnouncementsCollection announcements = Announcement.DefaultAnnouncementsCollection;
					if(announcements != null)
					{
						IAnnouncementStat<int> announcementStat = (IAnnouncementStat<int>)stat;
						Announcement announcement = announcementStat.GetAnnouncement(diff, OperationMethod.Set);
						announcements.Page.Enqueue(announcement);
					}
				}
			}
		}
		else if(a_callback != null)
		{
			a_callback();
		}
	}

	/// <summary>
	/// Tags Total score updates with the category whose points caused them.
	/// </summary>
	public class ScoreSource : IStatModSource
	{
		public ScoreCategoryEnum Category;

		public ScoreSource(ScoreCategoryEnum a_category)
		{
			Category = a_category;
		}

		public IStatModSource StatModSource
		{
			get { return this; }
		}
	}
}
