using Fentera;
using Fentera.BugReporter;
using Fentera.Data;
using Fentera.Platform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;

/// <summary>
/// A container for the state of the game.
/// </summary>
public class Game : MonoBehaviour
{
	#region Static

	// Singleton Instance
	private static Game m_instance = null;

	// A debug flag to determine if this is a development run
	public static bool IsDevRun = false;

	#endregion

	#region Delegates

	public delegate void GameStateDelegate(GameState a_state);

	#endregion

	#region Enums

	// The platforms the game can be built for
	public enum Platform
	{
		/// <summary>
		/// These values are stored as integers in serialized PlatformDescriptor data, so existing
		/// numbers must not change.
		/// </summary>
		None = 0,
		Editor = 1,
		Steam = 2,
		iOS = 3,
		GooglePlay = 4,
		Amazon = 5,
		XBoxOne = 6,
		PS4 = 7,
		Standalone = 8,
		UWP = 9,
		Switch = 10,
		GOG = 11,
		WeGame = 12,
		Origin = 13,
	}

	#endregion

	#region Serialized Members

	[Serializable]
	public class PlatformDescriptor
	{
		public Platform platform;
		public GameObject[] singletons;
	}

	[SerializeField]
	private Player m_playerPrefab = null;

	// The array of levels to load in addition to the main level
	[SerializeField]
	private string[] m_additiveLevels = null;

	// The array of singletons to instantiate when the level loads
	[SerializeField]
	private GameObject[] m_singletonPrefabs = null;

	// The array of singletons to instantiate when the level loads. These persist across scene changes 
	// and unlike the local singletons don't have a resource manager responsible for unloading things
	[SerializeField]
	private GameObject[] m_globalSingletonPrefabs = null;

	// The array of platform singletons to instantiate when the level loads. These persist across scene changes 
	// and unlike the local singletons don't have a resource manager responsible for unloading things
	[SerializeField]
	public PlatformDescriptor[] m_globalPlatformSingletonPrefabs = null;

	// The array of game states on the object (injected by Editor script)
	[SerializeField]
	private GameState[] m_gameStates = null;

	// The initial game state
	[SerializeField]
	private GameState m_initialGameState = null;

	#endregion

	#region Members

	// Event trigger when a game state is entered
	private GameStateDelegate m_onGameStateEntered = null;

	// Event triggered when a game state is exited
	private GameStateDelegate m_onGameStateExited = null;

	// The currently active game state
	private GameState m_activeGameState = null;

	private float m_timeScale = 1.0f;
	private float m_realTime = 0.0f;
	private float m_lastRealtimeSinceStartup = 0.0f;

	private float? m_overrideTimeScale = null;

	#endregion

	#region Properties

	// The singleton instance of Game
	public static Game Instance { get { return m_instance; } }

	public Player PlayerPrefab { get { return m_playerPrefab; } }

	// The delegate to trigger when an game state is entered
	public GameStateDelegate OnGameStateEntered { get { return m_onGameStateEntered; } set { m_onGameStateEntered = value; } }

	// The delegate the trigger when a game state is exited
	public GameStateDelegate OnGameStateExited { get { return m_onGameStateExited; } set { m_onGameStateExited = value; } }

	// The array of game states on the object
	public GameState[] GameStates { get { return m_gameStates; } }

	// A shortcut for getting and setting the active game state
	public GameState ActiveGameState
	{
		get { return m_activeGameState; }
		set
		{
			// Setting the same state again is logged but not blocked, so that state is exited and
			// then entered again.
			if (m_activeGameState != null && m_activeGameState == value)
			{
				Debug.LogException(new Exception("Trying to set the same state twice: " + m_activeGameState.name));
			}

			// The exit callback runs before Exit while the old state is still active. It is
			// deactivated last.
			if (m_activeGameState != null)
			{
				if (OnGameStateExited != null)
				{
					OnGameStateExited(m_activeGameState);
				}
				m_activeGameState.Exit();
				m_activeGameState.gameObject.SetActive(false);
			}

			m_activeGameState = value;

			// The new state is activated before Enter so its components are live, and listeners
			// hear about it only after Enter. Assigning null leaves no active state.
			if (m_activeGameState != null)
			{
				m_activeGameState.gameObject.SetActive(true);
				m_activeGameState.Enter();
				if (OnGameStateEntered != null)
				{
					OnGameStateEntered(m_activeGameState);
				}
			}
		}
	}

