/*
 * Runs a scripted boss fight made of several enemy waves, each followed by a boss finisher, and
 * then a good or bad ending. Init must finish first: it builds per-handedness player combat and
 * animator controllers, a hidden card swarm, darken lights, and the boss, dealer and companion
 * spawners. The "stairs" trigger starts PlayCathedralIntro, which calls Trigger to spawn the first
 * wave. Clearing a wave moves m_state to FightBoss, and a finisher then plays a camera. While
 * waves remain, BossStageFinished schedules the next Trigger; after the last wave the actors are
 * placed for the ending, and PlayEnding completes the challenge. m_waveIndex, m_state and
 * m_goodEnding are shared by all of these steps, and several coroutines raise BlockForfeit while
 * they run.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using Fentera.Cameras;
using Fentera.EnvironmentalStates;
using Fentera.Data;
using Fentera.PostProcess;
using Fentera.UI;
using Sapphire.PostProcess;

/// <summary>
/// Receives level trigger ids through OnTrigger and drives the fight through public calls such as
/// BossStageFightWon, BossProneFinisherBegin and PlayerFinisherStageTransition. Much of its
/// sequencing uses Invoke by method name, so renaming Trigger, WaveDefeated, EnterInvinciblePhase,
/// CompanionStimulusBossStairs, SendCardSwarmToTarget or DoCaravanSwitch silently breaks those
/// calls.
/// </summary>
public class BossBattleManager : LevelTriggerable, ITransition
{
	/// <summary>
	/// None holds before the fight, after the last finisher camera, and when Trigger finds no wave
	/// left. FightWave holds while a wave's enemies are alive. FightBoss follows a cleared wave.
	/// FinishBoss is set by BossStageFightWon and is the only state in which BossProneFinisherBegin
	/// plays a finisher camera.
	/// </summary>
	public enum State
	{
		None = 0,
		FightWave,
		FightBoss,
		FinishBoss,
		Invalid = 1000
	}

	/// <summary>
	/// Scene transforms used to teleport actors and to anchor animated cameras for the stairs, the
	/// arena, the last finisher and both endings.
	/// </summary>
	[System.Serializable]
	public class Placements
	{
		public Transform player;
		public Transform bossThrone;
		public Transform bossJumpIn;
		public Transform bossJumpOut;
		public Transform dealerTeleportIn;
		/// <summary>
		/// Every animated camera this class instantiates is parented here at zero local offset, so
		/// moving or rotating this transform moves the whole camera animation.
		/// </summary>
		public Transform animatedCameraParent;
		public LastFinisher lastFinisher;
		public EndingPlacements badEnding;
		public EndingPlacements goodEnding;
		public CompanionStairs companionStairs;
		/// <summary>
		/// One object per companion type, shown on the stairs in place of the matching
		/// companionStairs object whenever that companion has no spawned AI.
		/// </summary>
		public CompanionStairs companionStairsMissing;
		public ArenaPositions arena;
	}

	[System.Serializable]
	public class ArenaPositions
	{
		public Transform ariadne;
		public Transform colbjorn;
		public Transform estrella;
		public Transform malaclypse;
	}

	[System.Serializable]
	public class CompanionStairs
	{
		public Transform ariadne;
		public Transform colbjorn;
		public Transform estrella;
		public Transform malaclypse;
	}

	[System.Serializable]
	public class LastFinisher
	{
		public AnimatedCamera animatedCamera;
		public Transform player;
		public Transform kallas;
		public Transform dealer;
		public Transform ariadne;
		public Transform colbjorn;
		public Transform estrella;
		public Transform malaclypse;
	}

	[System.Serializable]
	public class EndingPlacements
	{
		public AnimatedCamera animatedCamera;
		public Transform dealer;
		public Transform cards;
		public Transform ariadne;
		public Transform colbjorn;
		public Transform estrella;
		public Transform malaclypse;
		public Transform player;
		public Transform lights;
	}

	/// <summary>
	/// One entry per wave; the length of m_waves sets how many waves and boss stages the fight has.
	/// The two finisher cameras are used for the boss finisher that follows this wave.
	/// </summary>
	[System.Serializable]
	public class WaveSpawn
	{
		public AnimatedCamera finisherCameraLeft;
		public AnimatedCamera finisherCameraRight;
		public SpawnData[] enemies;
		public CompanionSpawn[] companions;
	}

	/// <summary>
	/// A companion with a null or IsNull requiredCard always spawns; otherwise it spawns only when
	/// the deck holds a companion card with the same id.
	/// </summary>
	[System.Serializable]
	public class CompanionSpawn
	{
		public SpawnData spawn;
		public CardLink requiredCard;
	}

	/// <summary>
	/// transform supplies the spawn position and rotation. brimstone is copied onto the spawner
	/// only for wave enemies in Trigger.
	/// </summary>
	[System.Serializable]
	public class SpawnData
	{
		public AISpawner spawner;
		public Transform transform;
		public bool brimstone;
	}

	/// <summary>
	/// inDuration and outDuration are clamped to at least 0.001 in Awake because they divide
	/// elapsed time in the night-phase ramps. tintContribution is the peak overlay contribution
	/// reached halfway through a transition.
	/// </summary>
	[System.Serializable]
	public class PhaseTransitionData
	{
		public CameraRadiusPhaseData wave;
		public CameraRadiusPhaseData boss;
		public CameraPivotPhaseData[] pivots;
		[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
		public Color tintColor = Color.white;
		public float tintContribution = 0.6f;
		public float inDuration = 0.5f;
		public float outDuration = 0.5f;
		public float cameraLerpDuration = 1f;
	}

	/// <summary>
	/// Endpoints for the CameraTarget radius lerp: wave values apply at percent 0 and boss values
	/// at percent 1 in ChangeCameraPhase.
	/// </summary>
	[System.Serializable]
	public class CameraRadiusPhaseData
	{
		public float playerCamRadius = 0.5f;
		public float kallasCamRadius = 0.5f;
	}

	/// <summary>
	/// pivot is the live pivot; bossConfig and waveConfig are deactivated in Init and serve only as
	/// the two endpoints passed to pivot.Lerp.
	/// </summary>
	[System.Serializable]
	public class CameraPivotPhaseData
	{
		public CameraPivot pivot;
		public CameraPivot bossConfig;
		public CameraPivot waveConfig;
	}

	/// <summary>
	/// caravanSwitchTime is the delay used by StartCaravanSwitch. cathedralCombatTime is the number
	/// of seconds after the intro camera starts before Trigger spawns the first wave.
	/// </summary>
	[System.Serializable]
	public class IntroSequenceData
	{
		public AnimatedCamera caravanOutCamera;
		public AnimatedCamera cathedralIntroCamera;
		public Transform caravanInterior;
		public Transform caravanExterior;
		public float caravanSwitchTime;
		public float cathedralCombatTime = 10.5f;
	}

	/// <summary>
	/// fadeIntensity is passed to WorldDarken.FadeIn when the night phase begins. Each light entry
	/// is copied onto a WorldDarkenLight added to the matching actor, or to the camera parent in
	/// the case of outro.
	/// </summary>
	[System.Serializable]
	public class WorldDarkenData
	{
		public float fadeIntensity;
		public WorldDarkenLightData kallas;
		public WorldDarkenLightData dealer;
		public WorldDarkenLightData player;
		public WorldDarkenLightData outro;
	}

	[System.Serializable]
	public class WorldDarkenLightData
	{
		public float radius = 5f;
		[UnityEngine.Range(0.01f, 10f)]
		public float exponent = 4f;
		[UnityEngine.Range(0f, 1f)]
		public float strength = 1f;
	}

	/// <summary>
	/// Init instantiates numCards objects by cycling through cardSwarmPool; for example, 60 cards
	/// from 4 templates gives 15 copies of each. The two times are the delays before
	/// SendCardSwarmToTarget runs in the matching ending.
	/// </summary>
	[System.Serializable]
	public class CardSwarmData
	{
		public GameObject[] cardSwarmPool;
		public CardParticleManagerBossBattle manager;
		public int numCards = 60;
		public float goodEndDealToPlayerTime = 10f;
		public float badEndDealToDealerTime = 10f;
	}

	[SerializeField]
	private WaveSpawn[] m_waves;

	[SerializeField]
	private SpawnData m_bossSpawner;

	[SerializeField]
	private SpawnData m_dealerSpawner;

	[SerializeField]
	private Placements m_placements;

	[SerializeField]
	private CardSwarmData m_cardSwarmData;

	[SerializeField]
	private PhaseTransitionData m_phaseTransitionData;

	[SerializeField]
	private WorldDarkenData m_worldDarkenData;

	[SerializeField]
	private IntroSequenceData m_introData;

	[SerializeField]
	private SoundSet m_kallasFinisherMusic;

	[SerializeField]
	private SoundSet m_goodEndMusic;

	[SerializeField]
	private SoundSet m_badEndMusic;

	[SerializeField]
	private EffectSet m_effectSet;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only when it still points at this instance, so a newer
	/// manager is not wiped by an older one being destroyed.
	/// </summary>
	public static BossBattleManager Instance;

	/// <summary>
	/// Companion cards from the player's deck, matched by id in UnlockedCompanionCard. The list is
	/// empty in dev runs, so there only companions with no required card spawn.
	/// </summary>
	private List<CompanionCard> m_companionCards;

	/// <summary>
	/// Counts the waves already spawned, because Trigger increments it after spawning. During the
	/// first wave and its boss stage it is 1; with three waves it reaches 3, at which point
	/// IsLastFinisher becomes true.
	/// </summary>
	private int m_waveIndex;

	private Destroyable m_player;

	private State m_state;

	private HoFUberPostProcessing m_phasePostEffect;

	private Coroutine m_phaseCoroutine;

	private AnimatedCamera m_finisherCameraLeft;

	private AnimatedCamera m_finisherCameraRight;

	private AI m_bossAI;

	private AI m_dealerAI;

	/// <summary>
	/// Decided once in SpawnCompanions from the first wave's companions. It selects the ending
	/// placements, animations, music, voice and card swarm target.
	/// </summary>
	private bool m_goodEnding;

	private bool m_kallasLeaptDown;

	private Model m_model;

	/// <summary>
	/// Enemies of the current wave waiting to be deactivated, including dead ones.
	/// m_activeSpawnedEnemies below holds only living ones, and its emptying marks the wave as
	/// defeated.
	/// </summary>
	private List<Destroyable> m_spawnedEnemies = new List<Destroyable>();

	private List<Destroyable> m_activeSpawnedEnemies = new List<Destroyable>();

	private List<AISpawner> m_spawners = new List<AISpawner>();

	private List<AI> m_spawnedCompanions = new List<AI>();

	/// <summary>
	/// -1 means Init never captured the camera ease, so OnDestroy leaves the camera's ease duration
	/// alone.
	/// </summary>
	private float m_oldCameraEaseDuration = -1f;

	/// <summary>
	/// Filled in Init and read in WaitForSwitchWeapons, so a weapon swap only changes which
	/// preloaded controller the animator uses.
	/// </summary>
	private Dictionary<Handedness, RuntimeAnimatorController> m_playerControllers = new Dictionary<Handedness, RuntimeAnimatorController>();

	private Dictionary<Handedness, PlayerCombat> m_playerCombats = new Dictionary<Handedness, PlayerCombat>();

	/// <summary>
	/// Holds the player light from Init plus the boss and dealer lights added when those AIs spawn.
	/// The night and day transitions and the last finisher toggle them together.
	/// </summary>
	private List<WorldDarkenLight> m_darkenLights = new List<WorldDarkenLight>();

	private List<GameObject> m_cardSwarm = new List<GameObject>();

	/// <summary>
	/// The intro camera's Play coroutine, which PlayCathedralIntro yields on so that it waits for
	/// the camera animation to end.
	/// </summary>
	private Coroutine m_cameraCoroutine;

	/// <summary>
	/// The repeating flavour-voice loop; it is stopped before it is restarted so that only one loop
	/// posts lines at a time.
	/// </summary>
	private Coroutine m_voiceCoroutine;

	/// <summary>
	/// Makes CompanionStimulusBossStairs act only once, even though every companion spawn schedules
	/// a call to it.
	/// </summary>
	private bool m_companionsOnStairs;

	public State CurrentState
	{
		get
		{
			return m_state;
		}
	}

	public AnimatedCamera IntroCamera
	{
		get
		{
			return m_introData.caravanOutCamera;
		}
	}

	public Transform IntroCameraParent
	{
		get
		{
			return m_placements.animatedCameraParent;
		}
	}

	public Transform BossThrone
	{
		get
		{
			return m_placements.bossThrone;
		}
	}

	public Transform BossJumpIn
	{
		get
		{
			return m_placements.bossJumpIn;
		}
	}

	public Transform BossJumpOut
	{
		get
		{
			return m_placements.bossJumpOut;
		}
	}

	public Transform DealerTeleportIn
	{
		get
		{
			return m_placements.dealerTeleportIn;
		}
	}

	/// <summary>
	/// This class only reads it, in PlayCathedralIntro, to set the camera ease at the start of the
	/// intro. It is independent of m_oldCameraEaseDuration, which OnDestroy restores.
	/// </summary>
	public float OldCameraEaseDuration { get; set; }

	public bool KallasLeaptDown
	{
		get
		{
			return m_kallasLeaptDown;
		}
	}

	/// <summary>
	/// Incremented at the start and decremented at the end of the cleanup, weapon switch, finisher,
	/// intro and ending coroutines, so it stays above zero while any of them is running.
	/// DoCleanUpWave keeps it raised for its whole 4 second wait.
	/// </summary>
	public int BlockForfeit { get; private set; }

	/// <summary>
	/// Lazily yields the serialized spawner references in a fixed order: each wave's enemies and
	/// then its companions, then the boss and the dealer. These are the configured references, not
	/// the spawners created at runtime by AISpawner.Create, and null entries are yielded as they
	/// are.
	/// </summary>
	public IEnumerable<AISpawner> AllSpawners
	{
		get
		{
			WaveSpawn[] waves = m_waves;
			foreach (WaveSpawn wave in waves)
			{
				SpawnData[] enemies = wave.enemies;
				foreach (SpawnData enemySpawn in enemies)
				{
					yield return enemySpawn.spawner;
				}
				CompanionSpawn[] companions = wave.companions;
				foreach (CompanionSpawn companionSpawn in companions)
				{
					yield return companionSpawn.spawn.spawner;
				}
			}
			yield return m_bossSpawner.spawner;
			yield return m_dealerSpawner.spawner;
		}
	}

	/// <summary>
	/// Runs before Init, so the static Instance is available to other scripts as soon as the object
	/// loads.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		m_state = State.None;
		// A zero duration becomes 0.001, which keeps the divisor in the EnterNightPhase and
		// LeaveNightPhase ramps positive.
		m_phaseTransitionData.inDuration = Mathf.Max(m_phaseTransitionData.inDuration, 0.001f);
		m_phaseTransitionData.outDuration = Mathf.Max(m_phaseTransitionData.outDuration, 0.001f);
	}

	/// <summary>
	/// A coroutine that callers must run to completion before the fight starts. It waits twice,
	/// first for AssetBundleManager and later for AIManager, Player and PlayerCamera, and it only
	/// creates the boss, dealer and companion spawners after the level pool has been built.
	/// </summary>
	public IEnumerator Init()
	{
		while (AssetBundleManager.Instance == null)
		{
			yield return null;
		}
		m_model = GetComponent<Model>();
		m_effectSet.Init();
		m_playerControllers.Clear();
		Player player = Player.Instance;
		PlayerController playerController = player.PlayerController;
		// Loading both controllers up front means PlayerFinisherStageTransition never has to load
		// an animator during the fight.
		m_playerControllers.Add(Handedness.OneHanded, player.Customisation.GenderSet.LoadAnimatorController(Handedness.OneHanded));
		m_playerControllers.Add(Handedness.DualWielding, player.Customisation.GenderSet.LoadAnimatorController(Handedness.DualWielding));
		// One PlayerCombat per handedness is created under the player controller;
		// PlayerFinisherStageTransition later swaps in the one matching the newly equipped weapon.
		m_playerCombats.Add(Handedness.OneHanded, PlayerCombat.Create(playerController.GetPlayerCombatPrefab(Handedness.OneHanded), playerController.transform));
		m_playerCombats.Add(Handedness.DualWielding, PlayerCombat.Create(playerController.GetPlayerCombatPrefab(Handedness.DualWielding), playerController.transform));
		m_cardSwarm.Clear();
		// The template index is i modulo the pool length, so cardSwarmPool must have at least one
		// entry whenever numCards is above zero. With 3 templates the order runs 0, 1, 2, 0, 1, 2
		// and so on.
		for (int i = 0; i < m_cardSwarmData.numCards; i++)
		{
			GameObject template = m_cardSwarmData.cardSwarmPool[i % m_cardSwarmData.cardSwarmPool.Length];
			GameObject gameObject = ObjectUtils.Instantiate(template, base.transform, false);
			// Only a card sitting exactly at the world origin is moved. The new point lies inside
			// a unit sphere centred 1.1 units up, so its height is between 0.1 and 2.1 and one
			// pass always leaves the origin.
			while (gameObject.transform.position.sqrMagnitude <= 0f)
			{
				gameObject.transform.position = UnityEngine.Random.insideUnitSphere + Vector3.up * 1.1f;
			}
			// Cards and their manager stay hidden until EnableCardSwarm runs during the ending.
			gameObject.SetActive(false);
			m_cardSwarm.Add(gameObject);
		}
		m_cardSwarmData.manager.Init(m_cardSwarm);
		m_cardSwarmData.manager.gameObject.SetActive(false);
		// The player's light is made here; the boss and dealer lights are added in OnBossSpawned
		// and OnDealerSpawned.
		WorldDarkenLight darkenLight = playerController.gameObject.AddComponent<WorldDarkenLight>();
		darkenLight.Radius = m_worldDarkenData.player.radius;
		darkenLight.Exponent = m_worldDarkenData.player.exponent;
		darkenLight.Strength = m_worldDarkenData.player.strength;
		m_darkenLights.Add(darkenLight);
		CameraPivotPhaseData[] pivots = m_phaseTransitionData.pivots;
		foreach (CameraPivotPhaseData pivot in pivots)
		{
			pivot.bossConfig.gameObject.SetActive(false);
			pivot.waveConfig.gameObject.SetActive(false);
		}
		// Outside dev runs, this caches the equipment prefabs of the one-handed weapon, the shield
		// and the dual-wield weapon that PlayerFinisherStageTransition equips between waves.
		if (!Game.IsDevRun)
		{
			playerController.Inventory.CacheEquipment(BossBattleHelper.Instance.Weapon1H.Equipment.ResolveEquipmentPrefab());
			playerController.Inventory.CacheEquipment(BossBattleHelper.Instance.Shield.Equipment.ResolveEquipmentPrefab());
			playerController.Inventory.CacheEquipment(BossBattleHelper.Instance.WeaponDW.Equipment.ResolveEquipmentPrefab());
		}
		// Adds a LevelPool on a new object when none exists, before CacheAndBuild is awaited
		// through LevelPool.Instance.
		if (LevelPool.Instance == null)
		{
			GameObject poolGameObject = new GameObject("Level Pool");
			LevelPool pool = poolGameObject.AddComponent<LevelPool>();
		}
		yield return StartCoroutine(LevelPool.Instance.CacheAndBuild());
		if (Game.IsDevRun)
		{
			m_companionCards = new List<CompanionCard>();
		}
		else
		{
			m_companionCards = Player.Instance.DeckCardSet.Cards.OfType<CompanionCard>().ToList();
		}
		while (AIManager.Instance == null || Player.Instance == null || PlayerCamera.Instance == null)
		{
			yield return null;
		}
		PlayerCamera playerCamera = PlayerCamera.Instance;
		// Captured so that OnDestroy can restore the ease after the finishers and endings have
		// changed it.
		m_oldCameraEaseDuration = playerCamera.EaseDuration;
		m_phasePostEffect = playerCamera.GetComponent<HoFUberPostProcessing>();
		m_player = Player.Instance.PlayerController.GetComponent<Destroyable>();
		// The boss spawns on the Enemy team and the dealer on the Player team. Both spawners are
		// kept in m_spawners so that OnDestroy can detach the HUD handler from them.
		AISpawner spawner = AISpawner.Create(m_bossSpawner.spawner, null, TeamType.Enemy, m_bossSpawner.transform, m_bossSpawner.transform.position, m_bossSpawner.transform.rotation);
		spawner.OnAISpawned += OnBossSpawned;
		spawner.OnAISpawned += OnAISpawnedHUD;
		m_spawners.Add(spawner);
		AISpawner dealerSpawner = AISpawner.Create(m_dealerSpawner.spawner, null, TeamType.Player, m_dealerSpawner.transform, m_dealerSpawner.transform.position, m_dealerSpawner.transform.rotation);
		dealerSpawner.OnAISpawned += OnDealerSpawned;
		dealerSpawner.OnAISpawned += OnAISpawnedHUD;
		m_spawners.Add(dealerSpawner);
		// Reset before SpawnCompanions, which calls CompanionStimulusBossStairs at once when no
		// companion spawns.
		m_companionsOnStairs = false;
		SpawnCompanions();
		// Applies the first-wave stat effects; PlayerFinisherStageTransition applies Second and
		// Third when the loadout changes.
		OnPlayerEquipmentChanged(BossBattlePlayerStatEffect.BossWave.First);
	}

	/// <summary>
	/// Tells every boss equipment card that carries a BossBattlePlayerStatEffect which wave's
	/// loadout is now active; cards without that component are skipped.
	/// </summary>
	private void OnPlayerEquipmentChanged(BossBattlePlayerStatEffect.BossWave a_wave)
	{
		List<EquipmentCard> cards = BossBattleHelper.Instance.Cards;
		for (int i = 0; i < cards.Count; i++)
		{
			BossBattlePlayerStatEffect bossEffect = cards[i].GetComponent<BossBattlePlayerStatEffect>();
			if (bossEffect != null)
			{
				bossEffect.OnBossPlayerEquipmentChanged(a_wave);
			}
		}
	}

	/// <summary>
	/// Places companions on the stairs. It is reached 0.4 seconds after each companion spawns, or
	/// directly from SpawnCompanions when none spawn, and the flag lets only the first call act.
	/// First every stairs figure is hidden and every "missing" figure is shown; then each spawned
	/// companion hides its own missing figure, shows its stairs figure and is teleported onto it.
	/// </summary>
	private void CompanionStimulusBossStairs()
	{
		if (!m_companionsOnStairs)
		{
			m_companionsOnStairs = true;
			m_placements.companionStairs.ariadne.gameObject.SetActive(false);
			m_placements.companionStairs.colbjorn.gameObject.SetActive(false);
			m_placements.companionStairs.estrella.gameObject.SetActive(false);
			m_placements.companionStairs.malaclypse.gameObject.SetActive(false);
			m_placements.companionStairsMissing.ariadne.gameObject.SetActive(true);
			m_placements.companionStairsMissing.colbjorn.gameObject.SetActive(true);
			m_placements.companionStairsMissing.estrella.gameObject.SetActive(true);
			m_placements.companionStairsMissing.malaclypse.gameObject.SetActive(true);
			for (int i = 0; i < m_spawnedCompanions.Count; i++)
			{
				AI ai = m_spawnedCompanions[i];
				ai.GetComponent<Actor>().PostStimulus(new StimulusBossStairs());
				// The agent is disabled before MatchTransform so that it does not override the
				// direct placement. PlayCathedralIntro enables it again in the arena.
				ai.GetComponent<NavMeshAgent>().enabled = false;
				CompanionRef companionRef = ai.Ref.GetComponent<CompanionRef>();
				// An AI without a CompanionRef still receives the stimulus but is not moved or
				// given a stairs figure.
				if (!(companionRef == null))
				{
					Model model = ai.GetComponent<Controller>().Model;
					Transform target = ai.transform;
					switch (companionRef.CompanionType)
					{
					case CompanionType.Ariadne:
						target = m_placements.companionStairs.ariadne;
						m_placements.companionStairsMissing.ariadne.gameObject.SetActive(false);
						break;
					case CompanionType.Colbjorn:
						target = m_placements.companionStairs.colbjorn;
						m_placements.companionStairsMissing.colbjorn.gameObject.SetActive(false);
						// Colbjorn's and Estrella's sword attachments are hidden on the stairs;
						// PlayCathedralIntro shows them again once the companions are in the
						// arena.
						ToggleModelAttach(model, "sword", false);
						ToggleModelAttach(model, "sword2", false);
						break;
					case CompanionType.Estrella:
						target = m_placements.companionStairs.estrella;
						m_placements.companionStairsMissing.estrella.gameObject.SetActive(false);
						ToggleModelAttach(model, "sword", false);
						break;
					case CompanionType.Malaclypse:
						target = m_placements.companionStairs.malaclypse;
						m_placements.companionStairsMissing.malaclypse.gameObject.SetActive(false);
						break;
					// An unlisted companion type skips the placement below.
					default:
						continue;
					}
					target.gameObject.SetActive(true);
					MatchTransform(ai.transform, target);
				}
			}
		}
	}

	/// <summary>
	/// A lookup that returns the model's own transform is treated as not found and left unchanged,
	/// so a missing attach name never deactivates the whole model. A null model is ignored.
	/// </summary>
	private void ToggleModelAttach(Model a_model, string a_attach, bool a_active)
	{
		if (!(a_model == null))
		{
			Transform transform = a_model.FindAttachNode(a_attach);
			if (!(transform == a_model.transform))
			{
				transform.gameObject.SetActive(a_active);
			}
		}
	}

	/// <summary>
	/// Turns the overlay tint off so that it cannot outlive this manager, and puts back the camera
	/// ease captured in Init.
	/// </summary>
	private void OnDestroy()
	{
		if (m_phasePostEffect != null)
		{
			m_phasePostEffect.EnableOverlayColor = false;
		}
		for (int i = 0; i < m_spawners.Count; i++)
		{
			m_spawners[i].OnAISpawned -= OnAISpawnedHUD;
		}
		m_spawners.Clear();
		if (Instance == this)
		{
			Instance = null;
		}
		PlayerCamera playerCamera = PlayerCamera.Instance;
		if (playerCamera != null && m_oldCameraEaseDuration >= 0f)
		{
			playerCamera.EaseDuration = m_oldCameraEaseDuration;
		}
	}

	/// <summary>
	/// Spawns the next wave. It is called directly by PlayCathedralIntro for the first wave and by
	/// Invoke from BossStageFinished after that. With three waves, the first three calls spawn
	/// waves 0 to 2 and leave m_waveIndex at 1, 2 and 3; a further call only sets m_state to None.
	/// </summary>
	private void Trigger()
	{
		if (m_waveIndex < m_waves.Length)
		{
			MusicManager.Instance.Pop(m_kallasFinisherMusic);
			m_state = State.FightWave;
			// Queues the previous wave's enemies, still held in m_spawnedEnemies, for deactivation
			// before the new ones are added.
			CleanUpWave();
			Debug.Log("Spawning wave index " + m_waveIndex);
			WaveSpawn waveSpawn = m_waves[m_waveIndex];
			m_finisherCameraLeft = waveSpawn.finisherCameraLeft;
			m_finisherCameraRight = waveSpawn.finisherCameraRight;
			SpawnData[] enemies = waveSpawn.enemies;
			for (int i = 0; i < enemies.Length; i++)
			{
				SpawnData spawnData = enemies[i];
				// Null spawner entries are skipped, so a wave can be configured with gaps.
				if (!(spawnData.spawner == null))
				{
					Debug.Log("BossBattleManager spawning enemy AI: " + spawnData.spawner.name);
					// These spawners are not added to m_spawners, so OnDestroy does not detach
					// anything from them.
					AISpawner spawner = AISpawner.Create(spawnData.spawner, null, TeamType.Enemy, spawnData.transform, spawnData.transform.position, spawnData.transform.rotation);
					spawner.Brimstone = spawnData.brimstone;
					spawner.OnAISpawned += OnEnemyAISpawned;
				}
			}
			m_waveIndex++;
		}
		else
		{
			m_state = State.None;
		}
	}

	/// <summary>
	/// Called only from Init, while m_waveIndex is 0, so it always spawns the first wave's
	/// companions. m_goodEnding starts true and becomes false if any companion of that wave is
	/// locked; for example, four companions with one missing card gives three spawns and the bad
	/// ending.
	/// </summary>
	private void SpawnCompanions()
	{
		WaveSpawn waveSpawn = m_waves[m_waveIndex];
		if (m_waveIndex == 0)
		{
			m_goodEnding = true;
		}
		bool empty = true;
		for (int i = 0; i < waveSpawn.companions.Length; i++)
		{
			CompanionSpawn companionSpawn = waveSpawn.companions[i];
			// A null or IsNull required card counts as unlocked.
			bool companionUnlocked = companionSpawn.requiredCard == null || companionSpawn.requiredCard.IsNull || UnlockedCompanionCard(companionSpawn.requiredCard.Id);
			if (companionUnlocked)
			{
				SpawnData sd = companionSpawn.spawn;
				// An unlocked companion with no spawner keeps the good ending possible but spawns
				// nothing and leaves empty unchanged.
				if (!(companionSpawn.spawn.spawner == null))
				{
					Debug.Log("BossBattleManager spawning companion AI: " + sd.spawner.name);
					AISpawner spawner = AISpawner.Create(sd.spawner, null, TeamType.Player, sd.transform, sd.transform.position, sd.transform.rotation);
					spawner.OnAISpawned += OnCompanionAISpawned;
					spawner.OnAISpawned += OnAISpawnedHUD;
					m_spawners.Add(spawner);
					empty = false;
				}
			}
			else if (m_waveIndex == 0)
			{
				m_goodEnding = false;
			}
		}
		// When nothing spawned, no spawn callback will schedule the stairs setup, so it runs now
		// and shows every "missing" figure.
		if (empty)
		{
			CompanionStimulusBossStairs();
		}
	}

	/// <summary>
	/// Linear search of the deck's companion cards by CardData.Id; an empty list always returns
	/// false.
	/// </summary>
	private bool UnlockedCompanionCard(string a_id)
	{
		for (int i = 0; i < m_companionCards.Count; i++)
		{
			if (m_companionCards[i].CardData.Id == a_id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Registers an AI for a HUD health bar only when a CombatEncounter exists and the AI's Ref
	/// asks for one.
	/// </summary>
	private void OnAISpawnedHUD(AI a_ai)
	{
		CombatEncounter combatInstance = CombatEncounter.Instance;
		if (!(combatInstance == null) && a_ai.Ref.ShowHealthBar)
		{
			combatInstance.AIWithHealthBars.Add(a_ai);
		}
	}

	/// <summary>
	/// Keeps the boss AI for camera targeting, lights and finishers, and gives it its own darken
	/// light from the kallas settings.
	/// </summary>
	private void OnBossSpawned(AI a_ai)
	{
		Destroyable boss = a_ai.GetComponent<Destroyable>();
		boss.OnDestroyed = (Destroyable.DestroyDelegate)Delegate.Combine(boss.OnDestroyed, new Destroyable.DestroyDelegate(OnBossDestroyed));
		m_bossAI = a_ai;
		WorldDarkenLight darkenLight = m_bossAI.gameObject.AddComponent<WorldDarkenLight>();
		darkenLight.Radius = m_worldDarkenData.kallas.radius;
		darkenLight.Exponent = m_worldDarkenData.kallas.exponent;
		darkenLight.Strength = m_worldDarkenData.kallas.strength;
		m_darkenLights.Add(darkenLight);
	}

	/// <summary>
	/// Keeps the dealer AI, which the finisher and ending placement code later teleports and
	/// animates.
	/// </summary>
	private void OnDealerSpawned(AI a_ai)
	{
		m_dealerAI = a_ai;
		WorldDarkenLight darkenLight = m_dealerAI.gameObject.AddComponent<WorldDarkenLight>();
		darkenLight.Radius = m_worldDarkenData.dealer.radius;
		darkenLight.Exponent = m_worldDarkenData.dealer.exponent;
		darkenLight.Strength = m_worldDarkenData.dealer.strength;
		darkenLight.Strength = 1f;
		m_darkenLights.Add(darkenLight);
	}

	/// <summary>
	/// A new enemy joins both lists, so it counts toward wave completion and toward the later
	/// cleanup. It plays the spawn effect and fades in.
	/// </summary>
	private void OnEnemyAISpawned(AI a_ai)
	{
		Destroyable destroyable = a_ai.GetComponent<Destroyable>();
		m_spawnedEnemies.Add(destroyable);
		m_activeSpawnedEnemies.Add(destroyable);
		destroyable.OnDestroyed = (Destroyable.DestroyDelegate)Delegate.Combine(destroyable.OnDestroyed, new Destroyable.DestroyDelegate(OnEnemyDestroyed));
		Controller controller = destroyable.GetComponent<Controller>();
		m_effectSet.Trigger("enemy_spawn", controller.Model);
		StartCoroutine(FadeInController(controller));
	}

	/// <summary>
	/// Collects the materials of every mesh and skinned mesh renderer, including inactive ones. It
	/// forces the fade-out shader keyword at full strength, waits 0.25 seconds, then ramps
	/// _FadeoutStrength from 1 down to 0 over 0.6 seconds; 0.3 seconds into the ramp the strength
	/// is 0.5. Reading Renderer.materials gives this enemy its own material instances, so other
	/// objects sharing those materials are not faded.
	/// </summary>
	private IEnumerator FadeInController(Controller a_controller)
	{
		List<Renderer> renderers = new List<Renderer>();
		List<Material> materials = new List<Material>();
		renderers.AddRange(a_controller.GetComponentsInChildren<MeshRenderer>(true));
		renderers.AddRange(a_controller.GetComponentsInChildren<SkinnedMeshRenderer>(true));
		for (int i = 0; i < renderers.Count; i++)
		{
			materials.AddRange(renderers[i].materials);
		}
		for (int j = 0; j < materials.Count; j++)
		{
			materials[j].EnableKeyword("FADEOUT_ON");
			materials[j].SetFloat("_FadeoutStrength", 1f);
		}
		// new needs a type, so this is Unity's scaled-time yield instruction and not this class's
		// WaitForSeconds method.
		yield return new WaitForSeconds(0.25f);
		float startTime = Time.time;
		float duration = 0.6f;
		float percent = 0f;
		while (percent < 1f)
		{
			yield return null;
			percent = Mathf.Clamp01((Time.time - startTime) / duration);
			for (int k = 0; k < materials.Count; k++)
			{
				materials[k].SetFloat("_FadeoutStrength", 1f - percent);
			}
		}
		// The keyword is removed once the strength has reached 0, leaving the materials as they
		// were before the fade.
		for (int l = 0; l < materials.Count; l++)
		{
			materials[l].DisableKeyword("FADEOUT_ON");
		}
	}

	/// <summary>
	/// Each companion spawn schedules the stairs setup 0.4 seconds later; only the first scheduled
	/// call acts, because of m_companionsOnStairs.
	/// </summary>
	private void OnCompanionAISpawned(AI a_ai)
	{
		m_spawnedCompanions.Add(a_ai);
		Invoke("CompanionStimulusBossStairs", 0.4f);
	}

	/// <summary>
	/// Swaps the enemy's subscription from death to reanimation and removes it from the living
	/// list. It stays in m_spawnedEnemies so that CleanUpWave can still deactivate the body. When
	/// the last living enemy dies, the wave-cleared effect plays and WaveDefeated runs 0.5 seconds
	/// later.
	/// </summary>
	private void OnEnemyDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
	{
		a_destroyable.OnDestroyed = (Destroyable.DestroyDelegate)Delegate.Remove(a_destroyable.OnDestroyed, new Destroyable.DestroyDelegate(OnEnemyDestroyed));
		a_destroyable.OnReanimated = (Destroyable.ReanimateDelegate)Delegate.Combine(a_destroyable.OnReanimated, new Destroyable.ReanimateDelegate(OnAIReanimated));
		m_activeSpawnedEnemies.Remove(a_destroyable);
		if (m_activeSpawnedEnemies.Count == 0)
		{
			TriggerEffect("enemy_wave_defeated");
			Invoke("WaveDefeated", 0.5f);
		}
	}

	/// <summary>
	/// Moves to FightBoss and queues this wave's bodies for deactivation.
	/// </summary>
	private void WaveDefeated()
	{
		m_state = State.FightBoss;
		CleanUpWave();
	}

	/// <summary>
	/// Copies and then clears the list, so enemies of the next wave are never swept up by this
	/// cleanup. Nothing happens when the list is empty.
	/// </summary>
	private void CleanUpWave()
	{
		if (m_spawnedEnemies.Count != 0)
		{
			List<Destroyable> workingList = new List<Destroyable>();
			workingList.AddRange(m_spawnedEnemies);
			m_spawnedEnemies.Clear();
			StartCoroutine(DoCleanUpWave(workingList));
		}
	}

	/// <summary>
	/// Waits a_delay seconds of scaled time, 4 by default, before deactivating each combatant, so
	/// the bodies stay visible for that long; BlockForfeit stays raised for the whole wait.
	/// </summary>
	private IEnumerator DoCleanUpWave(List<Destroyable> a_destroyables, float a_delay = 4f)
	{
		BlockForfeit++;
		float timeWait = Time.time + a_delay;
		while (timeWait > Time.time)
		{
			yield return null;
		}
		for (int i = 0; i < a_destroyables.Count; i++)
		{
			CleanUpCombatant(a_destroyables[i]);
		}
		BlockForfeit--;
	}

	/// <summary>
	/// Deactivates the object, stops it attacking and clears its queued actions, then destroys any
	/// Cloth components on it or its children, including inactive ones.
	/// </summary>
	private void CleanUpCombatant(Destroyable a_destroyable)
	{
		a_destroyable.gameObject.SetActive(false);
		AIController aiController = a_destroyable.GetComponent<AIController>();
		if (aiController != null)
		{
			aiController.CanAttackTarget = false;
		}
		Actor actor = a_destroyable.GetComponent<Actor>();
		if (actor != null)
		{
			actor.ClearAllActions();
		}
		Cloth[] cloths = a_destroyable.GetComponentsInChildren<Cloth>(true);
		foreach (Cloth cloth in cloths)
		{
			UnityEngine.Object.Destroy(cloth);
		}
	}

	/// <summary>
	/// A revived enemy goes back into both lists and listens for death again, so the wave cannot
	/// finish until it is killed a second time.
	/// </summary>
	private void OnAIReanimated(Destroyable a_destroyable)
	{
		a_destroyable.OnDestroyed = (Destroyable.DestroyDelegate)Delegate.Combine(a_destroyable.OnDestroyed, new Destroyable.DestroyDelegate(OnEnemyDestroyed));
		a_destroyable.OnReanimated = (Destroyable.ReanimateDelegate)Delegate.Remove(a_destroyable.OnReanimated, new Destroyable.ReanimateDelegate(OnAIReanimated));
		m_spawnedEnemies.Add(a_destroyable);
		m_activeSpawnedEnemies.Add(a_destroyable);
	}

	/// <summary>
	/// Stops the camera treating the dead boss as its primary target.
	/// </summary>
	private void OnBossDestroyed(Destroyable a_destroyable, ICombatEffectContainer a_container)
	{
		m_bossAI.GetComponentInChildren<CameraTarget>().IsPrimaryTarget = false;
	}

	/// <summary>
	/// Called when a player finisher ends a stage. While waves remain, it rebuilds the player's
	/// loadout by m_waveIndex: 1 equips the one-handed weapon and the shield, and 2 equips the
	/// dual-wield weapon and removes the shield. Any other index rebuilds the current loadout
	/// without changing it. After the last wave it switches off the boss and dealer lights and
	/// places everyone for the ending.
	/// </summary>
	public void PlayerFinisherStageTransition()
	{
		if (m_waveIndex < m_waves.Length)
		{
			Player player = Player.Instance;
			EquipmentStats.Instance.AddCombatStats(Player.Instance.InventoryData.EquippedCards);
			CombatStats.Instance.Init();
			// The shield's model is appended to the weapon models below, so all of the old visuals
			// are destroyed before the new equipment is built.
			List<Model> modelsToRemove = player.PlayerController.Inventory.Weapon.AllModels;
			player.PlayerController.Inventory.Weapon.RevertAttributesAndTemplates();
			if (player.PlayerController.Inventory.Shield != null)
			{
				player.PlayerController.Inventory.Shield.RevertAttributesAndTemplates();
				modelsToRemove.Add(player.PlayerController.Inventory.Shield.Model);
			}
			for (int j = 0; j < modelsToRemove.Count; j++)
			{
				modelsToRemove[j].DestroyChildEffects();
				ObjectUtils.Destroy(modelsToRemove[j].gameObject);
			}
			switch (m_waveIndex)
			{
			case 1:
				Inventory.Equip(player.InventoryData, BossBattleHelper.Instance.Weapon1H);
				Inventory.Equip(player.InventoryData, BossBattleHelper.Instance.Shield);
				OnPlayerEquipmentChanged(BossBattlePlayerStatEffect.BossWave.Second);
				break;
			case 2:
				Inventory.Equip(player.InventoryData, BossBattleHelper.Instance.WeaponDW);
				Inventory.Unequip(player.InventoryData, BossBattleHelper.Instance.Shield);
				OnPlayerEquipmentChanged(BossBattlePlayerStatEffect.BossWave.Third);
				break;
			}
			// Read after the equip calls, so the combat component and animator chosen next match
			// the new weapon.
			Handedness handedness = player.InventoryData.Weapon.Prefab.Handedness;
			PlayerController playerController = player.PlayerController;
			playerController.Inventory.Init(player.InventoryData);
			// The new weapon models are built later in WaitForSwitchWeapons, once the
			// customisation cache is ready.
			playerController.ReplacePlayerCombat(m_playerCombats[handedness]);
			StartCoroutine(WaitForSwitchWeapons());
		}
		else
		{
			SetDealerKallasLightsActive(false);
			PositionActorsForEnding();
		}
	}

	/// <summary>
	/// Waits for the customisation cache, then creates the shield only when m_waveIndex is 1,
	/// matching the shield equip in PlayerFinisherStageTransition. It creates the weapon, swaps in
	/// the preloaded animator controller for the handedness captured before the wait, refreshes the
	/// weapon and bash UI, and plays a knockdown reaction.
	/// </summary>
	private IEnumerator WaitForSwitchWeapons()
	{
		BlockForfeit++;
		Player player = Player.Instance;
		Handedness handedness = player.InventoryData.Weapon.Prefab.Handedness;
		PlayerController playerController = player.PlayerController;
		yield return StartCoroutine(Player.Instance.Customisation.WaitForCache());
		if (m_waveIndex == 1)
		{
			playerController.Inventory.CreateShield();
		}
		playerController.Inventory.CreateWeapon();
		playerController.Model.Animator.runtimeAnimatorController = m_playerControllers[handedness];
		PlayerWeaponUI.Instance.BossInit();
		PlayerBashUI.Instance.BossInit();
		playerController.Animator.Trigger("HitKnockdown");
		BlockForfeit--;
	}

	/// <summary>
	/// Picks the good or bad placement set. It teleports the dealer and each companion with their
	/// agents disabled, starts their ending animations, and for Estrella moves the pistol from the
	/// belt to the hand. It then starts the card swarm orbit and schedules the deal to its target.
	/// </summary>
	private void PositionActorsForEnding()
	{
		EndingPlacements endingPlacements = ((!m_goodEnding) ? m_placements.badEnding : m_placements.goodEnding);
		if (endingPlacements.lights != null)
		{
			endingPlacements.lights.gameObject.SetActive(true);
		}
		m_dealerAI.GetComponent<NavMeshAgent>().enabled = false;
		MatchTransform(m_dealerAI.transform, endingPlacements.dealer);
		m_dealerAI.GetComponent<Controller>().Animator.Trigger((!m_goodEnding) ? "CinematicBadEnd" : "CinematicGoodEnd");
		for (int j = 0; j < m_spawnedCompanions.Count; j++)
		{
			AI companionAI = m_spawnedCompanions[j];
			companionAI.GetComponent<NavMeshAgent>().enabled = false;
			CompanionRef companionRef = companionAI.Ref.GetComponent<CompanionRef>();
			if (!(companionRef == null))
			{
				Controller controller = companionAI.GetComponent<Controller>();
				Model model = controller.Model;
				Transform target = companionAI.transform;
				controller.EffectSet.Trigger("kallas_snare_stop", model);
				switch (companionRef.CompanionType)
				{
				case CompanionType.Ariadne:
					target = endingPlacements.ariadne;
					break;
				case CompanionType.Colbjorn:
					target = endingPlacements.colbjorn;
					break;
				case CompanionType.Estrella:
					target = endingPlacements.estrella;
					model.FindAttachNode("belt_pistol").gameObject.SetActive(false);
					model.FindAttachNode("hand_pistol").gameObject.SetActive(true);
					break;
				case CompanionType.Malaclypse:
					target = endingPlacements.malaclypse;
					break;
				default:
					continue;
				}
				MatchTransform(companionAI.transform, target);
				if (m_goodEnding)
				{
					companionAI.GetComponent<Controller>().Animator.Trigger("CinematicGoodEnd");
				}
			}
		}
		EnableCardSwarm();
		// Cancelling first leaves exactly one pending send, even if this method runs more than
		// once.
		CancelInvoke("SendCardSwarmToTarget");
		Invoke("SendCardSwarmToTarget", (!m_goodEnding) ? m_cardSwarmData.badEndDealToDealerTime : m_cardSwarmData.goodEndDealToPlayerTime);
	}

	/// <summary>
	/// Shows the swarm manager and every pooled card, then starts the orbit whose form depends on
	/// the ending.
	/// </summary>
	private void EnableCardSwarm()
	{
		m_cardSwarmData.manager.gameObject.SetActive(true);
		for (int i = 0; i < m_cardSwarm.Count; i++)
		{
			m_cardSwarm[i].gameObject.SetActive(true);
		}
		m_cardSwarmData.manager.OrbitObjects(m_goodEnding);
	}

	/// <summary>
	/// In the good ending the cards fly to the player's hand_r_cards attach node; in the bad ending
	/// they are sent to orbit the throne.
	/// </summary>
	private void SendCardSwarmToTarget()
	{
		if (m_goodEnding)
		{
			m_cardSwarmData.manager.SendObjectsToPoint(m_player.GetComponent<Controller>().Model.FindAttachNode("hand_r_cards"));
		}
		else
		{
			m_cardSwarmData.manager.SendObjectsToOrbitThrone();
		}
	}

	/// <summary>
	/// Runs the ending cutscene. It saves the ending, completes the challenge, hides the HUD and
	/// blocks input. It plays the ending camera with zero ease, waits for it to finish, fades to
	/// black over 1 second, then restores the camera, unblocks input and completes the encounter
	/// with success.
	/// </summary>
	private IEnumerator PlayEnding(AnimatedCamera a_previousCamera, EndingPlacements a_endingPlacements)
	{
		BlockForfeit++;
		BossBattleHelper.Instance.SaveEnding(m_goodEnding);
		CompleteChallenge(Challenge.StatusType.SuccessToken);
		if (UI2D.Instance.CombatHUD.IsShowing)
		{
			UI2D.Instance.CombatHUD.Hide();
		}
		Game.Instance.ActiveGameState.BlockInput = true;
		if ((bool)PlayerCamera.Instance && a_previousCamera.DontRemove)
		{
			PlayerCamera.Instance.Remove(a_previousCamera);
		}
		AnimatedCamera endingCamInstance = UnityEngine.Object.Instantiate(a_endingPlacements.animatedCamera);
		endingCamInstance.transform.parent = m_placements.animatedCameraParent;
		endingCamInstance.transform.localPosition = Vector3.zero;
		endingCamInstance.transform.localRotation = Quaternion.identity;
		float easeDurationIn = 0f;
		PlayerCamera playerCamera = PlayerCamera.Instance;
		float oldEaseDuration = playerCamera.EaseDuration;
		playerCamera.EaseDuration = easeDurationIn;
		StartCoroutine(endingCamInstance.Play(this));
		// With easeDurationIn at 0 this wait ends without yielding; it only takes effect if that
		// ease is raised.
		float finishTime = Game.RealTime + easeDurationIn;
		while (Game.RealTime < finishTime)
		{
			yield return null;
		}
		while (endingCamInstance.IsAnimating)
		{
			yield return null;
		}
		float fadeTime = 1f;
		float fadeEndTime = Time.time + fadeTime;
		PlayerCamera.Instance.CameraFadeComponent.FadeToColor(Color.black, fadeTime);
		while (Time.time < fadeEndTime)
		{
			yield return null;
		}
		if ((bool)PlayerCamera.Instance)
		{
			PlayerCamera.Instance.Remove(endingCamInstance);
		}
		playerCamera.FocalPointTransformOverride = null;
		playerCamera.EaseDuration = oldEaseDuration;
		Game.Instance.ActiveGameState.BlockInput = false;
		if (ChallengeManager.OnChallengeCompleted != null)
		{
			ChallengeManager.OnChallengeCompleted(Challenge.Instance);
		}
		ProfileManager.Instance.SetCurrentGamePresence();
		CombatEncounter.Instance.Complete(new CombatEncounter.CompleteContext
		{
			Success = true
		});
		BlockForfeit--;
	}

	/// <summary>
	/// Records the challenge result. Status and completion count change only for Success or
	/// SuccessToken. Each boss card that EquipmentStats reports as unlockable adds its token owner,
	/// or failing that its shard card, to the pending unlocks. The profile then stores the result
	/// and clears progress before an asynchronous save.
	/// </summary>
	public void CompleteChallenge(Challenge.StatusType a_challengeStatus)
	{
		Challenge challenge = Challenge.Instance;
		if (a_challengeStatus == Challenge.StatusType.Success || a_challengeStatus == Challenge.StatusType.SuccessToken)
		{
			challenge.SetStatus(a_challengeStatus);
			challenge.Data.TimesCompleted++;
		}
		Analytics.PostChallengeResult(challenge.Status);
		// Passed to ApplyPendingData; its GoldTokenId and SilverToken are checked afterwards.
		ChallengeResultData challengeResult = new ChallengeResultData(challenge.Id);
		Challenge.SaveToProfile(challenge);
		if (a_challengeStatus == Challenge.StatusType.Success || a_challengeStatus == Challenge.StatusType.SuccessToken)
		{
			TokenManager.Instance.InitialiseRunInProgress(challenge.ChallengeCard, false);
		}
		EquipmentStats.Instance.AddCombatStats(Player.Instance.InventoryData.EquippedCards);
		List<TokenOwner> unlockedTokens = new List<TokenOwner>();
		List<Card> unlockedShardBearers = new List<Card>();
		List<EquipmentCard> bossWeapons = BossBattleHelper.Instance.Cards;
		for (int i = 0; i < bossWeapons.Count; i++)
		{
			EquipmentCard card = bossWeapons[i];
			if (EquipmentStats.Instance.CanUnlock(card))
			{
				// A card with both a token owner and a shard type is unlocked as a token only.
				if (card.TokenOwner != null)
				{
					unlockedTokens.Add(card.TokenOwner);
				}
				else if (card.ShardType != null)
				{
					unlockedShardBearers.Add(card);
				}
			}
		}
		ShardManager.Instance.SetPendingActivations(unlockedShardBearers);
		TokenManager.Instance.ApplyPendingData(challenge, challengeResult, unlockedTokens);
		EquipmentStats.Instance.ClearChallengeData();
		// A result with no gold token id and no silver token is stored as null, so the profile
		// keeps no last result when nothing was earned.
		if (string.IsNullOrEmpty(challengeResult.GoldTokenId) && !challengeResult.SilverToken)
		{
			challengeResult = null;
		}
		ProfileManager.Instance.Profile.LastChallengeResult = challengeResult;
		ProfileManager.Instance.ClearProgress();
		ProfileManager.Instance.SaveAsync();
	}

	/// <summary>
	/// Ends the current boss stage: it stops the flavour-voice loop, pushes the finisher music and
	/// enters FinishBoss, which BossProneFinisherBegin requires. The dealer's victory line plays
	/// only when every wave has been spawned.
	/// </summary>
	public void BossStageFightWon()
	{
		if (m_voiceCoroutine != null)
		{
			StopCoroutine(m_voiceCoroutine);
			m_voiceCoroutine = null;
		}
		MusicManager.Instance.Push(m_kallasFinisherMusic, false);
		m_state = State.FinishBoss;
		if (m_waveIndex >= m_waves.Length)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.DealerCompanionVictory);
		}
	}

	/// <summary>
	/// Reached from PlayFinisherCamera after a non-final finisher. While waves remain, it hides the
	/// boss health bars, returns to FightWave, starts the day transition 1 second later and spawns
	/// the next wave 2.5 seconds later.
	/// </summary>
	public void BossStageFinished()
	{
		m_bossAI.GetComponentInChildren<CameraTarget>().IsPrimaryTarget = false;
		if (m_waveIndex < m_waves.Length)
		{
			UpdateHealthBars(false);
			m_state = State.FightWave;
			Invoke("EnterInvinciblePhase", 1f);
			Invoke("Trigger", 2.5f);
		}
	}

	/// <summary>
	/// Starts the ending music and voice and runs PlayEnding, passing on the finisher camera so
	/// that the ending can remove it.
	/// </summary>
	private void EndBossFight(AnimatedCamera a_previousCamera)
	{
		EndingPlacements endingPlacements = ((!m_goodEnding) ? m_placements.badEnding : m_placements.goodEnding);
		MusicManager.Instance.Replace(m_goodEnding ? m_goodEndMusic : m_badEndMusic);
		Voice.Instance.PostTrigger(m_goodEnding ? Voice.Trigger.DealerCompanionGoodEnd : Voice.Trigger.DealerCompanionBadEnd);
		StartCoroutine(PlayEnding(a_previousCamera, endingPlacements));
	}

	/// <summary>
	/// True once every wave has been spawned; with three waves, from m_waveIndex 3 onward.
	/// </summary>
	public bool IsLastFinisher()
	{
		return m_waveIndex >= m_waves.Length;
	}

	/// <summary>
	/// Returns true without doing anything unless m_state is FinishBoss and both finisher cameras
	/// are set. Otherwise it returns whether the left camera was chosen, and always false for the
	/// last finisher, which disables the actor lights, puts the camera parent at the origin turned
	/// 180 degrees, adds the outro light and plays the last-finisher camera with no ease-in.
	/// </summary>
	public bool BossProneFinisherBegin()
	{
		if (m_state != State.FinishBoss || m_finisherCameraLeft == null || m_finisherCameraRight == null)
		{
			return true;
		}
		bool facingLeft = false;
		bool finisherCam = m_waveIndex >= m_waves.Length;
		if (finisherCam)
		{
			for (int i = 0; i < m_darkenLights.Count; i++)
			{
				m_darkenLights[i].enabled = false;
			}
			m_placements.animatedCameraParent.position = Vector3.zero;
			m_placements.animatedCameraParent.rotation = Quaternion.Euler(0f, 180f, 0f);
			WorldDarkenLight darkenLight = m_placements.animatedCameraParent.gameObject.AddComponent<WorldDarkenLight>();
			darkenLight.Radius = m_worldDarkenData.outro.radius;
			darkenLight.Exponent = m_worldDarkenData.outro.exponent;
			darkenLight.Strength = m_worldDarkenData.outro.strength;
			PositionActorsForFinisher();
			StartCoroutine(PlayFinisherCamera(m_placements.lastFinisher.animatedCamera, 0f, true));
		}
		else
		{
			// The parent sits 0.3 units from the boss toward the player and faces from player to
			// boss; its right vector below is taken from this rotation before it is replaced.
			m_placements.animatedCameraParent.rotation = Quaternion.LookRotation((m_bossAI.transform.position - m_player.transform.position).normalized);
			m_placements.animatedCameraParent.position = Vector3.MoveTowards(m_bossAI.transform.position, m_player.transform.position, 0.3f);
			Vector3 cameraForward = Camera.main.transform.forward;
			cameraForward.y = 0f;
			cameraForward.Normalize();
			Quaternion idealPropsRotation = Quaternion.LookRotation(m_placements.animatedCameraParent.right);
			Quaternion targetRotation = Quaternion.LookRotation(cameraForward);
			// Compares the flattened view direction with the parent's right. Within 90 degrees,
			// the props face the parent's left and the left camera plays. For example, viewing
			// along +x with the parent's right also along +x gives 0 degrees, so the left camera
			// is used and true is returned.
			if (Quaternion.Angle(targetRotation, idealPropsRotation) < 90f)
			{
				idealPropsRotation = Quaternion.LookRotation(m_placements.animatedCameraParent.right * -1f);
				facingLeft = true;
			}
			m_placements.animatedCameraParent.rotation = idealPropsRotation;
			StartCoroutine(PlayFinisherCamera((!facingLeft) ? m_finisherCameraRight : m_finisherCameraLeft, 1f, false));
		}
		return facingLeft;
	}

	/// <summary>
	/// Disables the player, boss and dealer agents and resets the dealer's agent base offset and
	/// the boss model's scale. It then teleports everyone onto the last-finisher marks, and in the
	/// good ending companions also start their good-end animation.
	/// </summary>
	private void PositionActorsForFinisher()
	{
		m_player.GetComponent<NavMeshAgent>().enabled = false;
		m_bossAI.GetComponent<NavMeshAgent>().enabled = false;
		m_dealerAI.GetComponent<NavMeshAgent>().baseOffset = 0f;
		m_dealerAI.GetComponent<NavMeshAgent>().enabled = false;
		m_bossAI.GetComponent<Controller>().Model.transform.localScale = Vector3.one;
		MatchTransform(m_player.transform, m_placements.lastFinisher.player);
		MatchTransform(m_bossAI.transform, m_placements.lastFinisher.kallas);
		MatchTransform(m_dealerAI.transform, m_placements.lastFinisher.dealer);
		for (int i = 0; i < m_spawnedCompanions.Count; i++)
		{
			AI companionAI = m_spawnedCompanions[i];
			companionAI.GetComponent<NavMeshAgent>().enabled = false;
			CompanionRef companionRef = companionAI.Ref.GetComponent<CompanionRef>();
			if (!(companionRef == null))
			{
				Transform target = companionAI.transform;
				switch (companionRef.CompanionType)
				{
				case CompanionType.Ariadne:
					target = m_placements.lastFinisher.ariadne;
					break;
				case CompanionType.Colbjorn:
					target = m_placements.lastFinisher.colbjorn;
					break;
				case CompanionType.Estrella:
					target = m_placements.lastFinisher.estrella;
					break;
				case CompanionType.Malaclypse:
					target = m_placements.lastFinisher.malaclypse;
					break;
				default:
					continue;
				}
				MatchTransform(companionAI.transform, target);
				if (m_goodEnding)
				{
					companionAI.GetComponent<Controller>().Animator.Trigger("CinematicGoodEnd");
				}
			}
		}
	}

	/// <summary>
	/// Copies world position and rotation only; scale is left unchanged.
	/// </summary>
	private void MatchTransform(Transform a_source, Transform a_target)
	{
		a_source.SetPositionAndRotation(a_target.position, a_target.rotation);
	}

	/// <summary>
	/// Plays a finisher camera under the camera parent. Game time runs at 0.4 for a_easeInDuration
	/// seconds of real time; with the 1 second ease of a wave finisher, about 0.4 seconds of game
	/// time pass in that window. With the last finisher's ease of 0, the slow-down ends at once.
	/// Afterwards the last finisher hands its camera to EndBossFight, while a wave finisher eases
	/// back out over 0.5 seconds and calls BossStageFinished.
	/// </summary>
	private IEnumerator PlayFinisherCamera(AnimatedCamera a_camerPrefab, float a_easeInDuration, bool a_lastFinisher)
	{
		BlockForfeit++;
		AnimatedCamera finisherCamInstance = UnityEngine.Object.Instantiate(a_camerPrefab);
		finisherCamInstance.transform.parent = m_placements.animatedCameraParent;
		finisherCamInstance.transform.localPosition = Vector3.zero;
		finisherCamInstance.transform.localRotation = Quaternion.identity;
		float easeDurationOut = 0.5f;
		PlayerCamera playerCamera = PlayerCamera.Instance;
		float oldEaseDuration = playerCamera.EaseDuration;
		Game.Instance.TimeScale = 0.4f;
		playerCamera.EaseDuration = a_easeInDuration;
		// The focal point stays overridden for the rest of the fight after a wave finisher; only
		// PlayEnding and PlayCathedralIntro clear it.
		playerCamera.FocalPointTransformOverride = playerCamera.FocalPointFarTransform;
		StartCoroutine(finisherCamInstance.Play(this));
		if (a_lastFinisher)
		{
			m_bossAI.GetComponentInChildren<CameraTarget>().IsPrimaryTarget = false;
			(Game.Instance.GetGameState<GameState_Level_Play>() as GameState_Level_Play).PlayMenu.gameObject.SetActive(false);
		}
		float finishTime = Game.RealTime + a_easeInDuration;
		while (Game.RealTime < finishTime)
		{
			yield return null;
		}
		Game.Instance.TimeScale = 1f;
		while (finisherCamInstance.IsAnimating)
		{
			yield return null;
		}
		if (a_lastFinisher)
		{
			m_state = State.None;
			playerCamera.EaseDuration = oldEaseDuration;
			EndBossFight(finisherCamInstance);
		}
		else
		{
			if ((bool)PlayerCamera.Instance && finisherCamInstance.DontRemove)
			{
				PlayerCamera.Instance.Remove(finisherCamInstance);
			}
			m_state = State.FightWave;
			playerCamera.EaseDuration = easeDurationOut;
			// The extra 0.1 seconds lets the 0.5 second ease-out finish before the old ease
			// duration is restored.
			finishTime = Game.RealTime + easeDurationOut + 0.1f;
			while (Game.RealTime < finishTime)
			{
				yield return null;
			}
			playerCamera.EaseDuration = oldEaseDuration;
			BossStageFinished();
		}
		BlockForfeit--;
	}

	/// <summary>
	/// Started by the "stairs" trigger. It blocks input, starts the intro voice, effect and music,
	/// and plays the cathedral camera focused on the boss. After cathedralCombatTime it spawns the
	/// first wave and moves the companions to their arena marks. It waits for the camera to finish,
	/// then hands control back and shows the combat HUD with the wave-mode health bars.
	/// </summary>
	private IEnumerator PlayCathedralIntro()
	{
		BlockForfeit++;
		Game.Instance.ActiveGameState.BlockInput = true;
		PlayerCamera.Instance.EaseDuration = OldCameraEaseDuration;
		TriggerVoice(Voice.Trigger.KallasIntro);
		TriggerEffect("cathedral_intro_start");
		EncounterMusicManager.Instance.StartCombatMusic();
		CombatEncounterDescriptor.Instance.CombatEncounterData.SuppressCompanionVoice = true;
		AnimatedCamera camInstance = UnityEngine.Object.Instantiate(m_introData.cathedralIntroCamera);
		camInstance.transform.parent = m_placements.animatedCameraParent;
		camInstance.transform.localPosition = Vector3.zero;
		camInstance.transform.localRotation = Quaternion.identity;
		PlayerCamera playerCamera = PlayerCamera.Instance;
		playerCamera.FocalPointTransformOverride = m_bossAI.transform;
		m_cameraCoroutine = StartCoroutine(camInstance.Play(this));
		// Measured from when the intro camera starts, so the first wave can spawn while the camera
		// is still animating.
		yield return new WaitForSeconds(m_introData.cathedralCombatTime);
		Trigger();
		for (int i = 0; i < m_spawnedCompanions.Count; i++)
		{
			AI companionAI = m_spawnedCompanions[i];
			companionAI.GetComponent<Actor>().PostStimulus(new StimulusBossArena());
			CompanionRef companionRef = companionAI.Ref.GetComponent<CompanionRef>();
			if (!(companionRef == null))
			{
				Transform target = companionAI.transform;
				Model model = companionAI.GetComponent<Controller>().Model;
				switch (companionRef.CompanionType)
				{
				case CompanionType.Ariadne:
					target = m_placements.arena.ariadne;
					break;
				case CompanionType.Colbjorn:
					target = m_placements.arena.colbjorn;
					ToggleModelAttach(model, "sword", true);
					ToggleModelAttach(model, "sword2", true);
					break;
				case CompanionType.Estrella:
					target = m_placements.arena.estrella;
					ToggleModelAttach(model, "sword", true);
					break;
				case CompanionType.Malaclypse:
					target = m_placements.arena.malaclypse;
					break;
				default:
					// Companions of an unlisted type are skipped, and their agents stay disabled.
					continue;
				}
				MatchTransform(companionAI.transform, target);
				companionAI.GetComponent<NavMeshAgent>().enabled = true;
			}
		}
		NavMeshAgent playerNavMesh = m_player.GetComponent<NavMeshAgent>();
		// The agent is disabled around the teleport so that it does not hold the player at the old
		// spot, then enabled at the new position.
		playerNavMesh.enabled = false;
		m_player.transform.position = m_placements.player.position;
		playerNavMesh.enabled = true;
		float easeDuration = 0.5f;
		float oldEaseDuration = playerCamera.EaseDuration;
		playerCamera.EaseDuration = easeDuration;
		// Yielding on the stored coroutine waits for the intro camera's Play to finish.
		yield return m_cameraCoroutine;
		yield return new WaitForSeconds(0.25f);
		playerCamera.FocalPointTransformOverride = null;
		Game.Instance.ActiveGameState.BlockInput = false;
		UI2D.Instance.CombatHUD.ManualTransitionIn(CombatEncounter.Instance);
		UpdateHealthBars(false);
		// The extra 0.1 seconds lets the 0.5 second ease finish before the previous ease duration
		// is restored.
		yield return new WaitForSeconds(easeDuration + 0.1f);
		playerCamera.EaseDuration = oldEaseDuration;
		BlockForfeit--;
	}

	/// <summary>
	/// Invoked 1 second after a boss stage ends. It stops any running phase transition, switches
	/// off the boss and dealer lights and starts the return to day.
	/// </summary>
	private void EnterInvinciblePhase()
	{
		m_kallasLeaptDown = false;
		StopPhaseTransition();
		SetDealerKallasLightsActive(false);
		m_phaseCoroutine = StartCoroutine(LeaveNightPhase());
	}

	/// <summary>
	/// Begins the boss phase; m_kallasLeaptDown stays true until the next EnterInvinciblePhase.
	/// </summary>
	public void OnKallasLeapDown()
	{
		m_kallasLeaptDown = true;
		LeaveInvinciblePhase();
	}

	/// <summary>
	/// m_waveIndex equals the number of waves spawned, so 1 means the first wave's boss stage. Any
	/// other value plays nothing.
	/// </summary>
	public void OnKallasLeapDownVO()
	{
		switch (m_waveIndex)
		{
		case 1:
			TriggerVoice(Voice.Trigger.KallasArenaWave1);
			break;
		case 2:
			TriggerVoice(Voice.Trigger.KallasArenaWave2);
			break;
		case 3:
			TriggerVoice(Voice.Trigger.KallasArenaWave3);
			break;
		}
	}

	public void OnKallasLeapUpVO()
	{
		switch (m_waveIndex)
		{
		case 1:
			TriggerVoice(Voice.Trigger.KallasThroneWave1);
			break;
		case 2:
			TriggerVoice(Voice.Trigger.KallasThroneWave2);
			break;
		case 3:
			TriggerVoice(Voice.Trigger.KallasThroneWave3);
			break;
		}
	}

	/// <summary>
	/// Enters the boss phase: it restarts the flavour-voice loop, makes the boss the primary camera
	/// target, shows the boss health bars and starts the night transition.
	/// </summary>
	private void LeaveInvinciblePhase()
	{
		if (m_voiceCoroutine != null)
		{
			StopCoroutine(m_voiceCoroutine);
		}
		m_voiceCoroutine = StartCoroutine(BossPhaseVoice());
		m_bossAI.GetComponentInChildren<CameraTarget>().IsPrimaryTarget = true;
		UpdateHealthBars(true);
		StopPhaseTransition();
		SetDealerKallasLightsActive(true);
		m_phaseCoroutine = StartCoroutine(EnterNightPhase());
	}

	/// <summary>
	/// In the boss phase the boss bar and slot 0 are shown. In the wave phase, slots 1 to 4 are
	/// shown up to the number of spawned companions; with two companions, slots 1 and 2 are visible
	/// and 0, 3 and 4 are hidden.
	/// </summary>
	private void UpdateHealthBars(bool a_bossPhase)
	{
		CombatHUD combatHUD = UI2D.Instance.CombatHUD;
		combatHUD.SetBossHealthBarVisible(a_bossPhase);
		combatHUD.SetHealthBarVisible(0, a_bossPhase);
		combatHUD.SetHealthBarVisible(1, !a_bossPhase && m_spawnedCompanions.Count >= 1);
		combatHUD.SetHealthBarVisible(2, !a_bossPhase && m_spawnedCompanions.Count >= 2);
		combatHUD.SetHealthBarVisible(3, !a_bossPhase && m_spawnedCompanions.Count >= 3);
		combatHUD.SetHealthBarVisible(4, !a_bossPhase && m_spawnedCompanions.Count >= 4);
	}

	/// <summary>
	/// Waits 6 to 12 seconds, then loops forever: it waits for any playing clip to end, posts a
	/// flavour line and waits another 30 to 40 seconds. Only StopCoroutine, in LeaveInvinciblePhase
	/// or BossStageFightWon, ends it.
	/// </summary>
	private IEnumerator BossPhaseVoice()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 12f));
		Voice voice = Voice.Instance;
		while (true)
		{
			while (voice.CurrentClip != null)
			{
				yield return null;
			}
			voice.PostTrigger(Voice.Trigger.DealerCompanionFlavor);
			yield return new WaitForSeconds(UnityEngine.Random.Range(30f, 40f));
		}
	}

	/// <summary>
	/// Uses ToggleModelAttach, so a model without the named light is left unchanged.
	/// </summary>
	private void SetDealerKallasLightsActive(bool a_active)
	{
		ToggleModelAttach(m_bossAI.GetComponent<Controller>().Model, "boss_light", a_active);
		ToggleModelAttach(m_dealerAI.GetComponent<Controller>().Model, "dealer_light", a_active);
	}

	/// <summary>
	/// Stops the current day or night transition so that a new one does not run alongside it.
	/// </summary>
	private void StopPhaseTransition()
	{
		if (m_phaseCoroutine != null)
		{
			StopCoroutine(m_phaseCoroutine);
			m_phaseCoroutine = null;
		}
	}

	/// <summary>
	/// Does nothing at all, including the darkening, when the camera has no post effect. It turns
	/// on the darken lights, fades the world darken in over 1.5 seconds and ramps the tint up over
	/// inDuration. With inDuration 0.5 and tintContribution 0.6, the contribution is 0.3 after 0.25
	/// seconds. The environment switches to Night at full tint, the tint falls back over 0.2
	/// seconds, and the camera eases into the boss configuration.
	/// </summary>
	private IEnumerator EnterNightPhase()
	{
		if (m_phasePostEffect == null)
		{
			yield break;
		}
		if ((bool)WorldDarken.Instance)
		{
			for (int i = 0; i < m_darkenLights.Count; i++)
			{
				m_darkenLights[i].enabled = true;
			}
			WorldDarken.Instance.enabled = true;
			WorldDarken.Instance.StartCoroutine(WorldDarken.Instance.FadeIn(1.5f, m_worldDarkenData.fadeIntensity));
		}
		m_phasePostEffect.OverlayColorContribution = 0f;
		m_phasePostEffect.OverlayColor = m_phaseTransitionData.tintColor;
		m_phasePostEffect.EnableOverlayColor = true;
		float startTime = Time.time;
		float percent = 0f;
		while (percent < 1f)
		{
			percent = Mathf.Clamp01((Time.time - startTime) / m_phaseTransitionData.inDuration);
			m_phasePostEffect.OverlayColorContribution = percent * m_phaseTransitionData.tintContribution;
			yield return null;
		}
		EnvironmentStateManager.Instance.ChangeState(EnvironmentStateType.Night);
		startTime = Time.time;
		percent = 0f;
		while (percent < 1f)
		{
			percent = Mathf.Clamp01((Time.time - startTime) / 0.2f);
			m_phasePostEffect.OverlayColorContribution = (1f - percent) * m_phaseTransitionData.tintContribution;
			yield return null;
		}
		m_phasePostEffect.EnableOverlayColor = false;
		yield return StartCoroutine(ChangeCameraPhase(true));
		m_phaseCoroutine = null;
	}

	/// <summary>
	/// The reverse of EnterNightPhase. The tint rises over 0.2 seconds, the environment switches to
	/// Day at full tint, and the tint falls over outDuration. The darken lights are turned off only
	/// afterwards, while the world darken fade-out runs separately over 1.5 seconds, and then the
	/// camera eases back to the wave configuration.
	/// </summary>
	private IEnumerator LeaveNightPhase()
	{
		if (m_phasePostEffect == null)
		{
			yield break;
		}
		if ((bool)WorldDarken.Instance)
		{
			WorldDarken.Instance.StartCoroutine(WorldDarken.Instance.FadeOut(1.5f));
		}
		m_phasePostEffect.OverlayColor = m_phaseTransitionData.tintColor;
		m_phasePostEffect.EnableOverlayColor = true;
		float startTime = Time.time;
		float percent = 0f;
		while (percent < 1f)
		{
			percent = Mathf.Clamp01((Time.time - startTime) / 0.2f);
			m_phasePostEffect.OverlayColorContribution = percent * m_phaseTransitionData.tintContribution;
			yield return null;
		}
		m_phasePostEffect.OverlayColorContribution = m_phaseTransitionData.tintContribution;
		EnvironmentStateManager.Instance.ChangeState(EnvironmentStateType.Day);
		startTime = Time.time;
		percent = 0f;
		while (percent < 1f)
		{
			percent = Mathf.Clamp01((Time.time - startTime) / m_phaseTransitionData.outDuration);
			m_phasePostEffect.OverlayColorContribution = (1f - percent) * m_phaseTransitionData.tintContribution;
			yield return null;
		}
		m_phasePostEffect.EnableOverlayColor = false;
		for (int i = 0; i < m_darkenLights.Count; i++)
		{
			m_darkenLights[i].enabled = false;
		}
		yield return StartCoroutine(ChangeCameraPhase(false));
		m_phaseCoroutine = null;
	}

	/// <summary>
	/// Lerps the boss and player camera radii and every pivot between their wave and boss values
	/// over cameraLerpDuration. When leaving the boss phase the percent is reversed, so it runs
	/// from the boss values back to the wave values. Each run starts from its direction's endpoint,
	/// not from the current values.
	/// </summary>
	private IEnumerator ChangeCameraPhase(bool a_beginBossPhase)
	{
		float startTime = Time.time;
		float percent = 0f;
		float adjustedPercent = 0f;
		CameraTarget bossTarget = m_bossAI.GetComponentInChildren<CameraTarget>();
		CameraTarget playerTarget = m_player.GetComponentInChildren<CameraTarget>();
		while (percent < 1f)
		{
			yield return null;
			percent = Mathf.Clamp01((Time.time - startTime) / m_phaseTransitionData.cameraLerpDuration);
			adjustedPercent = ((!a_beginBossPhase) ? (1f - percent) : percent);
			bossTarget.Radius = Mathf.Lerp(m_phaseTransitionData.wave.kallasCamRadius, m_phaseTransitionData.boss.kallasCamRadius, adjustedPercent);
			playerTarget.Radius = Mathf.Lerp(m_phaseTransitionData.wave.playerCamRadius, m_phaseTransitionData.boss.playerCamRadius, adjustedPercent);
			for (int i = 0; i < m_phaseTransitionData.pivots.Length; i++)
			{
				CameraPivotPhaseData data = m_phaseTransitionData.pivots[i];
				data.pivot.Lerp(data.waveConfig, data.bossConfig, adjustedPercent);
			}
		}
	}

	/// <summary>
	/// CancelInvoke with no arguments also cancels every other pending Invoke on this component,
	/// including a scheduled Trigger, WaveDefeated or card swarm send.
	/// </summary>
	public void StartCaravanSwitch()
	{
		CancelInvoke();
		Invoke("DoCaravanSwitch", m_introData.caravanSwitchTime);
	}

	private void DoCaravanSwitch()
	{
		m_introData.caravanInterior.gameObject.SetActive(false);
		m_introData.caravanExterior.gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays the effect on this object's own Model, fetched in Init.
	/// </summary>
	public void TriggerEffect(string a_effect)
	{
		m_effectSet.Trigger(a_effect, m_model);
	}

	/// <summary>
	/// Silently does nothing when no Voice instance exists.
	/// </summary>
	private void TriggerVoice(Voice.Trigger a_trigger)
	{
		Voice voice = Voice.Instance;
		if (voice != null)
		{
			voice.PostTrigger(a_trigger);
		}
	}

	/// <summary>
	/// Posts the line for the first spawned companion of the given type; if none spawned, nothing
	/// plays.
	/// </summary>
	private void TriggerCompanionVoice(CompanionType a_companionType, Voice.Trigger a_trigger)
	{
		Voice voice = Voice.Instance;
		if (!(voice == null))
		{
			for (int i = 0; i < m_spawnedCompanions.Count; i++)
			{
				Companion companionAI = m_spawnedCompanions[i].GetComponent<Companion>();
				if (companionAI != null && companionAI.CompanionType == a_companionType)
				{
					voice.PostTrigger(a_trigger, companionAI);
					break;
				}
			}
		}
	}

	/// <summary>
	/// This manager is passed to AnimatedCamera.Play, which gets these three members from it: no
	/// skipping, a scaled-time wait and permission to proceed.
	/// </summary>
	public bool Skip
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Uses scaled Time.time, so the wait stretches while Game.Instance.TimeScale is below 1 during
	/// a finisher.
	/// </summary>
	public IEnumerator WaitForSeconds(float a_time)
	{
		float time = Time.time;
		while (Time.time - time < a_time)
		{
			yield return null;
		}
	}

	public bool CanProceed
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Ids not listed are ignored. The vo_ ids play a companion's stairs line, and "stairs" starts
	/// the cathedral intro.
	/// </summary>
	public override void OnTrigger(string a_id)
	{
		switch (a_id)
		{
		case "vo_ari":
			TriggerCompanionVoice(CompanionType.Ariadne, Voice.Trigger.BossStairsAriadne);
			break;
		case "vo_col":
			TriggerCompanionVoice(CompanionType.Colbjorn, Voice.Trigger.BossStairsColbjorn);
			break;
		case "vo_est":
			TriggerCompanionVoice(CompanionType.Estrella, Voice.Trigger.BossStairsEstrella);
			break;
		case "vo_mal":
			TriggerCompanionVoice(CompanionType.Malaclypse, Voice.Trigger.BossStairsMalaclypse);
			break;
		case "stairs":
			StartCoroutine(PlayCathedralIntro());
			break;
		}
	}

	/// <summary>
	/// Editor menu command that forces the bad ending; it acts only during level play.
	/// </summary>
	[ContextMenu("Play Bad End")]
	public void PlayBadEnd()
	{
		if (Game.Instance.ActiveGameState is GameState_Level_Play)
		{
			m_goodEnding = false;
			StartCoroutine(CheatEndFight());
		}
	}

	/// <summary>
	/// Editor menu command that forces the good ending; it acts only during level play.
	/// </summary>
	[ContextMenu("Play Good End")]
	public void PlayGoodEnd()
	{
		if (Game.Instance.ActiveGameState is GameState_Level_Play)
		{
			m_goodEnding = true;
			StartCoroutine(CheatEndFight());
		}
	}

	/// <summary>
	/// Shortcut to the end of the fight. It hides the play menu, saves the chosen ending, completes
	/// the challenge, fades to black over 1 second and completes the encounter. Unlike PlayEnding,
	/// it plays no camera or music, does not block input and does not raise BlockForfeit.
	/// </summary>
	private IEnumerator CheatEndFight()
	{
		(Game.Instance.GetGameState<GameState_Level_Play>() as GameState_Level_Play).PlayMenu.gameObject.SetActive(false);
		BossBattleHelper.Instance.SaveEnding(m_goodEnding);
		CompleteChallenge(Challenge.StatusType.SuccessToken);
		float fadeTime = 1f;
		float fadeEndTime = Time.time + fadeTime;
		PlayerCamera.Instance.CameraFadeComponent.FadeToColor(Color.black, fadeTime);
		while (Time.time < fadeEndTime)
		{
			yield return null;
		}
		if (ChallengeManager.OnChallengeCompleted != null)
		{
			ChallengeManager.OnChallengeCompleted(Challenge.Instance);
		}
		ProfileManager.Instance.SetCurrentGamePresence();
		CombatEncounter.Instance.Complete(new CombatEncounter.CompleteContext
		{
			Success = true
		});
	}
}
