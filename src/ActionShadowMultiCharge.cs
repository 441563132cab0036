/*
 * Runs an enemy ability as a timed state machine: the actor vanishes, teleports near its old spot,
 * reappears facing the camera, then summons a set of proxy models that spawn at staggered times
 * and charge one by one at a target. Begin sets up the target, animator callbacks and counters.
 * Process advances the timed states each frame. Animator state-exit delegates drive the
 * Reappear→SummonStart and SummonEnd→Complete steps. Proxies report contacts through OnHit, which
 * applies the hit effect once per proxy. Complete tears down proxies, callbacks, counters and
 * indicator state so Begin can run again.
 */
using UnityEngine;
using Fentera.Cameras;
using System.Collections.Generic;
using System.Linq;

public class ActionShadowMultiCharge : Fentera.Action, IActionTarget, IActionTargetScore, ICombatEffectContainer
{
    /// <summary>
    /// Phases of the ability in run order; COUNT marks the inactive state, both before Begin and
    /// after Complete.
    /// </summary>
    private enum State
    {
        Disappear,
        Teleport,
        Reappear,
        SummonStart,
        ProxySpawn,
        ProxyCharge,
        SummonEnd,
        COUNT
    };

    /// <summary>
    /// Maps onto NavMeshAgent.avoidancePriority, where 0 is the most important agent and 99 the
    /// least; Default restores the agent's value cached in Start.
    /// </summary>
    enum AvoidancePriorityType
    {
        Default,
        Low,
        High
    };

    /// <summary>
    /// Selects which group of CombatEffect children the CombatEffects property returns while an
    /// effect is being applied or reverted.
    /// </summary>
    enum Effect
    {
        Hit,
        Buff,
        TeleportLandingWarning,
        TeleportLanding,
    }

    [SerializeField]
    protected CombatSource m_combatSource;

    [SerializeField]
    private string m_spawnMultiAttachNode = "multi_charge_spawns";

    [SerializeField]
    private Model m_chargeProxyPrefab;

    [SerializeField]
    private Transform m_hitEffects;

    [SerializeField]
    private Transform m_buffEffects;

    [SerializeField]
    private Transform m_teleportLandingEffects;

    [SerializeField]
    private Transform m_teleportLandingWarningEffects;

    [SerializeField]
    private Transform m_glyphEffects;

    [SerializeField]
    private EffectSet m_shadowProxyEffectSet;

    [SerializeField]
    private string m_animationProxyIdle = "ProxyIdle";

    [SerializeField]
    private string m_animationProxySpawn = "ProxySpawn";

    [SerializeField]
    private string m_animationProxyCharge = "ProxyCharge";

    [SerializeField]
    private string m_animationDisappear = "MultiChargeDisappear";

    [SerializeField]
    private string m_animationReappear = "MultiChargeReappear";

    [SerializeField]
    private string m_animationSummonStart = "MultiChargeSummonIn";

    [SerializeField]
    private string m_animationSummonLoop = "MultiChargeSummonLoop";

    [SerializeField]
    private string m_animationSummonEnd = "MultiChargeSummonOut";

    [SerializeField]
    private float m_disappearDuration = 4f;

    [SerializeField]
    private float m_teleportDuration = 4f;

    [SerializeField]
    private float m_summonStartDuration = 4f;

    [SerializeField]
    private float m_postChargeDelay = 4f;

    [SerializeField]
    private float m_deathDuration = 0.25f;

    [SerializeField]
    private string m_timerId = "shadow_multi_charge";

    [SerializeField]
    private string m_counterId = "raged_shadows_count";

    [SerializeField]
    private float m_maxTimer = 20f;

    [SerializeField]
    private string m_rageOverheadIndicatorEffectEvent = "rage_overhead_indicator";

    [SerializeField]
    private string m_rageOffscreenIndicatorEffectEvent = "rage_offscreen_indicator";

    [SerializeField]
    private int m_chargeProxyCount = 3;

    [SerializeField]
    private float m_chargeProxyRadius = 1f;

    [SerializeField]
    private float m_maxSpawnDelayTime = 1f;

    [SerializeField]
    private float m_waitTimePerCharge = 0.5f;

    [SerializeField]
    private float m_chargeSpeed = 1f;

    [SerializeField]
    private float m_maxChargeDuration = 1f;

    [SerializeField]
    private float m_targetScoreOffset = -2f;

    private static readonly int AttackSpeedId = UnityEngine.Animator.StringToHash("AttackSpeed");

    /// <summary>
    /// Added to the agent's baseOffset while hidden, moving the actor's transform 1000 units below
    /// its nav mesh position.
    /// </summary>
    private const float NAV_MESH_OFFSET_ON_DISAPPEARED = -1000f;
    private const string EFFECT_START_SUFFIX = "_start";
    private const string EFFECT_STOP_SUFFIX = "_stop";

