/*
 * Runs one AI dash attack from start to finish. Begin turns the actor toward the controller's
 * target on the horizontal plane and stops the NavMeshAgent's own path-following. It then triggers
 * the move animation, hooks animator exit delegates and animation events, and starts the Move
 * coroutine. Move waits, then pushes the agent along m_moveCurve, applying combat effects to
 * enemies it touches, and triggers the move-end animation. Leaving the attack state schedules
 * OnAttackComplete after m_attackLoopDuration, which triggers attack-end, and leaving that state
 * calls Complete, which unhooks everything, restores the agent and resets the per-dash state.
 */
using UnityEngine;
using System.Linq;

public class ActionDashOrcKing : Fentera.Action, IActionCondition, IActionTarget, IActionAICombat, ICombatEffectContainer
{
    /// <summary>
    /// Root whose child CombatEffect components CombatEffects gathers; when unset, this object's
    /// transform is used.
    /// </summary>
    [SerializeField] private Transform m_effects;
    /// <summary>
    /// Hit posted to this actor itself when the dash passes through an ally; Start points its
    /// Container at this action.
    /// </summary>
    [SerializeField] private CombatEffectHit m_allyHit;
    /// <summary>
    /// Frames, at 30 per second, to wait before moving; for example 15 gives 0.5 seconds of game
    /// time.
    /// </summary>
    [SerializeField] private int m_moveStartFrame;
    [SerializeField] private string m_timerId;
    [SerializeField] private bool m_resetInitialTimer;

    /// <summary>
    /// Factor applied to both the animator's global speed and Move's timer while an antic plays, so
    /// the two stay in step.
    /// </summary>
    [SerializeField] private float m_anticSpeed = 0.15f;
    [SerializeField] private string m_animationMove = "DashMove";
    [SerializeField] private string m_animationMoveEnd = "DashMoveEnd";
    [SerializeField] private string m_animationAttack = "DashAttack";
    [SerializeField] private string m_animationAttackEnd = "DashAttackEnd";
    [SerializeField] private float m_distance = 5.0f;
    [SerializeField] private AnimationCurve m_moveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    /// <summary>
    /// Length of the move in frames at 30 per second; 20 frames is about 0.667 seconds.
    /// </summary>
    [SerializeField] private int m_moveFrames = 20;
    [SerializeField] private float m_attackLoopDuration = 2.0f;
    
    [SerializeField] private bool m_isBlockable = true;
    [SerializeField] private bool m_isInterceptable = true;

    private Targetable m_targetable;
    private Targetable m_target;
    private Vector3 m_direction;
    private UnityEngine.AI.ObstacleAvoidanceType m_obstacleAvoidanceType;
    /// <summary>
    /// Null until a parry window opens for the player; a value means a melee effect was started and
    /// Complete must stop it.
    /// </summary>
    private float? m_parryTime;
    /// <summary>
    /// Curve distance reached by the previous MoveToProgress call, so each call moves only the
    /// difference; reset in Complete.
    /// </summary>
    private float m_lastDistance;
    private bool m_isPlayingAntic;
    private bool m_wasBlockable;
    private CombatEffect[] m_cachedCombatEffects;
    /// <summary>
    /// Every targetable touched during this dash, allies included, so each is handled once; its
    /// count tells AIManager whether anything was hit.
    /// </summary>
    private System.Collections.Generic.List<Targetable> m_hitTargets = new System.Collections.Generic.List<Targetable>();
    /// <summary>
    /// These accessors call GetComponent on each use; only the Targetable is cached.
    /// </summary>
    private AIController Controller { get { return Actor.GetComponent<AIController>(); } }
    private AnimatorProxy Animator { get { return Controller.Animator; } }
    private UnityEngine.AI.NavMeshAgent NavMeshAgent { get { return Actor.GetComponent<UnityEngine.AI.NavMeshAgent>(); } }
    private Targetable Targetable { get { return m_targetable; } }

    protected override void Start()
    {
        base.Start();

        m_allyHit.Container = this;
        if (string.IsNullOrEmpty(m_timerId) == false)
        {
            CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer == false ? float.MinValue : Time.time);
        }

