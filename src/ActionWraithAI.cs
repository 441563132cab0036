/*
 * Drives a staged wraith fight from the actor's health, splitting the health range evenly by the
 * number of configured stages. Each time health falls below the next threshold, the wraith is
 * marked as vanished, life-drain minions spawn in a ring around the mean nav point near the
 * player, and ghost minions spawn on a second ring. While marked, Process holds the stage until a
 * timer expires or the last life-drain minion is destroyed, and Check exposes that flag as a
 * condition. Ghosts can keep respawning on a per-stage interval up to a cap, and Complete kills
 * the tracked minions.
 */
using UnityEngine;
using Fentera;
using Fentera.Cameras;
using System.Collections.Generic;
using System.Linq;

public class ActionWraithAI : Action, IActionCondition, ICombatEffectContainer
{
	/// <summary>
	/// Per-stage tuning; entry i is used when health first drops below the threshold
	/// SetNextStagePercent computes for stage i.
	/// </summary>
	[System.Serializable]
	private class StageData
	{
		public int ghosts;
		public float ghostSpawnFrequency;
		[Tooltip("If 'Reappear Time' is greater than '0' it is used as a timer for the Wraith to return, otherwise it returns after the summoned ghosts are defeated.")]
		public float reappearTime;
		public int lifeDrainGhosts = 2;
		public float lifeDrainRadius = 9.0f;
		public float ghostsRadius = 6.0f;
	}

	[SerializeField] private StageData[] m_stages;
	[SerializeField] private int m_maxGhostMinions = 8;

	private Controller m_controller;
	private Targetable m_targetable;
	private Destroyable m_destroyable;
	private Targetable m_playerTarget;
	private AISpawnerWraith m_spawner;

	private int m_aiStage;
	private bool m_wraithDisappear;
	private float m_nextStagePercent;

	/// <summary>
	/// Infinity means no reappearance is pending; it is set by the stage timer or by the death of
	/// the last life-drain minion.
	/// </summary>
	private float m_reappearTime = float.PositiveInfinity;

	private List<Destroyable> m_spawnedLifeDrainMinions = new List<Destroyable>();
	private List<Destroyable> m_spawnedMinions = new List<Destroyable>();
	/// <summary>
	/// float.MaxValue parks the periodic ghost spawner until a stage with a positive
	/// ghostSpawnFrequency arms it.
	/// </summary>
	private float m_nextGhostSpawnTime = float.MaxValue;

	protected override void Start()
	{
		base.Start();

		m_controller = Actor.GetComponent<Controller>();
		m_targetable = Actor.GetComponent<Targetable>();
		m_destroyable = Actor.GetComponent<Destroyable>();
		m_spawner = Actor.GetComponent<AI>().Spawner as AISpawnerWraith;
	}

	public override bool Begin()
	{
		if ( !base.Begin() )
		{
			return false;
		}

		m_aiStage = 0;
		m_nextGhostSpawnTime = float.MaxValue;
		SetNextStagePercent();

		if ( m_playerTarget == null )
		{
			m_playerTarget = Player.Instance.PlayerController.Targetable;
		}

		return true;
	}

	public override bool Process()
	{
		if ( !base.Process() )
		{
			return false;
		}

		ProcessStage();

		return true;
	}