    /// <summary>
    /// Agent values cached in Start and restored by Appear and
    /// CurrentAvoidancePriorityType.Default.
    /// </summary>
    private int m_defaultAvoidancePriority;
    private float m_defaultNavMeshBaseOffset;

    private const int COUNTER_DELTA = 1; // add Value every time a new ActionShadowMultiCharge starts

    private Targetable m_target;
    /// <summary>
    /// Starts at COUNT so the first assignment in Begin runs OnStateExit(COUNT), which does
    /// nothing.
    /// </summary>
    private State m_currState = State.COUNT;
    private bool m_ignoreHits;
    private bool m_invulnerable;
    private bool m_disappeared;
    private float m_stateEnterTime;
    /// <summary>
    /// Null until every charge phase has been actioned; reset in Complete so the post-charge delay
    /// is measured afresh on each run.
    /// </summary>
    private float? m_allChargesStartedTime;
    /// <summary>
    /// Normally Hit; ApplyEffect and RevertEffect switch it only for the duration of one call.
    /// </summary>
    private Effect m_appliedEffect;
    private AvoidancePriorityType m_currAvoidancePriorityType;

    private AIController m_controller;
    private Destroyable m_destroyable;
    private UnityEngine.AI.NavMeshAgent m_navMeshAgent;

    /// <summary>
    /// Bit masks with one bit per index into m_chargeProxies (bit i is proxy i), so the proxy count
    /// must stay below 32 for the shifts to work.
    /// </summary>
    private int m_chargePhasesActioned;
    private int m_spawnedProxiesMask;
    private int m_chargedProxiesMask;
    private int m_hitProxiesMask;
    private int m_teleportLandingWarningEffectsMask;

    /// <summary>
    /// Visibility counters: a value below zero means hidden. Overhead and offscreen start at -1
    /// (hidden), and Begin's +1 brings them to 0 (shown).
    /// </summary>
    private int m_defaultIndicatorsVisible;
    private int m_offscreenRageIndicatorVisible = -1;
    private int m_overheadRageIndicatorVisible = -1;

    private CombatEffect[] m_cachedHitCombatEffects;
    private CombatEffect[] m_cachedBuffCombatEffects;
    private CombatEffect[] m_cachedTeleportLandingWarningCombatEffects;
    private CombatEffect[] m_cachedTeleportLandingCombatEffects;

    /// <summary>
    /// Parallel lists indexed like m_chargeProxies, except m_spawnPositions, which holds candidate
    /// positions sorted nearest-to-target first.
    /// </summary>
    private List<Vector3> m_spawnPositions = new List<Vector3>();
    private List<float> m_chargeStartTimes = new List<float>();
    private List<float> m_spawnTimes = new List<float>();
    private List<ActionShadowMultiChargeProxy> m_chargeProxies = new List<ActionShadowMultiChargeProxy>();

    AnimatorProxy Animator { get { return m_controller.Animator; } }

    /// <summary>
    /// Assigning a different state runs exit logic for the old state before entry logic for the new
    /// one; assigning the same state does nothing.
    /// </summary>
    State CurrentState
    {
        get { return m_currState; }
        set
        {
            if (value != m_currState)
            {
                OnStateExit(m_currState);
                m_currState = value;
                OnStateEnter(m_currState);
            }
        }
    }

