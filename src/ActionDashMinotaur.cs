/*
 * Drives an AI dash that covers a fixed distance along a curve. Movement runs on a coroutine timed
 * in 30-per-second frames rather than on root motion. Begin aims at the target, stops NavMeshAgent
 * pathing, triggers the dash animation and starts Move. Move waits out a start delay, then steps
 * MoveToProgress, which clips each step against navmesh obstacles, posts environment hits, applies
 * combat effects to swept targets and moves the agent. Animation events open the parry window and
 * slow both the animator and Move's timers during the antic, and the dash state's exit calls
 * Complete to unhook and report to AIManager.
 */
using UnityEngine;
using Fentera;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

public class ActionDashMinotaur : Action, IActionCondition, IActionParry, IActionTarget, IActionAICombat, ICombatEffectContainer
{
    /// <summary>
    /// Factor applied both to the animator's global speed by PlayAntic and to Move's timers while
    /// the antic plays.
    /// </summary>
    [SerializeField] protected float m_anticSpeed = 0.15f;
    [SerializeField] protected string m_animation = "Dash";
    [SerializeField] protected CombatSource m_combatSource;
    [SerializeField] protected float m_distance = 5.0f;
    /// <summary>
    /// Maps time progress from 0 to 1 onto a distance fraction, which is clamped to 0 to 1 before
    /// it is scaled by m_distance.
    /// </summary>
    [SerializeField] protected AnimationCurve m_moveCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    [SerializeField] protected int m_moveStartFrame = 0;
    /// <summary>
    /// Frame counts are read at a fixed 30 per second, so the default 20 frames of movement take
    /// about 0.667 s.
    /// </summary>
    [SerializeField] protected int m_moveFrames = 20;
    [SerializeField] protected bool m_isBlockable = true;
    [SerializeField] protected bool m_isInterceptable = true;
    /// <summary>
    /// Widens the target cast to this multiple of the agent radius.
    /// </summary>
    [SerializeField] protected float m_collisionSizeMultiplier = 2.0f;
    [SerializeField] protected Transform m_effects;
    [SerializeField] protected CombatEffectHit m_environmentHitLight;
    [SerializeField] protected CombatEffectHit m_environmentHitHeavy;
    [SerializeField] protected string m_timerId = null;
    [SerializeField] protected bool m_resetInitialTimer = false;
    [SerializeField] protected float m_parryOffset;