        // Cached once here; Targetable and Source read this field, so Start must run before Begin.
        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (base.Begin() == false)
        {
            return false;
        }

        // Begin relies on the controller having a target; Check refuses when it has none.
        m_target = Controller.Target;
        m_direction = m_target.transform.position - Actor.transform.position;
        // Flattening before normalizing keeps the dash and the facing horizontal even when the
        // target is higher or lower.
        m_direction.y = 0;
        m_direction.Normalize();
        Actor.transform.rotation = Quaternion.LookRotation(m_direction);

        // Pinning the destination to the current spot and stopping the agent keeps path-following
        // from competing with the manual Move calls.
        this.NavMeshAgent.SetDestination(this.Actor.transform.position);
        this.NavMeshAgent.isStopped = true;
        
        // Saved so Complete can put it back after the dash has run with avoidance off.
        m_obstacleAvoidanceType = this.NavMeshAgent.obstacleAvoidanceType;
        this.NavMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
        
        AnimatorProxy animator = this.Animator;
        if (animator != null)
        {
            animator.Trigger(m_animationMove);
            // These delegates drive the rest of the sequence: leaving the attack state schedules
            // OnAttackComplete, and leaving attack-end ends the action.
            animator.SetStateExitedDelegate(m_animationAttack, new AnimatorProxy.AnimationExitedDelegate(this.OnAnimationAttackExit));
            animator.SetStateExitedDelegate(m_animationAttackEnd, new AnimatorProxy.AnimationExitedDelegate(this.OnAnimationAttackEndExit));

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            // Unsubscribed in Complete, which keeps repeated dashes from stacking handlers.
            animatorEvents.OnAnimationEvent += this.OnAnimationEvent;
        }