	// Gets or sets the time scale for paused or unpaused
	public float TimeScale
	{
		get { return m_overrideTimeScale == null ? m_timeScale : m_overrideTimeScale.Value; }
		set
		{
			// Negative values are clamped to 0. While paused, only the stored value changes, and
			// an override still wins. For example, with an override of 0.5, setting 2 stores 2 but
			// Time.timeScale stays 0.5.
			float newTimeScale = Mathf.Max(0.0f, value);
			m_timeScale = newTimeScale;
			if( MenuManager.Instance == null || MenuManager.Instance.Paused == false )
			{
				Time.timeScale = m_overrideTimeScale == null ? newTimeScale : m_overrideTimeScale.Value;
			}
		}
	}

	public float OverrideTimeScale
	{
		// Override the timescale when multiple systems need access to the timescale
		set
		{
			float newTimeScale = Mathf.Max(0.0f, value);
			m_overrideTimeScale = newTimeScale;
			if( MenuManager.Instance == null || MenuManager.Instance.Paused == false )
			{
				Time.timeScale = newTimeScale;
			}
		}
	}

	/// <summary>
	/// The override is cleared first so the TimeScale setter applies the stored scale again.
	/// </summary>
	public void ClearOverrideTimeScale()
	{
		m_overrideTimeScale = null;
		TimeScale = m_timeScale;
	}

	public static float RealTime
	{
		get
		{
			if (m_instance)
				return m_instance.m_realTime;
			// With no Game instance, this falls back to raw time since startup, which includes
			// paused time.
			return Time.realtimeSinceStartup;
		}
	}

	#endregion

	#region Unity Callbacks

	private void Awake()
	{
		m_instance = this;

		BugReporterUtils.OnAdditionalDataCollectionEvent += OnBugReportDataCollectionEvent;

	}
	private void OnDestroy()
	{
		m_instance = null;
		// Resets the engine time scale so the next scene does not inherit a pause or an override.
		Time.timeScale = 1.0f;

		BugReporterUtils.OnAdditionalDataCollectionEvent -= OnBugReportDataCollectionEvent;
	}

	private void Start()
	{
		// All states are deactivated so that only the initial one, activated by the setter, is
		// left on.
		foreach (GameState state in m_gameStates)
		{
			state.gameObject.SetActive(false);
		}

		ActiveGameState = m_initialGameState;
	}

	private void Update()
	{
		Profiler.BeginSample("GameUpdateTime");
		
		// Only unpaused time accumulates. If paused from 10 s to 15 s, the frame at 15.02 s adds
		// 0.02 s. On the first frame, the delta is the whole time since startup.
		if( MenuManager.Instance == null || MenuManager.Instance.Paused == false )
		{
			// Update Realtime
			float realtime = Time.realtimeSinceStartup;
			float delta = realtime - m_lastRealtimeSinceStartup;
			m_lastRealtimeSinceStartup = realtime;

			m_realTime += delta;
		}
		else
		{
			// Ignore timescale changes as the game is paused
			m_lastRealtimeSinceStartup = Time.realtimeSinceStartup;
		}

		Profiler.EndSample();
	}

	#endregion

	#region Methods

	// Gets the platform for the current build
	public static Platform GetPlatform()
	{
		// Every platform lookup in this build resolves to Steam.
		return Platform.Steam;
	}

	// Set the active game state to the given type
	public void SetActiveGameState<T>() where T : GameState
	{
		// Search for the game state specified and set it as the active state
		foreach (GameState state in m_gameStates)
		{
			if (state is T)
			{
				ActiveGameState = state;
				break;
			}
		}
	}

	// Returns the game state instance associated with the type.
	public GameState GetGameState<T>() where T : GameState
	{
		// Search for the game state specified and return it
		foreach (GameState state in m_gameStates)
		{
			if (state is T)
			{
				return state;
			}
		}

		return null;
	}

	// Loads the list of additive scenes for this build
	public void LoadAdditiveLevels()
	{
		foreach (string level in m_additiveLevels)
		{
			SceneManager.LoadScene(level, LoadSceneMode.Additive);
		}
	}

	// Instantiates the object singletons local to the current scene only.
	public void InstantiateSingletons()
	{
		// Iterate through the local singleton list and instantiate the objects
		foreach (GameObject o in m_singletonPrefabs)
		{
			Instantiate(o);
		}
	}

