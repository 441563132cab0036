/*
 * Drives a stationary healer that turns through a fixed number of headings and heals the most
 * damaged targetable inside its current facing arc. A State field moves from Spawn to Idle, from
 * Idle to Rotate after m_idleTime, from Rotate to Wait once the yaw node reaches the next heading,
 * and from Wait to Heal or back to Idle depending on whether UpdateTarget found someone. Spawn,
 * Heal and Hit end only through the animator exit delegates registered in Start, and each of them
 * returns to Idle. The heal itself lands on the "heal" animation event, and a reset from the base
 * class forces Hit.
 */
using UnityEngine;

public class LizardmanQueenObjectController : ObjectController
{
	private enum State
	{
		Spawn,
		Idle,
		Rotate,
		Wait,
		Heal,
		Hit,
	}

    #region Fields

    /// <summary>
    /// Attach node names: the first is turned to aim the queen, the second supplies the position
    /// and forward direction used for target selection.
    /// </summary>
    [SerializeField] private string m_yawAttachNode;
    [SerializeField] private string m_healNode;
    
    /// <summary>
    /// Number of evenly spaced headings in a full turn; 6 gives 60 degree steps and a 30 degree
    /// half-arc for targeting.
    /// </summary>
    [SerializeField] private int m_rotateSegments = 6;
    [SerializeField] private float m_idleTime = 2.0f;
    [SerializeField] private float m_rotateTime = 1.0f;
    [SerializeField] private float m_waitTime = 2.0f;

    /// <summary>
    /// Chosen by UpdateTarget every frame outside Heal, so it stays fixed while a heal plays; null
    /// makes Wait return to Idle.
    /// </summary>
    private Targetable m_target=null;

    private State m_state = State.Spawn;
    private float m_stateTime = 0.0f;

    /// <summary>
    /// Base yaw read from the node in Start; segment offsets are added to it, so segment 0 is the
    /// model's starting heading.
    /// </summary>
    private float m_yaw = 0.0f;
    private float m_fromYaw = 0.0f;
    private float m_toYaw = 0.0f;

    private int m_segment = 0;

    #endregion
    #region Properties

    /// <summary>
    /// Looked up with GetComponent on every access.
    /// </summary>
    private Destroyable Destroyable
    {
        get { return GetComponent<Destroyable>(); }
    }

    #endregion
    #region Initialization

    protected override void Start()
    {
        base.Start();

        var animator = Animator;
        // Both spawn animations must report their exit, because SetSpawn picks either one and only
        // the exit delegate leaves the Spawn state.
        animator.SetStateExitedDelegate("Spawn", OnSpawnAnimationExit);
        animator.SetStateExitedDelegate("SpawnQueen", OnSpawnAnimationExit);
        animator.SetStateExitedDelegate("Heal", OnHealAnimationExit);
        animator.SetStateExitedDelegate("Hit", OnHitAnimationExit);

        var animatorEvents = AnimatorEvents.Get(animator);
        // Runs alongside the base class handler subscribed in Awake; this one handles only the
        // heal event.
        animatorEvents.OnAnimationEvent += OnAnimationEvent;

        var yawAttachNode = Model.FindAttachNode(m_yawAttachNode);
        m_yaw = yawAttachNode.eulerAngles.y;

        // Called after the delegates are registered so the spawn animation's exit reaches SetIdle;
        // since m_state starts as Spawn, this fires spawn_stop then spawn_start.
        SetSpawn();
    }

    #endregion
    #region Update

    protected override void Update()
    {
        base.Update();

        if(Destroyable.IsDead)
        {
            return;
        }

        var gameState = Game.Instance.ActiveGameState as GameState_Level_Play;
        if(gameState == null)
        {
            return;
        }

        // Skipped during Heal so the target chosen when Wait ended is the one the heal event
        // applies to.
        if (m_state != State.Heal)
        {
            UpdateTarget();
        }

        switch (m_state)
        {
            case State.Idle: ProcessIdle(); break;
            case State.Rotate: ProcessRotate(); break;
            case State.Wait: ProcessWait(); break;
            // Spawn, Heal and Hit have no timed logic; they leave only through the animator exit
            // delegates.
            case State.Spawn: break;
            case State.Heal: break;
            case State.Hit: break;
            default: throw new System.NotSupportedException();
        }
    }

    #endregion

    protected override void OnObjectReset()
    {
        // Reached from ObjectController.HitBy; interrupts any state, Heal included, and drops the
        // target so a new one is chosen afterwards.
        SetHit();

        m_target = null;
    }