    /// <summary>
    /// Only writes the agent when the type changes, so setting it to its current value does
    /// nothing.
    /// </summary>
    AvoidancePriorityType CurrentAvoidancePriorityType
    {
        get { return m_currAvoidancePriorityType; }
        set
        {
            if (value != m_currAvoidancePriorityType)
            {
                m_currAvoidancePriorityType = value;
                switch (m_currAvoidancePriorityType)
                {
                    case AvoidancePriorityType.Default:
                        m_navMeshAgent.avoidancePriority = m_defaultAvoidancePriority;
                        break;
                    case AvoidancePriorityType.Low:
                        m_navMeshAgent.avoidancePriority = 99;
                        break;
                    case AvoidancePriorityType.High:
                        m_navMeshAgent.avoidancePriority = 0;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The bool ensures this action adds at most one to the controller's shared IgnoreHits counter,
    /// so repeated sets don't stack and setting false in Complete undoes exactly Begin's increment.
    /// </summary>
    bool IgnoreHits
    {
        get { return m_ignoreHits; }
        set
        {
            if (m_ignoreHits != value)
            {
                m_ignoreHits = value;
                if (m_ignoreHits) m_controller.IgnoreHits++;
                else m_controller.IgnoreHits--;
            }
        }
    }

    /// <summary>
    /// Same single-contribution rule as IgnoreHits, applied to the Destroyable's Invulnerable
    /// counter.
    /// </summary>
    bool Invulnerable
    {
        get { return m_invulnerable; }
        set
        {
            if (m_invulnerable != value)
            {
                m_invulnerable = value;
                if (m_invulnerable) m_destroyable.Invulnerable++;
                else m_destroyable.Invulnerable--;
            }
        }
    }

    /// <summary>
    /// Calls SetIndicatorsVisible only when the count changes; Begin and Disappear lower it (0 → -1
    /// → -2), and Appear and Complete raise it back.
    /// </summary>
    int DefaultIndicatorsVisible
    {
        get { return m_defaultIndicatorsVisible; }
        set
        {
            if (m_defaultIndicatorsVisible != value)
            {
                m_defaultIndicatorsVisible = value;
                m_controller.SetIndicatorsVisible(m_defaultIndicatorsVisible >= 0);
            }
        }
    }

    /// <summary>
    /// Fires the "_start" event when the count is 0 or more and the "_stop" event when it is
    /// negative, and only on change. For example, -1 → 0 triggers start, and 0 → -1 triggers stop.
    /// </summary>
    int OffscreenRageIndicatorsVisible
    {
        get { return m_offscreenRageIndicatorVisible; }
        set
        {
            if (m_offscreenRageIndicatorVisible != value)
            {
                m_offscreenRageIndicatorVisible = value;
                string indicatorEvent = m_rageOffscreenIndicatorEffectEvent + (m_offscreenRageIndicatorVisible < 0 ? EFFECT_STOP_SUFFIX : EFFECT_START_SUFFIX);
                EffectSet.Trigger(indicatorEvent, Model);
            }
        }
    }

    int OverheadRageIndicatorsVisible
    {
        get { return m_overheadRageIndicatorVisible; }
        set
        {
            if (m_overheadRageIndicatorVisible != value)
            {
                m_overheadRageIndicatorVisible = value;
                string indicatorEvent = m_rageOverheadIndicatorEffectEvent + (m_overheadRageIndicatorVisible < 0 ? EFFECT_STOP_SUFFIX : EFFECT_START_SUFFIX);
                EffectSet.Trigger(indicatorEvent, Model);
            }
        }
    }

    /// <summary>
    /// Caches the components every other method relies on, so Begin must not run before Start.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        m_controller = Actor.GetComponent<AIController>();
        m_destroyable = Actor.GetComponent<Destroyable>();
        m_navMeshAgent = Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
        m_defaultAvoidancePriority = m_navMeshAgent.avoidancePriority;
        m_defaultNavMeshBaseOffset = m_navMeshAgent.baseOffset;
        if (!string.IsNullOrEmpty(m_timerId))
        {
            // Registers the shared timer with a random time between now and m_maxTimer seconds
            // ahead; Begin and Process later reset it by the same id.
            CombatManager.Instance.AddTimer(m_timerId, Time.time + Random.Range(0f, m_maxTimer));
        }
    }

    /// <summary>
    /// Stamps m_stateEnterTime before the switch, so every timed check in Process and the proxy
    /// spawn times count from this moment.
    /// </summary>
    void OnStateEnter(State i_state)
    {
        m_stateEnterTime = Time.time;
        switch (i_state)
        {
            case State.Disappear:
                Animator.Trigger(m_animationDisappear);
                break;
            case State.Teleport:
                Teleport();
                // Runs after Teleport() has moved the actor, so the warning appears at the landing
                // spot; the returned mask is kept for the revert in Complete.
                m_teleportLandingWarningEffectsMask = ApplyEffect(Effect.TeleportLandingWarning, new CombatTarget(null, ActorTransform.position));
                Disappear();
                break;
            case State.Reappear:
                Animator.Trigger(m_animationReappear);
                ApplyEffect(Effect.TeleportLanding, new CombatTarget(null, ActorTransform.position));
                break;
            case State.SummonStart:
                Animator.Trigger(m_animationSummonStart);
                break;
            case State.ProxySpawn:
                m_spawnedProxiesMask = 0;
                // Positions are appended here and cleared only in Complete, so each run starts
                // from an empty list.
                Transform[] nodes = Model.FindMultiAttachNode(m_spawnMultiAttachNode);
                if (nodes != null)
                {
                    foreach (Transform node in nodes)
                    {
                        m_spawnPositions.Add(node.position);
                    }
                }
                CreateChargeProxies();
                break;
            case State.ProxyCharge:
                // Hits and damage are allowed again only during the charge phase. High priority
                // (0) makes other agents steer around the actor.
                IgnoreHits = false;
                Invulnerable = false;
                CurrentAvoidancePriorityType = AvoidancePriorityType.High;
                m_chargePhasesActioned = 0;
                m_chargedProxiesMask = 0;
                // Hides the overhead rage indicator for the duration of the charge; OnStateExit
                // for ProxyCharge adds the 1 back.
                OverheadRageIndicatorsVisible -= 1;
                CombatUtils.StartRangedEffect(EffectSet, Model, IsBlockable);
                break;
            case State.SummonEnd:
                CurrentAvoidancePriorityType = AvoidancePriorityType.Default;
                ApplyEffect(Effect.Buff, new CombatTarget(m_controller.Targetable));
                Animator.Trigger(m_animationSummonEnd);
                break;
        }
    }

    /// <summary>
    /// Clears the animator triggers set on entry so a stale trigger can't fire the clip again on a
    /// later run.
    /// </summary>
    void OnStateExit(State i_state)
    {
        switch (i_state)
        {
            case State.Disappear:
                Animator.ResetTrigger(m_animationDisappear);
                break;
            case State.Teleport:
                // Leaving Teleport always restores visibility, whether the next state is Reappear
                // or COUNT from Complete.
                Appear();
                break;
            case State.Reappear:
                Animator.ResetTrigger(m_animationReappear);
                break;
            case State.SummonStart:
                Animator.ResetTrigger(m_animationSummonStart);
                break;
            case State.ProxySpawn:
                break;
            case State.ProxyCharge:
                CombatUtils.StopRangedEffect(EffectSet, Model, IsBlockable);
                OverheadRageIndicatorsVisible += 1;
                break;
            case State.SummonEnd:
                Animator.ResetTrigger(m_animationSummonEnd);
                break;
        }
    }

    /// <summary>
    /// m_appliedEffect selects the array CombatEffects returns while Apply runs with this object as
    /// the container; afterwards it falls back to Hit. The returned mask identifies what was
    /// applied so it can be reverted later.
    /// </summary>
    int ApplyEffect(Effect a_effectType, CombatTarget a_combatTarget)
    {
        m_appliedEffect = a_effectType;
        int combatMask = CombatEffect.Apply(this, a_combatTarget, ActorTransform);
        m_appliedEffect = Effect.Hit;
        return combatMask;
    }

    void RevertEffect(Effect a_effectType, CombatTarget a_combatTarget, int a_effectMask)
    {
        m_appliedEffect = a_effectType;
        CombatEffect.Revert(this, a_combatTarget, a_effectMask);
        m_appliedEffect = Effect.Hit;
    }

    /// <summary>
    /// The m_disappeared flag makes this idempotent, so the indicator counters move by exactly one
    /// per Disappear/Appear pair.
    /// </summary>
    void Disappear()
    {
        if (!m_disappeared)
        {
            m_disappeared = true;
            m_controller.Targetable.Hidden = true;
            CurrentAvoidancePriorityType = AvoidancePriorityType.Low;
            m_navMeshAgent.baseOffset = NAV_MESH_OFFSET_ON_DISAPPEARED;
            OverheadRageIndicatorsVisible -= 1;
            OffscreenRageIndicatorsVisible -= 1;
            DefaultIndicatorsVisible -= 1;
        }
    }

    /// <summary>
    /// Exact inverse of Disappear, restoring the cached base offset and the Default avoidance
    /// priority.
    /// </summary>
    void Appear()
    {
        if (m_disappeared)
        {
            m_disappeared = false;
            m_controller.Targetable.Hidden = false;
            CurrentAvoidancePriorityType = AvoidancePriorityType.Default;
            m_navMeshAgent.baseOffset = m_defaultNavMeshBaseOffset;
            OverheadRageIndicatorsVisible += 1;
            OffscreenRageIndicatorsVisible += 1;
            DefaultIndicatorsVisible += 1;
        }
    }

    /// <summary>
    /// Picks a random nav point inside the (6, 15) range passed to GetNavPointsInRange. It prefers
    /// points in the camera frustum and falls back to any point in range. If no point exists, the
    /// actor stays where it is.
    /// </summary>
    void Teleport()
    {
        // Find the locations within distance to which you can teleport
        Vector3 teleporterPosition = m_controller.transform.position;
        List<Vector3> nearbyPositions = LevelManager.Instance.CurrentLevel.GetNavPointsInRange(teleporterPosition, new Vector2(6f, 15f));

        // Of those positions, find the visible ones, and prefer those over the others.
        List<Vector3> visiblePositions = new List<Vector3>();
        for (int i = 0; i < nearbyPositions.Count; i++)
        {
            Vector3 positionToCheck = nearbyPositions[i];
            // Zero-size bounds make the frustum test a point test at the nav position.
            Bounds bounds = new Bounds(positionToCheck, Vector3.zero);
            bool inFrustum = PlayerCamera.Instance.IsWithinFrustum(bounds);
            if (inFrustum)
            {
                visiblePositions.Add(positionToCheck);
            }
        }

        // if there are no visible positions, pick an invisible one anyway.
        if (visiblePositions.Count == 0 && nearbyPositions.Count > 0)
        {
            int index = Random.Range(0, nearbyPositions.Count);
            visiblePositions.Add(nearbyPositions[index]);
        }

        // Pick one:
        if (visiblePositions.Count > 0)
        {
            int index = Random.Range(0, visiblePositions.Count);
            Vector3 newPos = visiblePositions[index];

            // Faces the actor back toward where it came from, with the vertical component removed
            // so only yaw changes.
            Vector3 newForward = teleporterPosition - newPos;
            newForward.y = 0f;
            newForward.Normalize();

            // Avoidance is switched off and priority dropped to 99 only around the Teleport call.
            // Afterwards the priority is restored, but the avoidance type is always set to
            // LowQualityObstacleAvoidance.
            m_navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
            int previousPriority = m_navMeshAgent.avoidancePriority;
            m_navMeshAgent.avoidancePriority = 99;
            m_controller.Teleport(null, newPos, Quaternion.LookRotation(newForward));
            m_navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.LowQualityObstacleAvoidance;
            m_navMeshAgent.avoidancePriority = previousPriority;
        }
    }

    /// <summary>
    /// Turns the actor about the vertical axis only; Process uses it to face the camera position
    /// just before Reappear.
    /// </summary>
    void LookAt(Vector3 i_target)
    {
        Transform transform = ActorTransform;
        Vector3 lookDir = i_target - transform.position;
        lookDir.y = 0f;
        lookDir.Normalize();
        transform.rotation = Quaternion.LookRotation(lookDir);
    }

    /// <summary>
    /// Builds m_chargeProxyCount inactive proxies, configured from this action's fields, with their
    /// spawn times staggered from the ProxySpawn entry time.
    /// </summary>
    void CreateChargeProxies()
    {
        // Sorts ascending by squared distance to the target, so the first proxies go to the
        // nearest attach nodes.
        m_spawnPositions.Sort(delegate (Vector3 lhs, Vector3 rhs)
        {
            float lhsSqrDist = (lhs - Target.transform.position).sqrMagnitude;
            float rhsSqrDist = (rhs - Target.transform.position).sqrMagnitude;
            return lhsSqrDist.CompareTo(rhsSqrDist);
        });

        // Without attach nodes, every proxy spawns at the actor's own position.
        if (m_spawnPositions.Count == 0)
        {
            m_spawnPositions.Add(Actor.transform.position);
        }

        for (int i = 0; i < m_chargeProxyCount && m_spawnPositions.Count > 0; i++)
        {
            // Positions wrap when there are more proxies than nodes. With 2 nodes and 3 proxies,
            // the proxies use nodes 0, 1, 0.
            Vector3 spawnPosition = m_spawnPositions[i % m_spawnPositions.Count];
            Quaternion spawnRotation = Quaternion.LookRotation((m_target.transform.position - spawnPosition).normalized);
            // Created under this transform and then detached, so the proxy keeps its world
            // placement as the actor moves.
            Transform shadowProxyTransform = global::Model.Create(m_chargeProxyPrefab, base.transform, null, null).transform;
            shadowProxyTransform.parent = null;
            shadowProxyTransform.position = spawnPosition;
            shadowProxyTransform.rotation = spawnRotation;

            ActionShadowMultiChargeProxy multiCharge = shadowProxyTransform.gameObject.AddComponent<ActionShadowMultiChargeProxy>();
            multiCharge.OnHitHandler = OnHit;
            multiCharge.Target = Target;
            multiCharge.CombatEffectSet = m_shadowProxyEffectSet;
            multiCharge.AnimationIdle = m_animationProxyIdle;
            multiCharge.AnimationSpawn = m_animationProxySpawn;
            multiCharge.AnimationCharge = m_animationProxyCharge;
            multiCharge.ChargeProxyRadius = m_chargeProxyRadius;
            multiCharge.ChargeSpeed = m_chargeSpeed;
            multiCharge.DeathDuration = m_deathDuration;
            multiCharge.MaxChargeDuration = m_maxChargeDuration;
            multiCharge.CurrentState = ActionShadowMultiChargeProxy.State.None;
            // Stays inactive until Process reaches its spawn time in the ProxySpawn state.
            multiCharge.gameObject.SetActive(false);

            m_chargeProxies.Add(multiCharge);
            m_chargeStartTimes.Add(0f);
            // Spawn time is the ProxySpawn entry time plus a random delay between 0 and
            // m_maxSpawnDelayTime. The matching charge start time is a placeholder until
            // AttemptCharge sets it.
            m_spawnTimes.Add(m_stateEnterTime + UnityEngine.Random.Range(0f, m_maxSpawnDelayTime));
        }
    }

    /// <summary>
    /// Each call uses up one charge phase and sends the proxy nearest the target that has neither
    /// charged nor hit into PreCharge. If every proxy is excluded, the phase still counts but no
    /// proxy moves.
    /// </summary>
    void AttemptCharge()
    {
        if (m_chargePhasesActioned >= m_chargeProxies.Count)
        {
            return;
        }

        // Incremented before the search, so Process's phase count advances even when no proxy is
        // eligible.
        m_chargePhasesActioned++;

        int proxyToCharge = -1;
        float? closestDistance = null;
        for (int i = 0; i < m_chargeProxies.Count; i++)
        {
            if ((m_chargedProxiesMask & (1 << i)) != 0
                || (m_hitProxiesMask & (1 << i)) != 0)
            {
                continue;
            }

            float sqrDistToTarget = (Target.transform.position - m_chargeProxies[i].transform.position).sqrMagnitude;
            // Keeps a proxy only if it is strictly closer than the best so far, so on equal
            // distances the lower index wins.
            if (closestDistance != null && !(closestDistance != null && sqrDistToTarget < closestDistance))
            {
                continue;
            }

            proxyToCharge = i;
            closestDistance = sqrDistToTarget;
        }

        if (proxyToCharge != -1)
        {
            m_chargedProxiesMask |= (1 << proxyToCharge);
            m_chargeStartTimes[proxyToCharge] = Time.time;
            m_chargeProxies[proxyToCharge].CurrentState = ActionShadowMultiChargeProxy.State.PreCharge;
        }
    }

    /// <summary>
    /// Returns false without side effects when the base action refuses to start. Otherwise it sets
    /// up state for the whole run and enters Disappear; the matching teardown lives in Complete.
    /// </summary>
    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // The counter goes up by COUNTER_DELTA here, and Complete subtracts the same amount.
        CombatManager.Instance.ResetTimer(m_timerId);
        CombatManager.Instance.AddCounter(m_counterId, COUNTER_DELTA);

        m_target = PlayerController.Instance.Targetable;
        // Defaults to the player, but switches to the controller's current target when that
        // target's Priority value is lower than the player's.
        if (m_controller.Target != null && m_controller.Target.AITarget.Priority < m_target.AITarget.Priority)
        {
            m_target = m_controller.Target;
        }

        // These two exit delegates are the only way out of Reappear and SummonEnd, since Process
        // has no timers for those states.
        AnimatorProxy animator = Animator;
        animator.SetStateExitedDelegate(m_animationReappear, OnAnimationReappearExit);
        animator.SetStateExitedDelegate(m_animationSummonEnd, OnAnimationSummonEndExit);
        animator.SetFloat(AttackSpeedId, m_controller.CalculateAttackSpeed());

        AnimatorMove animMove = animator.Animator.GetComponent<AnimatorMove>();
        if (animMove != null)
        {
            animMove.OnMove += OnDeltaMove;
        }

        AnimatorEvents animEvents = AnimatorEvents.Get(animator);
        animEvents.OnAnimationEvent += OnAnimationEvent;

        // Entered before the flags below are set; entering Disappear only fires the animation
        // trigger.
        CurrentState = State.Disappear;
        CurrentAvoidancePriorityType = AvoidancePriorityType.Default;
        IgnoreHits = true;
        Invulnerable = true;
        m_hitProxiesMask = 0;
        // Both rage indicators go from -1 to 0 and show, while the default indicators drop to -1
        // and hide.
        OverheadRageIndicatorsVisible += 1;
        OffscreenRageIndicatorsVisible += 1;
        DefaultIndicatorsVisible -= 1;

        return true;
    }

    /// <summary>
    /// Advances the timed states. Transitions use strict greater-than against the entry time plus
    /// the duration, so a state always lasts at least one frame after its entry.
    /// </summary>
    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }
        // The timer is reset on every frame the action runs, not only at Begin.
        CombatManager.Instance.ResetTimer(m_timerId);

        State currState = CurrentState;
        switch (currState)
        {
            case State.Disappear:
                if (Time.time > m_stateEnterTime + m_disappearDuration)
                {
                    CurrentState = State.Teleport;
                }
                break;
            case State.Teleport:
                if (Time.time > m_stateEnterTime + m_teleportDuration)
                {
                    LookAt(Fentera.Cameras.PlayerCamera.Instance.transform.position);
                    CurrentState = State.Reappear;
                }
                break;
            // Reappear and SummonEnd wait for the animator exit callbacks instead of a timer.
            case State.Reappear:
                break;
            case State.SummonStart:
                if (Time.time > m_stateEnterTime + m_summonStartDuration)
                {
                    CurrentState = State.ProxySpawn;
                }
                break;
            // Activates each proxy once its spawn time has passed, then waits until every proxy is
            // active and none remains in its Spawn state before charging.
            case State.ProxySpawn:
                bool allSpawned = true;
                for (int i = 0; i < m_chargeProxies.Count; i++)
                {
                    ActionShadowMultiChargeProxy proxy = m_chargeProxies[i];
                    if ((m_spawnedProxiesMask & (1 << i)) == 0)
                    {
                        if (m_spawnTimes[i] <= Time.time)
                        {
                            m_spawnedProxiesMask |= (1 << i);
                            proxy.gameObject.SetActive(true);
                            proxy.CurrentState = ActionShadowMultiChargeProxy.State.Spawn;
                        }
                        else
                        {
                            allSpawned = false;
                        }
                    }
                    // Also keeps the phase open while an active proxy is still in its Spawn state,
                    // so charging can't start during a spawn animation.
                    allSpawned &= m_chargeProxies[i].CurrentState != ActionShadowMultiChargeProxy.State.Spawn;
                }

                if (allSpawned)
                {
                    CurrentState = State.ProxyCharge;
                }
                break;
            case State.ProxyCharge:
                // Counts elapsed charge phases, capped at the proxy count. With a 0.5 s wait and 3
                // proxies, 1.2 s gives 2.4, truncated to 2. At most one charge starts per frame.
                int chargePhasesToAction = (int)Mathf.Min((Time.time - m_stateEnterTime) / m_waitTimePerCharge, m_chargeProxies.Count);
                if (chargePhasesToAction > m_chargePhasesActioned)
                {
                    AttemptCharge();
                }
                if (m_chargePhasesActioned >= m_chargeProxies.Count)
                {
                    if (m_allChargesStartedTime == null)
                    {
                        m_allChargesStartedTime = Time.time;
                    }

                    // Moves to SummonEnd once m_postChargeDelay seconds have passed since the last
                    // charge phase was actioned.
                    float? sinceAllChargesStarted = Time.time - m_allChargesStartedTime;
                    if (sinceAllChargesStarted != null && sinceAllChargesStarted >= m_postChargeDelay)
                    {
                        CurrentState = State.SummonEnd;
                    }
                }
                break;
            case State.SummonEnd:
                break;
        }

        Animator.SetFloat(AttackSpeedId, m_controller.CalculateAttackSpeed());

        return true;
    }