	private void ProcessStage()
	{
		// This runs before the vanish check, so periodic ghosts keep spawning while the wraith is
		// away; it reads the stage most recently entered, m_aiStage - 1.
		if ( m_aiStage > 0 && Time.time > m_nextGhostSpawnTime )
		{
			StageData stageData = m_stages[m_aiStage - 1];
			if ( m_spawnedMinions.Count < m_maxGhostMinions )
			{
				SpawnSingleGhostMinion( stageData.ghostsRadius );
			}
			if ( stageData.ghostSpawnFrequency > 0.0f )
			{
				m_nextGhostSpawnTime = Time.time + stageData.ghostSpawnFrequency;
			}
			else
			{
				m_nextGhostSpawnTime = float.MaxValue;
			}
		}

		if ( m_wraithDisappear )
		{
			// Once the reappear time passes the flag clears, and the health thresholds are checked
			// again on the next Process.
			if ( Time.time > m_reappearTime )
			{
				m_wraithDisappear = false;
				m_reappearTime = float.PositiveInfinity;
			}
			return;
		}

		// The cast keeps the division in floating point: 30 of 100 health gives 0.3, which is
		// below a 0.5 threshold.
		float health = (float)m_destroyable.CurrentHealth / m_destroyable.MaxHealth;
		if ( health < m_nextStagePercent )
		{
			// After the last stage the threshold becomes negative infinity, so no later health
			// value can start another stage.
			if ( m_aiStage >= m_stages.Length )
			{
				m_nextStagePercent = float.NegativeInfinity;
				return;
			}

			m_wraithDisappear = true;
			StageData stageData = m_stages[m_aiStage];
			if ( stageData.reappearTime > 0.0f )
			{
				m_reappearTime = Time.time + stageData.reappearTime;
			}

			Vector3 lifeDrainCenterPos = Vector3.zero;
			// The ring centre is the mean of nav points within 12 units of the player; if there
			// are none, it stays at the world origin.
			List<Vector3> navPoints = LevelManager.Instance.CurrentLevel.GetNavPointsInRange( m_playerTarget.transform.position, new Vector2( 0.0f, 12.0f ) );
			int i;
			if ( navPoints.Count > 0 )
			{
				for ( i = 0; i < navPoints.Count; ++i )
				{
					lifeDrainCenterPos += navPoints[i];
				}
				lifeDrainCenterPos /= (float)navPoints.Count;
			}
			// This offset vector has length about 1.41, so spawn points sit about 1.41 times the
			// radius from the centre, roughly 12.7 units for the default 9.
			Vector3 right = new Vector3( 1.0f, 0.0f, 1.0f );

			// Minions are spaced evenly, so the default two sit 180 degrees apart; each point is
			// snapped to the closest nav point and turned to face the player.
			float lifeDrainStartAngle = 360.0f / stageData.lifeDrainGhosts;
			for ( i = 0; i < stageData.lifeDrainGhosts && m_spawner != null; ++i )
			{
				Vector3 startPos = LevelManager.Instance.CurrentLevel.GetClosestNavPoint( lifeDrainCenterPos + Quaternion.AngleAxis( lifeDrainStartAngle * i, Vector3.up ) * right * stageData.lifeDrainRadius );
				Quaternion rotation = Quaternion.identity;
				Vector3 toPlayer = m_playerTarget.transform.position - startPos;
				if ( toPlayer.sqrMagnitude > 0.0f )
				{
					toPlayer.Normalize();
					rotation = Quaternion.LookRotation( toPlayer );
				}
				AI minion = m_spawner.SpawnLifeDrainMinion( startPos, rotation );
				Destroyable destroyable = minion.GetComponent<Destroyable>();
				destroyable.OnDestroyed += OnLifeDrainMinionAIDestroyed;
				m_spawnedLifeDrainMinions.Add( destroyable );
			}

			// With zero ghosts the angle is infinite, but the loop body never runs.
			float startAngle = 360.0f / stageData.ghosts;
			for ( i = 0; i < stageData.ghosts; ++i )
			{
				SpawnGhostMinion( stageData.ghostsRadius, lifeDrainCenterPos, right, startAngle * i );
			}

			if ( stageData.ghostSpawnFrequency > 0.0f )
			{
				// Setting the timer to now makes the next Process spawn an extra ghost, and more
				// follow every ghostSpawnFrequency seconds.
				m_nextGhostSpawnTime = Time.time;
			}

			m_aiStage++;
			SetNextStagePercent();
		}
	}

	/// <summary>
	/// Spawns one ghost at a random angle on the ring, recomputing the centre from the player's
	/// current position.
	/// </summary>
	private void SpawnSingleGhostMinion( float a_ghostRadius )
	{
		Vector3 lifeDrainCenterPos = Vector3.zero;
		List<Vector3> navPoints = LevelManager.Instance.CurrentLevel.GetNavPointsInRange( m_playerTarget.transform.position, new Vector2( 0.0f, 12.0f ) );
		int i;
		if ( navPoints.Count > 0 )
		{
			for ( i = 0; i < navPoints.Count; ++i )
			{
				lifeDrainCenterPos += navPoints[i];
			}
			lifeDrainCenterPos /= (float)navPoints.Count;
		}
		Vector3 right = new Vector3( 1.0f, 0.0f, 1.0f );

		SpawnGhostMinion( a_ghostRadius, lifeDrainCenterPos, right, Random.Range( 0f, 360f ) );
	}