        if (string.IsNullOrEmpty(m_timerId) == false)
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }

        this.StartCoroutine(this.Move());

        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animator = this.Animator;
        if (animator != null)
        {
            animator.SetStateExitedDelegate(m_animationAttack, null);
            animator.SetStateExitedDelegate(m_animationAttackEnd, null);
            animator.ResetTrigger(m_animationMove);
            animator.ResetTrigger(m_animationMoveEnd);
            animator.ResetTrigger(m_animationAttackEnd);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= this.OnAnimationEvent;
        }

        // AIManager is told only when the action is not handing over to combat; the hit flag
        // counts allies as well as enemies.
        bool isTransitioningToCombat = CombatUtils.IsTransitioningToCombat(this);
        if (isTransitioningToCombat == false)
        {
            AIManager.Instance.OnCombatantMeleeAttack(m_target, Controller, m_hitTargets.Count > 0);
            AIManager.Instance.TriggerNextAttackTime(m_target, Controller, false);
        }
        // Cleared only after the count has been read above.
        m_hitTargets.Clear();

        this.NavMeshAgent.obstacleAvoidanceType = m_obstacleAvoidanceType;

        // Must run before m_parryTime is nulled, since it checks that value to decide whether to
        // stop the melee effect.
        this.OnParryWindowClose();

        m_parryTime = null;
        m_lastDistance = 0.0f;
        // PlayAntic is stopped below and would never restore the speed, so it is reset here if an
        // antic was still running.
        if (m_isPlayingAntic && animator != null)
            animator.SetGlobalSpeed(1.0f);
        m_isPlayingAntic = false;
        m_wasBlockable = false;

        // Stops Move and PlayAntic; CancelInvoke drops a pending OnAttackComplete so it cannot
        // fire after the action ends.
        this.StopAllCoroutines();
        this.CancelInvoke();

        base.Complete();
    }
    
    private System.Collections.IEnumerator Move()
    {
        float timer = 0.0f;
        // At 30 frames per second; while an antic plays each frame adds only dt times
        // m_anticSpeed, e.g. 1/60 s × 0.15 = 0.0025 s.
        float moveStartTime = m_moveStartFrame / 30.0f;
        while (timer < moveStartTime)
        {
            float dt = Time.deltaTime;
            if (m_isPlayingAntic)
            {
                dt *= m_anticSpeed;
            }
            timer += dt;

            yield return null;
        }

        bool interrupt = false;

        // Carries the overshoot past the wait into the move so that time is not lost.
        timer -= moveStartTime;

        float moveTime = m_moveFrames / 30.0f;
        while (interrupt == false && timer < moveTime)
        {
            float moveProgress = Mathf.Clamp01(timer / moveTime);
            if (this.MoveToProgress(moveProgress) == false)
            {
                interrupt = true;
            }

            float dt = Time.deltaTime;
            if (m_isPlayingAntic)
            {
                dt *= m_anticSpeed;
            }
            timer += dt;

            yield return null;
        }

        // Snaps to the curve's end so the last fractional frame is still covered; skipped when a
        // wall or an enemy stopped the move.
        if (interrupt == false)
        {
            this.MoveToProgress(1.0f);
        }

        // Move-end is triggered whether the move finished or was cut short.
        this.OnMoveComplete();
    }

    /// <summary>
    /// Returns false when the navmesh blocks this step or an enemy is touched. The curve value is
    /// clamped to 0–1 and scaled by m_distance; e.g. a curve value of 0.5 with distance 5 gives
    /// 2.5, and if the previous call reached 2.0 this step moves 0.5.
    /// </summary>
    private bool MoveToProgress(float a_progress)
    {
        // Attack targets in range of ability
        bool moveComplete = true;
        float moveProgress = Mathf.Clamp01(m_moveCurve.Evaluate(a_progress)) * m_distance;
        float frameDistance = moveProgress - m_lastDistance;
        if (frameDistance != 0.0f)
        {
            UnityEngine.AI.NavMeshHit hit;
            UnityEngine.AI.NavMeshAgent navMeshAgent = this.NavMeshAgent;
            // NavMeshAgent.Raycast reports true when the navmesh edge stops the trace; the step is
            // shortened to the edge distance and the move ends.
            if (navMeshAgent.Raycast(navMeshAgent.transform.position + m_direction * frameDistance, out hit))
            {
                frameDistance = hit.distance;
                moveComplete = false;
            }
            
            Targetable targetable = this.Targetable;

            // Find targets within range of move
            BetterList<Targetable> targets = targetable.EnumerateWithinCast(m_direction, frameDistance, navMeshAgent.radius * 2.0f, navMeshAgent.height, TeamType.All);
            
            for (int i = 0; i < targets.size; i++)
            {
                Targetable target = targets[i];
                if (m_hitTargets.Contains(target) == false)
                {
                    m_hitTargets.Add(target);

                    // Allies do not stop the dash; instead this actor receives m_allyHit with the
                    // dash direction reversed.
                    if (targetable.IsAlly(target) == true)
                    {
                        Actor.PostStimulus(new StimulusHit(m_allyHit, -m_direction, /*block*/false, false));
                    }
                    else
                    {
                        // Enemies receive this action's combat effects and end the move, though
                        // this step's movement still happens below.
                        CombatEffect.Apply(this, new CombatTarget(target), this.Actor.transform);
                        moveComplete = false;
                    }
                }
            }

            Vector3 moveVec = m_direction * frameDistance;
            navMeshAgent.Move(moveVec);
        }
        // Stores the full curve distance even when the step was shortened; the move ends in that
        // case anyway.
        m_lastDistance = moveProgress;

        return moveComplete;
    }

    private void OnMoveComplete()
    {
        this.Animator.Trigger(m_animationMoveEnd);
    }

    private void OnAttackComplete()
    {
        this.Animator.Trigger(m_animationAttackEnd);
    }

    private void OnAnimationAttackExit(AnimatorStateInfo? a_stateInfo)
    {
        // Invoke looks the method up by its name, so renaming OnAttackComplete breaks this without
        // a compile error.
        this.Invoke("OnAttackComplete", m_attackLoopDuration);
    }

    private void OnAnimationAttackEndExit(AnimatorStateInfo? a_stateInfo)
    {
        this.Complete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Events from any state other than the move or attack states are ignored.
        if (a_animatorEvents.IsEventFromState(m_animationMove, a_animationEvent) == false &&
            a_animatorEvents.IsEventFromState(m_animationAttack, a_animationEvent) == false)
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "parry":
                this.OnParryWindowOpen();
                break;

            case "hit":
                this.OnHit();
                break;
            
            case "antic_start":
                this.OnStartAntic();
                break;

            case "antic_stop":
                this.OnStopAntic();
                break;
        }
    }

    /// <summary>
    /// Opens only when the target is the player; the blockable flag is kept so the effect is
    /// stopped with the same setting it was started with.
    /// </summary>
    private void OnParryWindowOpen()
    {
        if (m_target != Player.Instance.PlayerController.Targetable)
        {
            return;
        }

        m_parryTime = Time.time;

        m_wasBlockable = CombatUtils.IsBlockable(this);
        CombatUtils.StartMeleeEffect(this.EffectSet, this.Model, m_wasBlockable);
    }

    private void OnParryWindowClose()
    {
        if (m_parryTime != null)
        {
            CombatUtils.StopMeleeEffect(this.EffectSet, this.Model, m_wasBlockable);
        }
    }

    private void OnHit()
    {
        Transform actorTransform = this.Actor.transform;

        // Applies the effects at the actor's own position, not to a chosen target.
        CombatEffect.Apply(this, new CombatTarget(actorTransform.position), this.Actor.transform);
    }

    private void OnStartAntic()
    {
        m_isPlayingAntic = true;

        // PlayAntic slows the animator, and Move scales its timer by the same m_anticSpeed until
        // antic_stop.
        this.StartCoroutine(this.PlayAntic());
    }

    private void OnStopAntic()
    {
        m_isPlayingAntic = false;
    }

    private System.Collections.IEnumerator PlayAntic()
    {
        this.Animator.SetGlobalSpeed(m_anticSpeed);

        while (m_isPlayingAntic)
        {
            yield return null;
        }

        this.Animator.SetGlobalSpeed(1.0f);
    }