	// Instantiates the object singletons that live through scene switches
	public static void InstantiateSingletons( GameObject[] a_singletons )
	{
		// Iterate through the global and platform singleton lists and instantiate the objects if they do not already exist
		foreach (GameObject o in a_singletons)
		{
			// Null entries are logged and skipped. An existing instance blocks a second copy.
			if (!o)
			{
				Debug.LogError("Null global singleton");
				continue;
			}

			IGlobalSingleton singleton = o.GetComponent(typeof(IGlobalSingleton)) as IGlobalSingleton;
			if (singleton == null)
			{
				Debug.LogError("Unable to instantiate " + o.name, o);
			}
			else if (singleton.HasInstance)
			{
				Debug.LogWarning("Not creating global singleton " + o.name + " twice", o);
			}
			else
			{
				GameObject instance = Instantiate(o);
				DontDestroyOnLoad(instance);
			}
		}
	}

	// Instantiates the global singletons which will persist across scenes
	public void InstantiateGlobalSingletons()
	{
		InstantiateSingletons(m_globalSingletonPrefabs);
	}

	// Instantiates the platform specific global singletons which will persist across scenes
	public void InstantiateGlobalPlatformSingletons()
	{
		InstantiateGlobalPlatformSingletons(m_globalPlatformSingletonPrefabs);
	}

	// Instantiates the platform specific global singletons which will persist across scenes
	public static void InstantiateGlobalPlatformSingletons(PlatformDescriptor[] a_platformSingletons)
	{
		Platform platform = GetPlatform();
		Debug.Log("Current platform " + platform.ToString());
		// Every descriptor for the current platform is used, not just the first.
		for (int platformIndex = 0; platformIndex < a_platformSingletons.Length; platformIndex++)
		{
			if (a_platformSingletons[platformIndex].platform == platform)
			{
				// Use the shared instantiation so we don't store state
				InstantiateSingletons( a_platformSingletons[platformIndex].singletons );
			}
		}
	}

	public void InstantiatePlayer()
	{
		GameObject.Instantiate(m_playerPrefab);
	}

	public void Forfeit()
	{
		// The death type is set first so that whatever Fail or TryEndRun triggers sees a forfeit.
		Player.Instance.SetPendingDeath(PlayerDeathType.Forfeit);

		GameState state = Instance.ActiveGameState;
		if( state is GameState_Level_In ||
			state is GameState_Level_Play ||
			state is GameState_Level_Pause ||
			state is GameState_Level_Out )
		{
			if (CombatEncounter.Instance != null)
			{
				CombatEncounter.Instance.Fail(null);
			}
		}
		else
		{
			Player.Instance.TryEndRun();
		}
	}

	public void Restart()
	{
		IPlatform platform = PlatformLocator.GetCurrentPlatform();

		// Declared before assignment so the handler can unsubscribe itself. The scene clears
		// whatever the delete result is.
		PlatformProfileDelegate onProfileDeleted = null;
		onProfileDeleted =
			( bool a_successful, string a_message, ProfileCollectionData a_data ) =>
		{
			ClearScene();
			platform.OnProfileDeleted -= onProfileDeleted;
		};

		platform.OnProfileDeleted += onProfileDeleted;
		platform.DeleteProfileAsync(false);
	}

	public void ClearScene()
	{
		UnityEngine.Object[] objects = FindObjectsOfType( typeof(GameObject) );
		// Destroy is deferred to the end of the frame, so objects remain readable during this
		// loop.
		for (int i=objects.Length-1; i>=0; i--)
		{
			Destroy(objects[i]);
		}

		SceneManager.LoadScene("empty");

		// Add back the reset game object and helper
		GameObject helperObj = new GameObject( "GameResetHelper" );
		GameResetHelper helper = helperObj.AddComponent<GameResetHelper>();

		DontDestroyOnLoad( helperObj );

		helper.Reset();
	}
	#endregion


	#region BugReporter

	private Dictionary<string, string> OnBugReportDataCollectionEvent()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		// Assumes a state is active. The first running node found is the one reported.
		dict.Add("Active Game State", ActiveGameState.name);

		if (Challenge.Instance != null)
        {
            dict.Add("Active Challenge", Challenge.Instance.name);
        }

		var encounter = Encounter.Instance;
		if (encounter != null)
		{
			dict.Add("Active Encounter", encounter.name);

			var graph = encounter.graph;
			var activeNode = graph.allNodes.FirstOrDefault(n => n.status == NodeCanvas.Framework.Status.Running);
			if (activeNode != null)
			{
				dict.Add("Active Node", activeNode.name + " (" + activeNode.ID + ")");
			}
		}

		return dict;
	}

	#endregion
}