    protected Targetable m_targetable;
    protected Targetable m_target;
    protected Vector3 m_direction;
    protected ObstacleAvoidanceType m_obstacleAvoidanceType;
    protected float? m_parryTime = null;
    /// <summary>
    /// Curve distance reached at the last MoveToProgress; Complete resets it so the next dash
    /// starts from zero.
    /// </summary>
    protected float m_lastDistance = 0.0f;
    protected bool m_isPlayingAntic = false;
    protected List<Targetable> m_hitTargets = new List<Targetable>();
    private CombatEffect[] m_cachedCombatEffects;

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
        m_environmentHitLight.Container = this;
        m_environmentHitHeavy.Container = this;

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
        }
        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        m_target = Controller.Target;

        // Normalizing a near-zero vector gives zero, so a target on the actor's XZ spot falls back
        // to the current facing.
        m_direction = (m_target.transform.position - Actor.transform.position);
        m_direction.y = 0.0f;
        m_direction.Normalize();
        if (m_direction.sqrMagnitude < 0.1f)
            m_direction = Actor.transform.forward;

        Actor.transform.rotation = Quaternion.LookRotation(m_direction);

        // The agent is stopped so pathfinding does not fight Move, and the avoidance type is saved
        // for Complete to restore.
        NavMeshAgent.SetDestination(Actor.transform.position);
        NavMeshAgent.isStopped = true;
        m_obstacleAvoidanceType = NavMeshAgent.obstacleAvoidanceType;
        NavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

        AnimatorProxy animatorProxy = Animator;
        if (animatorProxy != null)
        {
            animatorProxy.Trigger(m_animation);
            // Leaving the dash state completes the action.
            animatorProxy.SetStateExitedDelegate(m_animation, OnAnimationExit);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }

        // StopAllCoroutines in Complete ends this early if the animation finishes first.
        StartCoroutine(Move());

        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animatorProxy = Animator;

        if (animatorProxy != null)
        {
            animatorProxy.SetStateExitedDelegate(m_animation, null);
            animatorProxy.ResetTrigger(m_animation);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        // While the action is moving into combat, AIManager is not told about the attack.
        // Otherwise it learns whether anything was hit and schedules the next attack time.
        bool isTransitioningToCombat = CombatUtils.IsTransitioningToCombat(this);
        if (!isTransitioningToCombat)
        {
            AIManager.Instance.OnCombatantMeleeAttack(m_target, Controller, m_hitTargets.Count > 0);
            AIManager.Instance.TriggerNextAttackTime(m_target, Controller);
        }
        m_hitTargets.Clear();

        NavMeshAgent.obstacleAvoidanceType = m_obstacleAvoidanceType;
        OnParryWindowClose();
        m_lastDistance = 0.0f;
        // The speed is reset here because StopAllCoroutines below stops PlayAntic before it can
        // restore it.
        if (m_isPlayingAntic && animatorProxy != null)
            animatorProxy.SetGlobalSpeed(1.0f);
        m_isPlayingAntic = false;

        StopAllCoroutines();

        base.Complete();
    }

    private IEnumerator Move()
    {
        //wait any start up frames
        float timer = 0.0f;
        // Start delay in seconds; the default of 0 frames skips the wait entirely.
        float moveStartTime = m_moveStartFrame / 30.0f;
        while (timer < moveStartTime)
        {
            float dt = Time.deltaTime;
            // Time advances by the same factor PlayAntic gives the animator, so the dash keeps
            // pace with the slowed animation.
            if (m_isPlayingAntic)
                dt *= m_anticSpeed;

            timer += dt;
            yield return null;
        }
        //reset timer
        timer -= moveStartTime;

        //do the movement
        float moveTime = m_moveFrames / 30.0f;
        // The timer keeps any overshoot of the start delay. For example, with 3 start frames (0.1
        // s) and the timer at 0.11 s, movement begins 0.01 s in.
        while (timer < moveTime)
        {
            float moveProgress = Mathf.Clamp01(timer / moveTime);
            MoveToProgress(moveProgress);

            float dt = Time.deltaTime;
            if (m_isPlayingAntic)
                dt *= m_anticSpeed;

            timer += dt;
            yield return null;
        }
        // The loop exits before progress reaches 1, so this final call makes sure the full curve
        // distance is covered.
        MoveToProgress(1.0f);
    }

    private void MoveToProgress(float a_progress)
    {        
        // With m_distance 5 and the default ease-in-out curve, progress 0.5 gives 0.5 times 5 =
        // 2.5; if the last distance was 2.0, this step is 0.5.
        float distance = Mathf.Clamp01(m_moveCurve.Evaluate(a_progress)) * m_distance;

        float delta = (distance - m_lastDistance);
        if (delta != 0.0f)
        {            
            NavMeshHit navMeshHit;
            
            NavMeshAgent navMeshAgent = NavMeshAgent;
            // A navmesh obstacle within the step posts an environment hit on the actor itself. The
            // hit is heavy if a sphere cast on layer mask 1 also hits within the step plus the
            // agent radius, and light otherwise. The step is then clipped to the hit distance.
            if (navMeshAgent.Raycast(navMeshAgent.transform.position + m_direction * (delta), out navMeshHit))
            {
                RaycastHit raycastHit;                
                if (Physics.SphereCast(Targetable.AimTransform.position, Targetable.Radius, m_direction, out raycastHit, delta + navMeshAgent.radius, 1))
                    Actor.PostStimulus(new StimulusHit(m_environmentHitHeavy, -m_direction));
                else
                    Actor.PostStimulus(new StimulusHit(m_environmentHitLight, -m_direction));
                delta = navMeshHit.distance;

                // An infinite hit distance is treated as no movement.
                if (delta == float.PositiveInfinity ||
                    delta == float.NegativeInfinity)
                    delta = 0.0f;
            }

            Targetable targetable = Targetable;

            // Collects targetables in a cast over the possibly clipped step; each new one gets
            // this action's combat effects once.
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
       
            Vector3 move = m_direction * delta;
            // Moves through the agent so the step stays on the navmesh.
            navMeshAgent.Move(move);
        }
        // Stores the unclipped curve distance, so a clipped step is not made up on later frames.
        m_lastDistance = distance;
    }

    /// <summary>
    /// Rejects inactive, hidden or dead targetables and any already hit during this dash.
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

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Only events from the dash state control the parry window and the antic.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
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
    /// Opens only against the player's targetable, recording the time and raising the "parry"
    /// attach node by m_parryOffset.
    /// </summary>
    private void OnParryWindowOpen()
    {
        if (m_target != Player.Instance.PlayerController.Targetable)
            return;

        m_parryTime = Time.time;
        CombatUtils.StartMeleeEffect(EffectSet, Model, false);
        Model.FindAttachNode("parry").localPosition += new Vector3(0.0f, m_parryOffset, 0.0f);
    }

    /// <summary>
    /// Undoes the open and does nothing if the window never opened, so Complete can always call it.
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

    #region IActionCondition

    public int CheckCost
    {
        get { return 50; }
    }

    /// <summary>
    /// Allows the dash only when there is a target and NavMeshAgent.Raycast finds the straight
    /// navmesh line to it unobstructed.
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
                // object when that is unset, and not refreshed afterwards.
                m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    #endregion ICombatEffectContainer
}
