/*
 * Drives an AI charge toward its current target, using the animator's root motion for movement.
 * Begin fixes a flat charge direction and a maximum run length, which is the target distance plus
 * a random overshoot. It also stops NavMeshAgent pathing and hooks the root-motion, state-exit and
 * animation-event callbacks. OnDeltaMove moves the actor and gathers the distance travelled, and
 * each Process turns toward the target and spends that distance in UpdateMove. UpdateMove stops at
 * navmesh edges, clips against obstacles and applies combat effects to targets swept along the
 * way. Stopping triggers the end animation, and that state's exit calls Complete, which unhooks
 * everything, restores the agent and reports the attack to AIManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using UnityEngine.AI;

public class ActionDashCorruptedBeast : Action, IActionCondition, IActionParry, IActionTarget, IActionAICombat, ICombatEffectContainer
{
    /// <summary>
    /// Global animator speed that PlayAntic holds between the "antic_start" and "antic_stop"
    /// events.
    /// </summary>
    [SerializeField] protected float m_anticSpeed = 1.0f;
    [SerializeField] protected string m_animationIn = "DashIn";
    [SerializeField] protected string m_animationEnd = "DashEnd";
    [SerializeField] protected CombatSource m_combatSource;
    [SerializeField] protected bool m_isBlockable = true;
    [SerializeField] protected bool m_isInterceptable = true;
    [SerializeField] protected float m_collisionSizeMultiplier = 1.0f;
    [SerializeField] protected Transform m_effects;
    [SerializeField] protected CombatEffectHit m_environmentHitLight;
    [SerializeField] protected CombatEffectHit m_environmentHitHeavy;
    /// <summary>
    /// Range passed to Random.Range and added to the target distance in Begin; with the target 10
    /// units away and the default 6 to 9, the charge ends after 16 to 19 units of root motion.
    /// </summary>
    [SerializeField] protected Vector2 m_overShootDistance = new Vector2(6.0f, 9.0f);
    /// <summary>
    /// When not empty, names a CombatManager timer that Start registers and Begin resets on every
    /// charge.
    /// </summary>
    [SerializeField] protected string m_timerId = null;
    /// <summary>
    /// Chooses the timer's initial value in Start: Time.time when true, float.MinValue otherwise.
    /// </summary>
    [SerializeField] protected bool m_resetInitialTimer = false;
    /// <summary>
    /// Largest turn in degrees per second given to Quaternion.RotateTowards; at 90 and a 0.02 s
    /// frame the actor turns at most 1.8 degrees per Process.
    /// </summary>
    [SerializeField] protected float m_rotationRate = 90f;
    /// <summary>
    /// Height added to the "parry" attach node's local position while the parry window is open, and
    /// taken off again when it closes.
    /// </summary>
    [SerializeField] protected float m_parryOffset;

    protected Targetable m_targetable;
    protected Targetable m_target;
    protected Vector3 m_direction;
    protected ObstacleAvoidanceType m_obstacleAvoidanceType;
    /// <summary>
    /// Time the parry window opened, or null while it is closed; exposed through ParryTime and used
    /// as the open/closed flag.
    /// </summary>
    protected float? m_parryTime = null;
    /// <summary>
    /// Root-motion distance gathered by OnDeltaMove since the last UpdateMove, which consumes it
    /// and sets it back to zero.
    /// </summary>
    protected float m_lastDelta;
    /// <summary>
    /// Root-motion distance covered since Begin, compared with m_maxDistance to end the charge.
    /// </summary>
    protected float m_totalDelta;
    protected float m_maxDistance;
    protected bool m_isPlayingAntic = false;
    /// <summary>
    /// Targets already struck during this charge. IsTarget uses it so each target is hit at most
    /// once, and Complete reports whether it is non-empty before clearing it.
    /// </summary>
    protected List<Targetable> m_hitTargets = new List<Targetable>();
    /// <summary>
    /// Set by StopCharging; once true, Process stops turning and checking movement while the end
    /// animation plays.
    /// </summary>
    protected bool m_hitEdge;
    /// <summary>
    /// When true, UpdateRotation leaves the actor's rotation alone; Begin clears it for each
    /// charge.
    /// </summary>
    protected bool m_stopTurning;
    private CombatEffect[] m_cachedCombatEffects;

    /// <summary>
    /// Looked up through GetComponent on every access rather than stored.
    /// </summary>
    private AIController Controller
    {
        get
        {
            return Actor.GetComponent<AIController>();
        }
    }

    private AnimatorProxy Animator
    {
        get
        {
            return Controller.Animator;
        }
    }

    private NavMeshAgent NavMeshAgent
    {
        get
        {
            return Actor.GetComponent<NavMeshAgent>();
        }
    }

    private Targetable Targetable
    {
        get { return m_targetable; }
    }

    protected override void Start()
    {
        base.Start();
        // Points both environment hit effects back to this action as their container before any
        // charge can post them.
        m_environmentHitLight.Container = this;
        m_environmentHitHeavy.Container = this;

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
        }
        // Cached targetable of the actor, used as the combat Source and as the origin of the hit
        // casts.
        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        m_target = Controller.Target;
        m_stopTurning = false;
        m_hitEdge = false;

        // Kept unnormalized until m_maxDistance has been taken from its flat length.
        m_direction = (m_target.transform.position - Actor.transform.position);
        m_direction.y = 0.0f;
        m_maxDistance = m_direction.magnitude + Random.Range(m_overShootDistance.x, m_overShootDistance.y);

        // Normalizing a near-zero vector gives zero, so a target on the actor's XZ spot falls back
        // to the current facing instead of giving LookRotation a zero direction.
        m_direction.Normalize();
        if (m_direction.sqrMagnitude < 0.1f)
            m_direction = Actor.transform.forward;

        Actor.transform.rotation = Quaternion.LookRotation(m_direction);

        NavMeshAgent navMeshAgent = NavMeshAgent;
        // The destination is set to the current position and the agent is stopped so pathfinding
        // does not move the actor while root motion does. The avoidance type is saved so Complete
        // can restore it.
        navMeshAgent.SetDestination(Actor.transform.position);
        navMeshAgent.isStopped = true;
        m_obstacleAvoidanceType = navMeshAgent.obstacleAvoidanceType;
        navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

        m_lastDelta = 0.0f;
        m_totalDelta = 0.0f;

        AnimatorProxy animatorProxy = Animator;
        if (animatorProxy != null)
        {
            //set up root motion
            if (animatorProxy.Animator != null)
            {
                AnimatorMove animatorMove = animatorProxy.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    // From here, root motion reaches OnDeltaMove, which moves the actor and feeds
                    // UpdateMove.
                    animatorMove.OnMove += OnDeltaMove;
                }
            }

            //setup in animation
            animatorProxy.Trigger(m_animationIn);
            // Leaving the in state opens the parry window, and leaving the end state completes the
            // action.
            animatorProxy.SetStateExitedDelegate(m_animationIn, OnAnimationInExit);

            animatorProxy.SetStateExitedDelegate(m_animationEnd, OnAnimationEndExit);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
            // Events from either dash state drive the parry window and the antic slow-down.
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }

        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animatorProxy = Animator;

        if (animatorProxy != null)
        {
            // Delegates and triggers are cleared so a later pass through these states does not
            // call back into this finished action.
            animatorProxy.SetStateExitedDelegate(m_animationIn, null);
            animatorProxy.SetStateExitedDelegate(m_animationEnd, null);
            animatorProxy.ResetTrigger(m_animationIn);
            animatorProxy.ResetTrigger(m_animationEnd);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;

            //remove animation root motion
            if (animatorProxy.Animator != null)
            {
                AnimatorMove animatorMove = animatorProxy.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    animatorMove.OnMove -= OnDeltaMove;
                }
            }
        }

        // While the action is moving into combat, AIManager is not told about the attack.
        // Otherwise it learns whether anything was hit and schedules the next attack time against
        // this target.
        bool isTransitioningToCombat = CombatUtils.IsTransitioningToCombat(this);
        if (!isTransitioningToCombat)
        {
            AIManager.Instance.OnCombatantMeleeAttack(m_target, Controller, m_hitTargets.Count > 0);
            AIManager.Instance.TriggerNextAttackTime(m_target, Controller);
        }
        m_hitTargets.Clear();

        // Restores the avoidance type saved in Begin.
        NavMeshAgent.obstacleAvoidanceType = m_obstacleAvoidanceType;
        OnParryWindowClose();
        // The speed is reset here because StopAllCoroutines below stops PlayAntic before it can
        // restore the speed itself.
        if (m_isPlayingAntic && animatorProxy != null)
            animatorProxy.SetGlobalSpeed(1.0f);
        m_isPlayingAntic = false;

        StopAllCoroutines();

        base.Complete();
    }

    public override bool Process()
    {
        if (!base.Process())
            return false;

        // After StopCharging only the end animation runs. Root motion still moves the actor
        // through OnDeltaMove, but it is no longer checked or counted.
        if (!m_hitEdge)
        {
            UpdateRotation();
            UpdateMove();
        }
        return true;
    }

    private void UpdateRotation()
    {
        if (!m_stopTurning)
        {
            Transform transform = ActorTransform;

            // Turns toward the target's current flat position, while the casts keep using the
            // m_direction fixed in Begin. A target straight above or below gives a zero vector and
            // no turn.
            Vector3 direction = (m_target.transform.position - transform.position);
            direction.y = 0.0f;
            direction.Normalize();
            if (direction.sqrMagnitude > 0.0f)
            {
                Quaternion targetRotation = Quaternion.LookRotation(direction);

                Quaternion startRotation = transform.rotation;
                float rotationDelta = m_rotationRate * Time.deltaTime;

                // Skips the turn when the frame time is zero.
                if (rotationDelta != 0.0f)
                {
                    transform.rotation = Quaternion.RotateTowards(startRotation, targetRotation, rotationDelta);
                }
            }
        }
    }

    private void UpdateMove()
    {
        // Only the distance root motion produced since the last call is checked. Frames without
        // root motion skip the casts but still run the distance test below.
        float delta = m_lastDelta;
        if (delta != 0.0f)
        {
            NavMeshAgent navMeshAgent = NavMeshAgent;

            NavMeshHit navMeshHit;
            // Probes 0.5 plus the agent radius ahead, which is 1.0 for a radius of 0.5. A blocked
            // probe whose hit reports an area mask of 0 is treated as the navmesh edge and ends
            // the charge at once.
            if (NavMesh.Raycast(
                    navMeshAgent.transform.position,
                    navMeshAgent.transform.position + m_direction * (0.5f + navMeshAgent.radius),
                    out navMeshHit,
                    NavMesh.AllAreas) && navMeshHit.mask == 0
                )
            {
                StopCharging();
                return;
            }
            else if (navMeshAgent.Raycast(navMeshAgent.transform.position + m_direction * (delta), out navMeshHit))
            {
                RaycastHit raycastHit;
                if (Physics.SphereCast(Targetable.AimTransform.position, Targetable.Radius, m_direction, out raycastHit, delta + navMeshAgent.radius, 1))
                    Actor.PostStimulus(new StimulusHit(m_environmentHitHeavy, -m_direction));
                else
                    Actor.PostStimulus(new StimulusHit(m_environmentHitLight, -m_direction));
                delta = navMeshHit.distance;

                // An infinite hit distance is treated as no movement, so the target cast below
                // covers nothing.
                if (delta == float.PositiveInfinity ||
                    delta == float.NegativeInfinity)
                    delta = 0.0f;
            }

            Targetable targetable = Targetable;

            // Collects targetables in a cast along m_direction over the possibly clipped step,
            // widened to m_collisionSizeMultiplier times the agent radius.
            BetterList<Targetable> enumerable = targetable.EnumerateWithinCast(m_direction, delta, navMeshAgent.radius * m_collisionSizeMultiplier, navMeshAgent.height);
            for (int i = 0; i < enumerable.size; i++)
            {
                Targetable hitTarget = enumerable[i];
                if (IsTarget(hitTarget))
                {
                    m_hitTargets.Add(hitTarget);
                    CombatEffect.Apply(this, new CombatTarget(hitTarget), Actor.transform);
                }
            }
        }
        // Counts the full root-motion step even when it was clipped above, so the charge still
        // ends after m_maxDistance of animation travel.
        m_totalDelta += m_lastDelta;
        m_lastDelta = 0.0f;

        if (m_totalDelta >= m_maxDistance)
            StopCharging();
    }

    /// <summary>
    /// The parry window closes as the end animation is triggered, and that state's exit later calls
    /// Complete.
    /// </summary>
    private void StopCharging()
    {
        OnParryWindowClose();
        Animator.Trigger(m_animationEnd);
        m_hitEdge = true;
    }

    /// <summary>
    /// Rejects inactive, hidden or dead targetables and any already hit during this charge.
    /// </summary>
    private bool IsTarget(Targetable a_target)
    {
        if (!a_target.gameObject.activeSelf)
            return false;

        if (a_target.Hidden)
            return false;

        if (a_target.Destroyable != null && a_target.Destroyable.IsDead)
            return false;

        // If it's already been hit this swing
        if (m_hitTargets.Contains(a_target))
            return false;

        return true;
    }

    private void OnAnimationInExit(AnimatorStateInfo? a_stateInfo)
    {
        OnParryWindowOpen();
    }

    private void OnAnimationEndExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }


    /// <summary>
    /// Ignores events from any other state, so only the dash's own clips control the parry window
    /// and the antic.
    /// </summary>
    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        if (!a_animatorEvents.IsEventFromState(m_animationIn, a_animationEvent) &&
            !a_animatorEvents.IsEventFromState(m_animationEnd, a_animationEvent))
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "parry":
                OnParryWindowOpen();
                break;

            case "antic_start":
                OnStartAntic();
                break;

            case "antic_stop":
                OnStopAntic();
                break;

        }
    }

    /// <summary>
    /// Opens only against the player's targetable, and only once even though the in-state exit and
    /// the "parry" event can both call it. This keeps the attach node offset from being added
    /// twice.
    /// </summary>
    private void OnParryWindowOpen()
    {
        if (m_parryTime != null || 
            m_target != Player.Instance.PlayerController.Targetable)
            return;

        m_parryTime = Time.time;
        CombatUtils.StartMeleeEffect(EffectSet, Model, false);
        Model.FindAttachNode("parry").localPosition += new Vector3(0.0f, m_parryOffset, 0.0f);
    }

    /// <summary>
    /// Undoes exactly what OnParryWindowOpen did, and does nothing if the window never opened, so
    /// StopCharging and Complete can both call it.
    /// </summary>
    private void OnParryWindowClose()
    {
        if (m_parryTime != null)
        {
            CombatUtils.StopMeleeEffect(EffectSet, Model, false);
            m_parryTime = null;
            Model.FindAttachNode("parry").localPosition -= new Vector3(0.0f, m_parryOffset, 0.0f);
        }
    }

    private void OnStartAntic()
    {
        m_isPlayingAntic = true;
        StartCoroutine(PlayAntic());
    }

    private void OnStopAntic()
    {
        m_isPlayingAntic = false;
    }

    /// <summary>
    /// Holds the slowed speed until OnStopAntic clears the flag, which is checked once per frame.
    /// </summary>
    private IEnumerator PlayAntic()
    {
        Animator.SetGlobalSpeed(m_anticSpeed);
        while (m_isPlayingAntic)
        {
            yield return null;
        }
        Animator.SetGlobalSpeed(1.0f);
    }

    /// <summary>
    /// Applies only the position part of root motion, since UpdateRotation handles facing. The step
    /// length is summed for UpdateMove to check and count.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        ActorTransform.position += a_deltaPosition;

        m_lastDelta += a_deltaPosition.magnitude;
    }

    #region IActionCondition

    public int CheckCost
    {
        get { return 50; }
    }

    /// <summary>
    /// Allows the dash only when there is a target and NavMeshAgent.Raycast finds the straight
    /// navmesh line to it unobstructed; the raycast returns true when something blocks it.
    /// </summary>
    public bool Check()
    {
        Targetable target = Controller.Target;
        if (target == null)
        {
            return false;
        }

        NavMeshHit navMeshHit;
        if (NavMeshAgent.Raycast(
                target.transform.position,
                out navMeshHit))
        {
            return false;
        }
        return true;
    }

    #endregion IActionCondition

    #region IActionParry

    public ICombatEffectContainer Container
    {
        get { return this; }
    }

    public float? ParryTime
    {
        get { return m_parryTime; }
    }

    #endregion IActionParry

    #region IActionCounter

    public bool CanCounter
    {
        get { return false; }
    }

    public bool CanBePaused
    {
        get
        {
            return false;
        }
    }

    public bool IsPushBack
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Counters are not supported here (CanCounter is false), so both counter calls throw.
    /// </summary>
    public void Counter(bool a_pause)
    {
        throw new System.NotSupportedException();
    }

    public void CounterCancel()
    {
        throw new System.NotSupportedException();
    }

    #endregion IActionCounter

    #region IActionTarget

    public Targetable Target
    {
        get { return m_target; }
    }

    public bool IsPolite
    {
        get { return false; }
    }

    #endregion IActionTarget

    #region IActionAICombat

    public Targetable Source
    {
        get { return Targetable; }
    }

    public Model Model
    {
        get { return Controller.Model; }
    }

    public EffectSet EffectSet
    {
        get { return Controller.EffectSet; }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); }
    }
    #endregion IActionAICombat

    #region ICombatEffectContainer

    CombatCategory ICombatEffectContainer.Category
    {
        get { return CombatCategory.Ability; }
    }

    CombatStage ICombatEffectContainer.Stage
    {
        get { return CombatStage.Start; }
    }

    public bool IsBlockable
    {
        get { return m_isBlockable; }
    }

    public bool IsInterceptable
    {
        get { return m_isInterceptable; }
    }

    public bool IgnoreBlock
    {
        get { return false; }
    }

    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                // Built on first access from the CombatEffect children of m_effects, or of this
                // object when that is unset. Later changes to those children are not picked up.
                m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    #endregion ICombatEffectContainer
}