    /// <summary>
    /// Ends the run from any state. It can be called by the base action or by the SummonEnd exit
    /// delegate. It undoes Begin's counters, callbacks and flags and destroys the proxies.
    /// </summary>
    public override void Complete()
    {
        // Leaving the current state runs its exit logic; for example, a run interrupted in
        // ProxyCharge stops the ranged effect and restores the overhead indicator.
        CurrentState = State.COUNT;

        AnimatorProxy animator = Animator;
        if (animator != null && animator.Animator != null)
        {
            animator.SetStateExitedDelegate(m_animationReappear, null);
            animator.SetStateExitedDelegate(m_animationSummonEnd, null);

            AnimatorMove animMove = animator.Animator.GetComponent<AnimatorMove>();
            if (animMove != null)
            {
                animMove.OnMove -= OnDeltaMove;
            }
        }

        AnimatorEvents animEvents = AnimatorEvents.Get(animator);
        animEvents.OnAnimationEvent -= OnAnimationEvent;
        m_target = null;
        m_allChargesStartedTime = null;
        IgnoreHits = false;
        Invulnerable = false;
        m_hitProxiesMask = 0;
        CurrentState = State.COUNT;
        CurrentAvoidancePriorityType = AvoidancePriorityType.Default;

        m_chargeStartTimes.Clear();
        m_spawnTimes.Clear();
        m_spawnPositions.Clear();
        // Proxies are detached from this transform, so they must be terminated explicitly.
        for (int i = 0; i < m_chargeProxies.Count; i++)
        {
            m_chargeProxies[i].Terminate();
        }
        m_chargeProxies.Clear();
        // Sets the counters to their initial values directly, rather than by offsets, so the
        // indicators end hidden and the defaults visible whatever state the run stopped in.
        OverheadRageIndicatorsVisible = -1;
        OffscreenRageIndicatorsVisible = -1;
        DefaultIndicatorsVisible = 0;

        // Reverts the landing warning applied on entering Teleport, using the mask stored then,
        // and then zeroes that mask.
        RevertEffect(Effect.TeleportLandingWarning, new CombatTarget(null, ActorTransform.position), m_teleportLandingWarningEffectsMask);
        m_teleportLandingWarningEffectsMask = 0;

        // Balances the +COUNTER_DELTA added in Begin.
        CombatManager.Instance.AddCounter(m_counterId, -COUNTER_DELTA);

        base.Complete();
    }