    private void UpdateTarget()
    {
        Targetable newTarget = null;

        var healNode = Model.FindAttachNode(m_healNode);
        var healNodePosition = healNode.position;
        // Positions are flattened to y = 0 so height differences don't change the angle test.
        healNodePosition = new Vector3(healNodePosition.x, 0.0f, healNodePosition.z);

        float minDistance = float.MaxValue;

        var targetable = Targetable;
        var targetables = targetable.EnumerateAll(Targetable.Team);
        for(int i=0; i< targetables.size; ++i)
        {
            var enemyTargetable = targetables[i];
            
            var enemyPosition = enemyTargetable.transform.position;
            enemyPosition = new Vector3(enemyPosition.x, 0.0f, enemyPosition.z);
            
            // Only targetables within half a segment of the heal node's forward count, e.g. 6
            // segments accept up to 30 degrees either side.
            float minAngle = 360.0f / m_rotateSegments * 0.5f;
            float angle = MathUtils.QuickAngle(healNode.forward, (enemyPosition - healNodePosition).normalized);
            if (angle > minAngle)
            {
                continue;
            }
            
            var destroyable = enemyTargetable.GetComponent<Destroyable>();
            // Units at full health, or without a Destroyable, are never targets.
            if (destroyable == null || destroyable.HealthRatio == 1.0f)
            {
                continue;
            }
            
            // HealthRatio minus one is negative and smaller for more damage; 0.4 gives -0.6 and
            // beats 0.8 at -0.2, so the lowest ratio wins.
            float healthDiff = destroyable.HealthRatio - 1.0f;
            if (healthDiff < minDistance)
            {
                newTarget = enemyTargetable;
                minDistance = healthDiff;
            }
        }

        m_target = newTarget;
    }

    #region Set State

    private void SetState(State a_state)
    {
        // State names are lowercased into effect names, e.g. leaving Wait for Heal fires wait_stop
        // then heal_start before the started animation effects are cleared.
        TriggerStateStop(m_state.ToString().ToLower());
        TriggerStateStart(a_state.ToString().ToLower());
        m_state = a_state;
        m_stateTime = Time.time;
        OnObjectStateChange();
    }

    private void SetSpawn()
    {
        SetState(State.Spawn);

        var brain = GetComponent<AI>();
        // Uses the SpawnQueen animation when the spawner carries a SpecialRef, otherwise the plain
        // Spawn animation.
        string spawnState = (brain.Spawner != null) && (brain.Spawner.SpecialRef != null) ? "SpawnQueen" : "Spawn";
        
        var animator = Animator;
        animator.Trigger(spawnState);
    }
    private void SetIdle()
    {
        SetState(State.Idle);
    }
	private void SetRotate()
    {
        SetState(State.Rotate);
        
        // Advances one segment and wraps; with 6 segments, index 5 goes to 0, giving a step from
        // 300 to 0 degrees.
        int fromSegment = m_segment++;
        if (m_segment == m_rotateSegments)
        {
            m_segment = 0;
        }

        float degrees = 360.0f / m_rotateSegments;
        m_fromYaw = fromSegment * degrees;
        m_toYaw = m_segment * degrees;
    }
    private void SetWait()
    {
        SetState(State.Wait);
    }
    private void SetHeal()
    {
        SetState(State.Heal);
        
        var animator = Animator;
        animator.Trigger("Heal");
    }
    private void SetHit()
    {
        SetState(State.Hit);

        var animator = Animator;
        animator.Trigger("Hit");
    }

    #endregion

    #region Process State

    private void ProcessIdle()
    {
        float timePast = Time.time - m_stateTime;
        if (timePast >= m_idleTime)
        {
            SetRotate();
        }
    }
    private void ProcessRotate()
    {
        // Clamping makes t reach exactly 1.0 once m_rotateTime has elapsed, which the completion
        // check below depends on.
        float t = Mathf.Clamp01((Time.time - m_stateTime) / m_rotateTime);
        
        var yawAttachNode = Model.FindAttachNode(m_yawAttachNode);
        var eulerAngles = yawAttachNode.eulerAngles;
        // LerpAngle takes the shorter way round, so the 300 to 0 step turns forward through 360
        // instead of back across 300 degrees.
        eulerAngles.y = m_yaw + Mathf.LerpAngle(m_fromYaw, m_toYaw, t);
        yawAttachNode.eulerAngles = eulerAngles;

        if (t == 1.0f)
        {
            SetWait();
        }
    }
    private void ProcessWait()
    {
        float timePast = Time.time - m_stateTime;
        if (timePast >= m_waitTime)
        {
            // With no target the cycle goes back to Idle and then another turn.
            if (m_target != null)
            {
                SetHeal();
            }
            else
            {
                SetIdle();
            }
        }
    }

    #endregion

    #region Animator Events

    private void OnSpawnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        SetIdle();   
    }
    private void OnHealAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        SetIdle();
    }
    private void OnHitAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        SetIdle();
    }

    #endregion

    #region Animation Events

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Only events fired from the Heal animation state are handled, and any string other than
        // "heal" is ignored.
        if (a_animatorEvents.IsEventFromState("Heal", a_animationEvent) == false)
        {
            return;
        }
		
		string functionName = a_animationEvent.stringParameter;
		switch (functionName)
        {
            case "heal": OnHeal(); break;
		}
	}

    private void OnHeal()
    {
        var combatApplicant = GetComponent<CombatApplicantManual>();
        if(combatApplicant != null)
        {
            // Does nothing when the object has no CombatApplicantManual.
            combatApplicant.Apply(combatApplicant.GetTarget(m_target), transform);
        }
    }

    #endregion
}