	private void SpawnGhostMinion( float a_ghostRadius, Vector3 a_centrePos, Vector3 a_forward, float a_angle )
	{
		if ( m_spawner == null )
		{
			return;
		}

		Vector3 position = LevelManager.Instance.CurrentLevel.GetClosestNavPoint( a_centrePos + Quaternion.AngleAxis( a_angle, Vector3.up ) * a_forward * a_ghostRadius );
		Quaternion rotation = Quaternion.identity;
		Vector3 toPlayer = m_playerTarget.transform.position - position;
		if ( toPlayer.sqrMagnitude > 0.0f )
		{
			toPlayer.Normalize();
			rotation = Quaternion.LookRotation( toPlayer );
		}
		AI minion = m_spawner.SpawnGhostMinion( position, rotation );
		Destroyable destroyable = minion.GetComponent<Destroyable>();
		destroyable.OnDestroyed += OnMinionAIDestroyed;
		m_spawnedMinions.Add( destroyable );
	}

	private void OnLifeDrainMinionAIDestroyed( Destroyable a_destroyable, ICombatEffectContainer a_container )
	{
		a_destroyable.OnDestroyed -= OnLifeDrainMinionAIDestroyed;
		m_spawnedLifeDrainMinions.Remove( a_destroyable );
		// When the last life-drain minion dies, the reappear time is set to now, so the wraith
		// returns at the next check even if the stage timer was longer.
		if ( m_spawnedLifeDrainMinions.Count == 0 )
		{
			m_reappearTime = Time.time;
		}
	}

	private void OnMinionAIDestroyed( Destroyable a_destroyable, ICombatEffectContainer a_container )
	{
		a_destroyable.OnDestroyed -= OnMinionAIDestroyed;
		m_spawnedMinions.Remove( a_destroyable );
	}

	private void SetNextStagePercent()
	{
		// With three stages the thresholds for stages 0 to 3 are 0.75, 0.5, 0.25 and finally 0.
		m_nextStagePercent = 1.0f - ( ( ( (float)m_aiStage ) + 1.0f ) / ( m_stages.Length + 1.0f ) );
	}

	public override void Complete()
	{
		for ( int i = 0; i < m_spawnedMinions.Count; ++i )
		{
			Destroyable destroyable = m_spawnedMinions[i];
			// Handlers are removed before ForceKill so that, if the kill raises OnDestroyed, they
			// cannot remove entries from the list being iterated or move the reappear time.
			destroyable.OnDestroyed -= OnMinionAIDestroyed;

			m_spawnedMinions[i].ForceKill( this );
		}
		m_spawnedMinions.Clear();

		for ( int i = 0; i < m_spawnedLifeDrainMinions.Count; ++i )
		{
			Destroyable destroyable = m_spawnedLifeDrainMinions[i];
			destroyable.OnDestroyed -= OnLifeDrainMinionAIDestroyed;

			m_spawnedLifeDrainMinions[i].ForceKill( this );
		}
		m_spawnedLifeDrainMinions.Clear();

		m_wraithDisappear = false;

		base.Complete();
	}

	#region ICombatEffectContainer

	public int CheckCost
	{
		get { return 1; }
	}

	// Return true if the wraith has disappeared.
	public bool Check()
	{
		return m_wraithDisappear;
	}

	public Targetable Source
	{
		get { return m_targetable; }
	}

	public Model Model
	{
		get { return m_controller.Model; }
	}

	public EffectSet EffectSet
	{
		get { return m_controller.EffectSet; }
	}

	public CombatSourceInfo CombatSourceInfo
	{
		get { return CombatUtils.GetCombatSourceInfo( Source, CombatSource.Primary ); }
	}

	CombatCategory ICombatEffectContainer.Category
	{
		get { return CombatCategory.LightMelee; }
	}

	public CombatStage Stage
	{
		get { return CombatStage.Start; }
	}

	public bool IsBlockable
	{
		get { return false; }
	}

	public bool IsInterceptable
	{
		get { return false; }
	}

	public bool IgnoreBlock
	{
		get { return true; }
	}

	private CombatEffect[] m_cachedCombatEffects;
	public CombatEffect[] CombatEffects
	{
		get
		{
			if ( m_cachedCombatEffects == null )
			{
				// Combat effects are gathered from this object's children once, on first access,
				// and reused afterwards.
				m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>( transform ).ToArray();
			}
			return m_cachedCombatEffects;
		}
	}

	#endregion // ICombatEffectContainer
}