    /// <summary>
    /// Callback handed to every proxy. It applies the Hit effect at most once per proxy and ignores
    /// unknown proxies and contacts with this actor.
    /// </summary>
    public void OnHit(ActionShadowMultiChargeProxy a_source, Targetable a_target)
    {
        int proxyIndex = m_chargeProxies.FindIndex(a_proxy => ReferenceEquals(a_proxy, a_source));
        // A proxy's hit bit also removes it from later AttemptCharge searches.
        if (proxyIndex < 0
            || (m_hitProxiesMask & (1 << proxyIndex)) != 0
            || ReferenceEquals(a_target, m_controller.Targetable))
        {
            return;
        }

        m_hitProxiesMask |= (1 << proxyIndex);
        ApplyEffect(Effect.Hit, new CombatTarget(a_target));
        m_chargeProxies[proxyIndex].OnHit();
    }

    /// <summary>
    /// Animator-driven transition; the actor starts summoning only after the reappear clip has
    /// finished.
    /// </summary>
    void OnAnimationReappearExit(AnimatorStateInfo? a_stateInfo)
    {
        CurrentState = State.SummonStart;
    }

    /// <summary>
    /// Finishing the summon-out clip ends the whole action.
    /// </summary>
    void OnAnimationSummonEndExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    /// <summary>
    /// Applies animator root-motion deltas to the actor, except while it is hidden in Teleport, so
    /// the teleported position is not shifted.
    /// </summary>
    void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        if (CurrentState != State.Teleport)
        {
            Transform transform = ActorTransform;
            transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
        }
    }

    void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        bool matchesAnimation = a_animatorEvents.IsEventFromState(m_animationDisappear, a_animationEvent)
            || a_animatorEvents.IsEventFromState(m_animationReappear, a_animationEvent)
            || a_animatorEvents.IsEventFromState(m_animationSummonStart, a_animationEvent)
            || a_animatorEvents.IsEventFromState(m_animationSummonEnd, a_animationEvent)
            || a_animatorEvents.IsEventFromState(m_animationSummonLoop, a_animationEvent);
        if (!matchesAnimation)
        {
            return;
        }
    }

    /// <summary>
    /// Returns the same configured offset for every attack mode.
    /// </summary>
    public float GetTargetScoreOffset(ActionMelee.Mode a_attackMode)
    {
        return m_targetScoreOffset;
    }

    public Targetable Target { get { return m_target; } }
    public Targetable Source { get { return Actor.GetComponent<Targetable>(); } }
    public Model Model { get { return m_controller.Model; } }
    public EffectSet EffectSet { get { return m_controller.EffectSet; } }
    public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }
    CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.Ability; } }
    public CombatStage Stage { get { return CombatStage.Start; } }
    public bool IsBlockable { get { return false; } }
    public bool IsInterceptable { get { return false; } }
    public bool IgnoreBlock { get { return false; } }

    /// <summary>
    /// Builds each effect group lazily from the children of its configured transform, falling back
    /// to this component's transform, and caches it for the component's lifetime.
    /// </summary>
    public CombatEffect[] CombatEffects
    {
        get
        {
            switch (m_appliedEffect)
            {
                case Effect.Buff:
                    if (m_cachedBuffCombatEffects == null)
                    {
                        m_cachedBuffCombatEffects = ObjectUtils.GetChildren<CombatEffect>(m_buffEffects != null ? m_buffEffects : transform).ToArray();
                    }
                    return m_cachedBuffCombatEffects;
                case Effect.TeleportLandingWarning:
                    if (m_cachedTeleportLandingWarningCombatEffects == null)
                    {
                        m_cachedTeleportLandingWarningCombatEffects = ObjectUtils.GetChildren<CombatEffect>(m_teleportLandingWarningEffects != null ? m_teleportLandingWarningEffects : transform).ToArray();
                    }
                    return m_cachedTeleportLandingWarningCombatEffects;
                case Effect.TeleportLanding:
                    if (m_cachedTeleportLandingCombatEffects == null)
                    {
                        m_cachedTeleportLandingCombatEffects = ObjectUtils.GetChildren<CombatEffect>(m_teleportLandingEffects != null ? m_teleportLandingEffects : transform).ToArray();
                    }
                    return m_cachedTeleportLandingCombatEffects;
                case Effect.Hit:
                    if (m_cachedHitCombatEffects == null)
                    {
                        m_cachedHitCombatEffects = ObjectUtils.GetChildren<CombatEffect>(m_hitEffects != null ? m_hitEffects : transform).ToArray();
                    }
                    return m_cachedHitCombatEffects;
                // Reached only for a value outside the four Effect members.
                default:
                    throw new System.NotSupportedException();
            }
        }
    }
}