#region IActionCondition implementation

    public int CheckCost
    {
        get
        {
            return 50;
        }
    }

    /// <summary>
    /// Valid only with a target and a clear navmesh raycast from the agent to the target's
    /// position.
    /// </summary>
    public bool Check()
    {
        Targetable target = this.Controller.Target;
        if (target == null)
        {
            return false;
        }

        UnityEngine.AI.NavMeshAgent navMeshAgent = this.NavMeshAgent;
        UnityEngine.AI.NavMeshHit hit;
        if (navMeshAgent.Raycast(target.transform.position, out hit))
        {
            return false;
        }

        return true;
    }

#endregion

#region IActionTarget implementation

    public Targetable Target
    {
        get
        {
            return m_target;
        }
    }

    public bool IsPolite
    {
        get
        {
            return false;
        }
    }

#endregion

#region ICombatEffectContainer implementation

    public Targetable Source
    {
        get
        {
            return this.Targetable;
        }
    }

    public Model Model
    {
        get
        {
            return this.Controller.Model;
        }
    }
    
    public EffectSet EffectSet
    {
        get
        {
            return this.Controller.EffectSet;
        }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get
        {
            return null;
        }
    }

    CombatCategory ICombatEffectContainer.Category
    {
        get
        {
            return CombatCategory.Ability;
        }
    }

    CombatStage ICombatEffectContainer.Stage
    {
        get
        {
            return CombatStage.Start;
        }
    }
    
    public bool IsBlockable
    {
        get
        {
            // Unblockable while the controller's IgnoreHits counter is non-zero.
            return m_isBlockable && this.Controller.IgnoreHits == 0;
        }
    }
    
    public bool IsInterceptable
    {
        get
        {
            return m_isInterceptable;
        }
    }
    
    public bool IgnoreBlock
    {
        get
        {
            return false;
        }
    }
    
    public CombatEffect[] CombatEffects
    {
        get
        {
            // Gathered once and cached; CombatEffect children added later are not seen.
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(m_effects != null ? m_effects : this.transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

#endregion
}
