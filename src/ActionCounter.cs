/*
 * Runs a player's counter as one of three modes, chosen once in Begin: a melee counter against the
 * first enemy in default attack range whose running parry action can be countered, a ranged
 * reflect of an incoming projectile, or a fail animation when neither applies. The mode stored in
 * m_mode then picks the per-frame handler in Process, the cleanup in Complete and the
 * animation-event handler, so every Begin* must set it before anything else reads it. Animation
 * events from the Animator open the transition window, fix the point of no return, start and stop
 * the riposte window, trails and time dilation, and apply the melee hit. Exit callbacks on
 * animator states end the action through Complete, and projectile-owner events can swap the
 * projectile being reflected or end a ranged counter early.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class ActionCounter : Fentera.Action, IActionTransition, IActionResult, IActionTarget, IActionReflect, IActionRepel, IActionMove
{
    /// <summary>
    /// Set by BeginNone, BeginMelee or BeginRanged; Process, Complete, OnAnimationEvent and
    /// Repellent all switch on it.
    /// </summary>
    private CounterMode             m_mode;
    /// <summary>
    /// Melee counter picked in BeginMelee; it supplies timings in frames, curves, animation names,
    /// ranges and effects for the whole melee run.
    /// </summary>
    private PlayerCombatCounter     m_counter;
    private PlayerCombatReflect     m_reflect;
    private Targetable              m_target;
    /// <summary>
    /// Parry action of the target being countered, cleared by CancelCounter; it stays null outside
    /// melee mode.
    /// </summary>
    private IActionParry            m_action;
    private ICombatEffectContainer  m_actionContainer;
    private CombatProxyProjectile   m_projectile;
    private ICombatProjectileOwner  m_projectileOwner;
    /// <summary>
    /// Flat unit vector toward the target (melee) or against the projectile's forward (ranged);
    /// ProcessMelee refreshes it each frame until the point of no return.
    /// </summary>
    private Vector3                 m_direction;
    /// <summary>
    /// Direction of the primary move, fixed in BeginMelee and reversed for a push-back that must
    /// back away; unlike m_direction it is not refreshed each frame.
    /// </summary>
    private Vector3                 m_moveDirection;
    private Vector3                 m_moveFrom;
    /// <summary>
    /// Total length of the primary move in world units; MoveToProgress spreads it along LerpCurve.
    /// </summary>
    private float                   m_distanceToTravel;
    /// <summary>
    /// Distances already applied by the primary and secondary moves, kept so each frame only moves
    /// by the difference.
    /// </summary>
    private float                   m_lastDistance;
    private float                   m_lastSecondaryDistance;
    /// <summary>
    /// Despite the names, these three hold Time.time stamps at which moving, secondary moving and
    /// turning start.
    /// </summary>
    private float                   m_moving;
    private float                   m_secondaryMoving;
    private float                   m_turning;
    /// <summary>
    /// Signed angle from the actor's forward to the facing direction when the counter began;
    /// TurnToProgress uses its sign and size.
    /// </summary>
    private float                   m_turningAngle;
    /// <summary>
    /// Latched by a "transition" animation event and cleared by the Complete* methods; exposed as
    /// CanTransition.
    /// </summary>
    private bool                    m_canTransition;
    /// <summary>
    /// True only after a melee hit landed on a target; exposed as Result.
    /// </summary>
    private bool                    m_result;
    /// <summary>
    /// Whether a weapon or shield trail is on, so CompleteMelee can stop one left running.
    /// </summary>
    private bool                    m_trail;
    /// <summary>
    /// Once true, melee tracking and turning stop and OnPointOfNoReturn has already checked range;
    /// BeginNone sets it at once.
    /// </summary>
    private bool                    m_hasReachedPointOfNoReturn;
    private PlayerController        m_controller;
    /// <summary>
    /// Copied from the countered parry action's IsPushBack; a push-back uses a fixed counter, skips
    /// target tracking and may move the actor away.
    /// </summary>
    private bool                    m_isPushBack;
    /// <summary>
    /// Set once the reflect impact animation has been triggered; ProcessRanged then does nothing
    /// more.
    /// </summary>
    private bool                    m_reflectSwingTriggered;
    /// <summary>
    /// Time.time after which ProcessRanged forces the impact animation if no reflect or defend
    /// arrived first.
    /// </summary>
    private float                   m_reflectFailedTime;

    public ActionCounter ()
    {
    }

    // ActionCounter

    public Targetable Targetable
    {
        // Looked up with GetComponent on each access rather than cached.
        get
        {
            return Actor.GetComponent<Targetable>();
        }
    }

    public CounterMode Mode
    {
        get
        {
            return m_mode;
        }
    }

    public PlayerCombatCounter Counter
    {
        get
        {
            return m_counter;
        }
    }

    /// <summary>
    /// Reads m_controller, which is only set in Start, so it needs Start to have run.
    /// </summary>
    public bool CanRiposte
    {
        get
        {
            return m_controller.Riposte;
        }
    }

    private PlayerController Controller
    {
        get
        {
            // Looked up on each access, unlike m_controller cached in Start; Animator goes through
            // this lookup too.
            return Actor.GetComponent<PlayerController>();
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

    /// <summary>
    /// Caches the PlayerController that Begin, Process and the event handlers use through
    /// m_controller.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_controller = Actor.GetComponent<PlayerController>();
    }

    /// <summary>
    /// Resets the riposte state and all per-run fields first, because one instance is reused and
    /// values from the last counter would otherwise leak into mode choice, results and cleanup.
    /// </summary>
    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        m_controller.Riposte = false;
        m_controller.RiposteTarget = null;
        m_controller.RiposteAttack = null;
        m_canTransition = false;
        m_isPushBack = false;
        m_counter = null;
        m_reflect = null;
        m_target = null;
        m_projectile = null;
        m_result = false;
        m_hasReachedPointOfNoReturn = false;

        // find a target to counter in range

        {
            Targetable bestTarget = null;
            Targetable targetable = Targetable;
            // Only enemy teams within the combat's default attack range are considered.
            BetterList<Targetable> targetables = targetable.EnumerateWithinRadius(m_controller.Combat.DefaultAttackRange, targetable.GetEnemyTeams());

            // The first listed target with a counterable parry wins; targets are not ranked by
            // distance or angle.
            for (int i = 0; i < targetables.size; i++)
            {
                Targetable target = targetables[i];
                IActionParry action = GetAction(target);
                if (action != null)
                {
                    m_isPushBack = action.IsPushBack;

                    bestTarget = target;
                    break;
                }
            }

            // Zeroes the locomotion parameters and move flags so the counter animation does not
            // blend with walking or running.
            Animator animator = Animator.Animator;
            if (animator != null)
            {
                animator.SetFloat("Out", 0.0f);
                animator.SetFloat("OutWalkRun", 0.0f);
                animator.SetBool("Move", false);
                animator.SetBool("MoveMove", false);

                AnimatorMove animatorMove = animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    // Root motion from the animator is applied through OnDeltaMove; Complete
                    // removes this handler.
                    animatorMove.OnMove += OnDeltaMove;
                }
            }

            // Resets the combat's last-attack record whatever mode follows.
            m_controller.Combat.ResetLastAttack();

            if (bestTarget != null)
            {
                m_target = bestTarget;
                return BeginMelee();
            }

            var projectileOwner = m_controller.ProjectileOwnerToReflect;

            // A projectile owner alone is enough for a ranged counter; without one, the projectile
            // must exist and not be expiring.
            if (projectileOwner != null || (m_controller.ProjectileToReflect != null && m_controller.ProjectileToReflect.IsExpiring == false))
            {
                m_projectileOwner = projectileOwner;
                m_projectile = m_controller.ProjectileToReflect;
                return BeginRanged();
            }

            // Neither a parry to counter nor a projectile to reflect was found, so the fail
            // animation plays.
            return BeginNone();
        }
    }

    /// <summary>
    /// Each mode's handler runs only when the base action's Process succeeds; an unknown mode
    /// throws.
    /// </summary>
    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        switch (m_mode)
        {
            case CounterMode.None:
                return ProcessNone();

            case CounterMode.Melee:
                return ProcessMelee();

            case CounterMode.Ranged:
                return ProcessRanged();

            default:
                throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Called by the action system or from callbacks here (animation exits and a cancelled
    /// projectile); it drops pending invokes and the root-motion handler before the per-mode
    /// cleanup.
    /// </summary>
    public override void Complete()
    {
        CancelInvoke ();

        AnimatorProxy animator = Animator;
        if (animator.Animator != null)
        {
            AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
            if (animatorMove != null)
            {
                animatorMove.OnMove -= OnDeltaMove;
            }
        }

        switch (m_mode)
        {
            case CounterMode.None:
                CompleteNone();
                break;

            case CounterMode.Melee:
                CompleteMelee();
                break;

            case CounterMode.Ranged:
                CompleteRanged();
                break;

            default:
                throw new System.NotSupportedException();
        }

        // Runs after CompleteMelee has put the global animator speed back to 1, so stopping a
        // HitPause halfway does not leave the animator frozen.
        StopAllCoroutines();

        base.Complete();
    }

    // None

    private bool BeginNone()
    {
        // Sets the point of no return at once, so HasReachedPointOfNoReturn reports true for the
        // whole fail animation; OnFailAnimationExit then ends the action.
        m_mode = CounterMode.None;

        AnimatorProxy animator = Animator;

        // The fail animation is scaled by the controller's current attack speed, like the other
        // modes.
        int id = UnityEngine.Animator.StringToHash("AttackSpeed");
        animator.SetFloat(id, m_controller.CalculateAttackSpeed());

        animator.Trigger("CounterFail");
        animator.SetStateExitedDelegate("CounterFail", OnFailAnimationExit);
        
        {
            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        m_hasReachedPointOfNoReturn = true;

        return true;
    }

    // Melee

    private bool BeginMelee()
    {
        // Fetches the parry action again from m_target; Begin found it non-null just before, so
        // Container and later calls have an action to use.
        m_mode = CounterMode.Melee;

        m_action = GetAction(m_target);
        m_actionContainer = m_action.Container;

        Targetable targetable = Targetable;

        // The direction is measured between aim transforms and flattened to the ground plane
        // before normalising.
        m_direction = m_target.AimTransform.position - targetable.AimTransform.position;
        m_direction.y = 0.0f;
        m_direction.Normalize();
        m_moveDirection = m_direction;

        // QuickAngle's result is given a sign by which side of the actor's right vector the target
        // lies on: a target on the left gives a negative angle, which GetNextCounter uses to
        // choose the counter.
        float angle = MathUtils.QuickAngle(Actor.transform.forward, m_direction);

        if (Vector3.Dot(Actor.transform.right, m_direction) < 0.0f)
        {
            angle = -angle;
        }

        // A push-back always uses CounterPushedBack; otherwise the counter is chosen by angle and
        // by whether the parry can be paused.
        if (m_isPushBack)
        {
            m_counter = m_controller.Combat.CounterPushedBack;
        }
        else
        {
            m_counter = m_controller.Combat.GetNextCounter(angle, m_action.CanBePaused);
        }

        m_counter.Use();

        // Tells the countered parry action it has been countered, passing the counter's
        // PauseTarget, and notifies the AI manager.
        m_action.Counter(m_counter.PauseTarget);
        AIManager.Instance.OnTargetableCounter(targetable, 1f, m_isPushBack);

        // A parry effect plays only when the source info has a non-empty ParryEffectSuffix; the
        // counter's CombatSource picks the weapon (Primary) or shield (Secondary), and any other
        // source plays nothing. A suffix "Metal" would trigger "parryMetal".
        if (m_actionContainer != null)
        {
            CombatSourceInfo sourceInfo = m_actionContainer.CombatSourceInfo;

            if (sourceInfo != null && !string.IsNullOrEmpty(sourceInfo.ParryEffectSuffix))
            {
                Equipment equipment = null;

                switch (m_counter.CombatSource)
                {
                    case CombatSource.Primary:
                        equipment = m_controller.Inventory.Weapon;
                        break;

                    case CombatSource.Secondary:
                        equipment = m_controller.Inventory.Shield;
                        break;
                }

                if (equipment != null)
                {
                    equipment.EffectSet.Trigger("parry" + sourceInfo.ParryEffectSuffix, equipment.Model, null, EffectController.EffectChannel.None);
                }
            }
        }

        // Starts at the actor's own position, so with no need to close in and no push-back the
        // move distance is zero.
        Vector3 idealPosition = Actor.transform.position;

        float currentDistance = Vector3.Distance(targetable.transform.position, m_target.transform.position);
        float idealDistance = m_counter.IdealSeparation;

        // When farther than IdealSeparation, the goal is that far short of the target: current 5
        // and ideal 2 give a goal 2 units before the target, about 3 units of travel. A push-back
        // always targets that spot, and if the actor is already closer than ideal, m_moveDirection
        // is reversed so it steps back.
        if (idealDistance < currentDistance || m_isPushBack)
        {
            idealPosition = m_target.transform.position - (m_direction * idealDistance);

            if (m_isPushBack && idealDistance > currentDistance)
            {
                m_moveDirection = m_moveDirection * -1.0f;
            }
        }

        // Stored as an unsigned length; which way to move comes from m_moveDirection.
        m_distanceToTravel = Vector3.Distance(Actor.transform.position, idealPosition);

        // Stops the nav agent's own pathing so only the scripted Move calls and root motion place
        // the actor during the counter.
        BeginCommonNavMesh();

        {
            AnimatorProxy animator = Animator;

            int id = UnityEngine.Animator.StringToHash("AttackSpeed");
            animator.SetFloat(id, m_controller.CalculateAttackSpeed());

            animator.Trigger(m_counter.Animation);
            // Exiting the counter animation reports through OnAnimationExit; when an end animation
            // exists, its exit goes to OnAnimationEndExit and finishes the action instead.
            animator.SetStateExitedDelegate(m_counter.Animation, OnAnimationExit);

            if (string.IsNullOrEmpty (m_counter.AnimationEnd) == false)
            {
                animator.SetStateExitedDelegate(m_counter.AnimationEnd, OnAnimationEndExit);
            }

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        // Frame counts are turned into seconds at 30 frames per second: a MoveStartFrame of 6
        // starts the move 0.2 s after Begin.
        m_moving = Time.time + (m_counter.MoveStartFrame / 30.0f);
        m_secondaryMoving = Time.time + (m_counter.SecondaryMoveStartFrame / 30.0f);
        m_turning = Time.time + (m_counter.TurnStartFrame / 30.0f);
        // Remembered start position; ProcessMelee measures the distance still to close from here,
        // not from the actor's current position.
        m_moveFrom = Actor.transform.position;

        Vector3 facingDirection;
        Vector3 flatDirection = new Vector3(m_direction.x, 0.0f, m_direction.z);
        facingDirection = flatDirection.normalized;

        // Signed starting turn angle, found the same way as the counter-choice angle, for
        // TurnToProgress.
        m_turningAngle = MathUtils.QuickAngle(Actor.transform.forward, facingDirection);

        if (Vector3.Dot(Actor.transform.right, facingDirection) < 0.0f)
        {
            m_turningAngle = -m_turningAngle;
        }

        return true;
    }

    // Ranged

    private bool BeginRanged()
    {
        m_mode = CounterMode.Ranged;

        // The owner's projectile transform is preferred when an owner exists; otherwise the
        // projectile's own transform is used.
        Transform t = null;

        if (m_projectileOwner != null)
        {
            t = m_projectileOwner.ProjectileTransform;
        }
        else
        {
            t = m_projectile.transform;
        }

        // Faces opposite to the projectile's forward, i.e. toward where it comes from.
        m_direction = -t.forward;

        float angle = MathUtils.QuickAngle(Actor.transform.forward, m_direction);

        if (Vector3.Dot(Actor.transform.right, m_direction) < 0.0f)
        {
            angle = -angle;
        }

        // The reflect move is chosen by the signed angle, found the same way as in BeginMelee.
        m_reflect = m_controller.Combat.GetNextReflect(angle);
        m_reflect.Use();

        // Owner events let a sooner-hitting projectile take over (OnProjectileEngaged) or end the
        // counter when the owner cancels (OnProjectileCancelled); CompleteRanged removes them.
        if (m_projectileOwner != null)
        {
            m_projectileOwner.OnProjectileCancelled += OnProjectileCancelled;
            m_projectileOwner.OnProjectileEngaged += OnProjectileEngaged;
            m_projectileOwner.OnProjectileDisengaged += OnProjectileDisengaged;
        }

        if (m_projectile != null)
        {
            m_projectile.Reflect(Targetable);
        }

        BeginCommonNavMesh();

        {
            AnimatorProxy animator = Animator;

            int id = UnityEngine.Animator.StringToHash("AttackSpeed"); 
            animator.SetFloat(id, m_controller.CalculateAttackSpeed());

            animator.Trigger(m_reflect.Animation);
            // The action ends when the state named after the reflect animation plus "Out" exits; a
            // reflect animation "Reflect" waits on "ReflectOut".
            animator.SetStateExitedDelegate(m_reflect.Animation + "Out", OnRangedAnimationExit);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        m_turning = Time.time + (m_reflect.TurnStartFrame / 30.0f);
        m_turningAngle = MathUtils.QuickAngle(Actor.transform.forward, m_direction);

        if (Vector3.Dot(Actor.transform.right, m_direction) < 0.0f)
        {
            m_turningAngle = -m_turningAngle;
        }

        m_reflectSwingTriggered = false;
        // With a ProjectileReflectTime of 0.5, ProcessRanged forces the impact 0.7 s after Begin
        // unless OnReflect or OnDefend triggers it first.
        m_reflectFailedTime = Time.time + m_controller.ProjectileReflectTime + 0.2f;

        return true;
    }

    // Common

    private void BeginCommonNavMesh()
    {
        // Setting the destination to the current position and stopping the agent keeps it from
        // pathing away, while NavMeshAgent.Move can still shift it.
        NavMeshAgent.SetDestination(Actor.transform.position);
        NavMeshAgent.isStopped = true;
    }

    /// <summary>
    /// A failed counter needs no per-frame work; its animation exit ends it.
    /// </summary>
    private bool ProcessNone()
    {
        return true;
    }

    // Melee

    private bool ProcessMelee()
    {
        // Before the point of no return, and never for a push-back, the counter keeps tracking a
        // moving target: direction and distance are recomputed each frame.
        if (m_target != null && m_isPushBack == false && m_hasReachedPointOfNoReturn == false)
        {
            Targetable targetable = Targetable;

            m_direction = m_target.AimTransform.position - targetable.AimTransform.position;
            m_direction.y = 0.0f;
            m_direction.Normalize();

            float currentDistance = Vector3.Distance(m_moveFrom, m_target.transform.position);
            float idealDistance = m_counter.IdealSeparation;

            if (idealDistance < currentDistance)
            {
                // The travel is capped by the gap between attack range and ideal separation: range
                // 4, separation 1.5 and a current distance of 6 give min(4.5, 2.5) = 2.5.
                m_distanceToTravel = Mathf.Min(currentDistance - idealDistance, m_controller.Combat.DefaultAttackRange - m_counter.IdealSeparation);
            }
        }

        // Progress runs from 0 at m_moving to 1 after MoveFrames / 30 seconds and is clamped at
        // both ends.
        float moveTime = m_counter.MoveFrames / 30.0f;
        float moveProgress =  Mathf.Clamp01((Time.time - m_moving) / moveTime);
        
        // The primary move uses m_moveDirection fixed at Begin, while the secondary move and the
        // turn use the refreshed m_direction.
        MoveToProgress(moveProgress);

        float secondaryMoveTime = m_counter.SecondaryMoveFrames / 30.0f;
        float secondaryMoveProgress = Mathf.Clamp01((Time.time - m_secondaryMoving) / secondaryMoveTime);

        SecondaryMoveToProgress(secondaryMoveProgress);

        // Turning stops at the point of no return, leaving the actor facing where it was then; a
        // TurnFrames of zero snaps straight to the facing.
        if (m_hasReachedPointOfNoReturn == false)
        {
            float turnTime = m_counter.TurnFrames / 30.0f;
            float turnProgress = turnTime > 0.0f ? Mathf.Clamp01((Time.time - m_turning) / turnTime) : 1.0f;

            TurnToProgress(turnProgress);
        }

        {
            // Attack speed is pushed to the animator every frame so changes during the counter
            // take effect.
            int id = UnityEngine.Animator.StringToHash("AttackSpeed");
            Animator.SetFloat(id, m_controller.CalculateAttackSpeed());
        }

        return true;
    }

    // Ranged

    private bool ProcessRanged()
    {
        // After the impact has been triggered, the actor neither turns nor checks the deadline any
        // longer.
        if (m_reflectSwingTriggered)
        {
            return true;
        }

        float turnTime = m_reflect.TurnFrames / 30.0f;
        float turnProgress = turnTime > 0.0f ? Mathf.Clamp01((Time.time - m_turning) / turnTime) : 1.0f;

        TurnToProgress(turnProgress);

        {
            int id = UnityEngine.Animator.StringToHash("AttackSpeed");
            Animator.SetFloat(id, m_controller.CalculateAttackSpeed());
        }

        // Past the deadline the swing is forced, and m_projectile is cleared so CompleteRanged
        // does not cancel its reflect.
        if (Time.time > m_reflectFailedTime)
        {
            Animator.Trigger(m_reflect.Animation + "Impact");
            m_hasReachedPointOfNoReturn = true;
            m_projectile = null;
            m_reflectSwingTriggered = true;
        }

        return true;
    }

    // None

    private void CompleteNone()
    {
        // Clears the transition and point-of-no-return flags and detaches the fail animation's
        // exit callback, trigger and event handler set up in BeginNone.
        m_canTransition = false;
        m_hasReachedPointOfNoReturn = false;

        AnimatorProxy animator = Animator;
        animator.SetStateExitedDelegate("CounterFail", null);
        animator.ResetTrigger("CounterFail");

        {
            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }
    }

    // Melee

    private void CompleteMelee()
    {
        // A target still set here was not dropped at the point of no return, so its parry is told
        // the counter was cancelled if it is still running.
        if (m_target != null)
        {
            CancelCounter();
        }

        // Resets the applied-distance trackers so the next melee counter's incremental moves start
        // from zero.
        m_lastDistance = 0.0f;
        m_lastSecondaryDistance = 0.0f;
        m_canTransition = false;
        m_hasReachedPointOfNoReturn = false;
        
        AnimatorProxy animator = Animator;
        animator.SetStateExitedDelegate(m_counter.Animation, null);
        animator.ResetTrigger(m_counter.Animation);

        if (string.IsNullOrEmpty (m_counter.AnimationEnd) == false)
        {
            animator.SetStateExitedDelegate(m_counter.AnimationEnd, null);
        }

        // Undoes any freeze left by HitPause.
        animator.SetGlobalSpeed(1.0f);
        
        {
            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        if (m_trail)
        {
            OnTrailStop();
        }

        // TimeDilation is looked up on the counter's own GameObject and cancelled in case the
        // "time_dilation" event started it.
        TimeDilation timeDilation = m_counter.GetComponent<TimeDilation>();
        if (timeDilation != null)
        {
            timeDilation.Cancel();
        }
    }

    // Ranged

    private void CompleteRanged()
    {
        // Removes the owner handlers added in BeginRanged before dropping the owner.
        if (m_projectileOwner != null)
        {
            m_projectileOwner.OnProjectileCancelled -= OnProjectileCancelled;
            m_projectileOwner.OnProjectileEngaged -= OnProjectileEngaged;
            m_projectileOwner.OnProjectileDisengaged -= OnProjectileDisengaged;
            m_projectileOwner = null;
        }

        // A projectile still held was never reflected or defended, so its reflect toward this
        // actor is cancelled.
        if (m_projectile != null)
        {
            m_projectile.CancelReflect(Targetable);
            m_projectile = null;
        }

        m_canTransition = false;
        m_hasReachedPointOfNoReturn = false;

        AnimatorProxy animator = Animator;
        animator.SetStateExitedDelegate(m_reflect.Animation + "Out", null);
        animator.ResetTrigger(m_reflect.Animation);
        animator.ResetTrigger(m_reflect.Animation + "Impact");
        // Triggers "BlockEnd" after clearing the reflect and impact triggers.
        animator.Trigger("BlockEnd");

        {
            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        TimeDilation timeDilation = m_reflect.GetComponent<TimeDilation>();
        if (timeDilation != null)
        {
            timeDilation.Cancel();
        }

        // Cleared here so a later ranged counter starts without a triggered swing.
        m_reflectSwingTriggered = false;
    }

    /// <summary>
    /// Moves by the change in curve-driven distance since the last frame. With 3 units to travel
    /// and a clamped curve value of 0.5 the target distance is 1.5; if 1.0 was applied before, the
    /// agent moves 0.5 this frame. Because only the difference is applied, a new m_distanceToTravel
    /// from ProcessMelee takes effect smoothly.
    /// </summary>
    private void MoveToProgress(float a_progress)
    {
        float distance = Mathf.Clamp01(m_counter.LerpCurve.Evaluate(a_progress)) * m_distanceToTravel;
        float change = distance - m_lastDistance;

        if (change != 0.0f)
        {
            Vector3 move = m_moveDirection * change;
            NavMeshAgent.Move(move);
        }

        m_lastDistance = distance;
    }

    /// <summary>
    /// Same incremental scheme for a fixed SecondaryMoveDistance, along m_direction rotated by
    /// SecondaryMoveAngle degrees about the vertical; 90 moves to the actor's right of the target
    /// line.
    /// </summary>
    private void SecondaryMoveToProgress(float a_progress)
    {
        float distance = Mathf.Clamp01(m_counter.SecondaryLerpCurve.Evaluate(a_progress)) * m_counter.SecondaryMoveDistance;
        float change = distance - m_lastSecondaryDistance;

        if (change != 0.0f)
        {
            Quaternion rot = Quaternion.Euler(0.0f, m_counter.SecondaryMoveAngle, 0.0f);
            Vector3 move = rot * m_direction * change;

            NavMeshAgent.Move(move);
        }

        m_lastSecondaryDistance = distance;
    }

    /// <summary>
    /// Turns toward the flattened m_direction, using the signed starting angle to keep turning the
    /// same way round.
    /// </summary>
    private void TurnToProgress(float aProgress)
    {
        Transform transform = Actor.transform;

        Vector3 facingDirection;
        Vector3 flatDirection = new Vector3(m_direction.x, 0.0f, m_direction.z);
        facingDirection = flatDirection.normalized;

        float currentAngle = MathUtils.QuickAngle(transform.forward, facingDirection);

        if (Vector3.Dot(transform.right, facingDirection) < 0.0f)
        {
            currentAngle = -currentAngle;
        }

        // When the current angle's sign differs from the starting turn's, it is remapped so the
        // turn continues in the original direction: a current 10 with a starting -120 becomes -180
        // - 10 = -190.
        if (currentAngle > 0 && m_turningAngle < -0.0f)
        {
            currentAngle = -180 - currentAngle;
        }
        else if (currentAngle < 0 && m_turningAngle > -0.0f)
        {
            currentAngle = 180 - currentAngle;
        }

        if (aProgress < 1.0f)
        {
            // For turns over 60 degrees at the start, the actor rotates each frame by the
            // remaining angle times progress; smaller turns rotate toward the facing at up to 360
            // degrees per second.
            if (Mathf.Abs(m_turningAngle) > 60.0f)
            {
                transform.Rotate(0.0f, currentAngle * aProgress, 0.0f);
            }
            else
            {
                Quaternion lookRotation = Quaternion.LookRotation(facingDirection);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, lookRotation, 360.0f * Time.deltaTime);
            }
        }
        else
        {
            // At full progress the facing is set exactly, removing any leftover error.
            transform.rotation = Quaternion.LookRotation(facingDirection);
        }
    }

    /// <summary>
    /// CounterCancel reaches the parry only while its action is still running; the reference is
    /// cleared either way so a later call does nothing.
    /// </summary>
    private void CancelCounter()
    {
        if (m_action != null && (m_action as Fentera.Action).IsRunning)
        {
            m_action.CounterCancel();
        }

        m_action = null;
    }

    /// <summary>
    /// A cancellation from the owner ends the counter only when no projectile is being reflected; a
    /// held projectile keeps the counter going until it is reflected, defended or times out.
    /// </summary>
    private void OnProjectileCancelled(ICombatProjectileOwner a_owner)
    {
        if (ReferenceEquals(a_owner, m_projectileOwner))
        {
            if (m_projectile == null)
            {
                Complete();
            }
        }
    }

    /// <summary>
    /// Of the engaged projectile and the current one, the counter keeps whichever TestForFutureHit
    /// says reaches this actor first. With a new time of 0.3 and an old one of 0.6, the old
    /// projectile's reflect is cancelled and the new one is reflected; a new projectile that would
    /// not hit (null) is ignored.
    /// </summary>
    private void OnProjectileEngaged(ICombatProjectileOwner a_owner, CombatProxyProjectile a_projectile)
    {
        if (ReferenceEquals(a_owner, m_projectileOwner))
        {
            Targetable targetable = Targetable;

            float? newTime = a_projectile.TestForFutureHit(targetable, true, false);

            float? oldTime = null;

            if (m_projectile != null)
            {
                oldTime = m_projectile.TestForFutureHit(targetable, true, false);
            }

            if (newTime != null)
            {
                if (oldTime == null || newTime.Value < oldTime.Value)
                {
                    if (m_projectile != null)
                    {
                        m_projectile.CancelReflect(targetable);
                    }

                    m_projectile = a_projectile;

                    if (m_projectile != null)
                    {
                        m_projectile.Reflect(targetable);
                    }
                }
            }
        }
    }

    private void OnProjectileDisengaged(ICombatProjectileOwner a_owner, CombatProxyProjectile a_projectile)
    {
    }

    /// <summary>
    /// The exit callback is ignored while layer 0 is still in, or moving into, the "Out" state; a
    /// null state info counts as a real exit.
    /// </summary>
    private void OnRangedAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (a_stateInfo != null)
        {
            Animator animator = Animator.Animator;
            if ((animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0)).IsName(m_reflect.Animation + "Out"))
            {
                return;
            }
        }

        m_canTransition = false;
        OnAnimComplete();
    }

    private void OnRangedImpactAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
    }

    /// <summary>
    /// Marks the point of no return and closes the transition window on leaving the counter
    /// animation, unless layer 0 is still in or entering it.
    /// </summary>
    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (a_stateInfo != null)
        {
            Animator animator = Animator.Animator;
            if ((animator.IsInTransition (0) ? animator.GetNextAnimatorStateInfo (0) : animator.GetCurrentAnimatorStateInfo(0)).IsName(m_counter.Animation))
            {
                return;
            }
        }

        m_hasReachedPointOfNoReturn = true;
        m_canTransition = false;

        // With an end animation, finishing waits for OnAnimationEndExit.
        if (string.IsNullOrEmpty (m_counter.AnimationEnd) == false)
        {
            return;
        }

        OnAnimComplete();
    }

    /// <summary>
    /// Ignored while layer 0 is in, or moving to, either the counter or its end animation.
    /// </summary>
    private void OnAnimationEndExit(AnimatorStateInfo? a_stateInfo)
    {
        if (a_stateInfo != null)
        {
            Animator animator = Animator.Animator;
            AnimatorStateInfo info = animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsName(m_counter.Animation) || info.IsName(m_counter.AnimationEnd))
            {
                return;
            }
        }

        OnAnimComplete();
    }

    /// <summary>
    /// A melee counter with PostStimulii set posts a custom stimulus instead of completing; every
    /// other case calls Complete.
    /// </summary>
    private void OnAnimComplete()
    {
        if (m_mode == CounterMode.Melee && PostStimulii)
        {
            PostCustomStimulus();
        }
        else
        {
            Complete();
        }
    }

    /// <summary>
    /// Ends a failed counter once layer 0 has left and is not entering "CounterFail".
    /// </summary>
    private void OnFailAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (a_stateInfo != null)
        {
            Animator animator = Animator.Animator;
            if ((animator.IsInTransition(0) ? animator.GetNextAnimatorStateInfo(0) : animator.GetCurrentAnimatorStateInfo(0)).IsName("CounterFail"))
            {
                return;
            }
        }

        Complete();
    }

    /// <summary>
    /// Subscribed in each Begin* and removed in each Complete*, so it only sees events while the
    /// counter runs.
    /// </summary>
    private void OnAnimationEvent (AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        switch (m_mode)
        {
            case CounterMode.None:
                OnAnimationEventNone(a_animatorEvents, a_animationEvent);
                break;

            case CounterMode.Melee:
                OnAnimationEventMelee(a_animatorEvents, a_animationEvent);
                break;

            case CounterMode.Ranged:
                OnAnimationEventRanged(a_animatorEvents, a_animationEvent);
                break;

            default:
                throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Only events from the "CounterFail" state are handled. m_counter and m_target are null in
    /// this mode, so the trail cases only toggle m_trail and OnTimeDilation returns before using
    /// its argument.
    /// </summary>
    private void OnAnimationEventNone(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        if (a_animatorEvents.IsEventFromState("CounterFail", a_animationEvent) == false)
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "transition":
                OnTransition();
                break;

            case "ponr":
                OnPointOfNoReturn();
                break;

            case "trail_start":
                OnTrailStart();
                break;

            case "trail_stop":
                OnTrailStop();
                break;

            case "time_dilation":
                OnTimeDilation(m_counter);
                break;
        }
    }

    private void OnAnimationEventMelee(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Events are accepted from the counter animation or its end animation; anything else is
        // ignored.
        if (m_counter == null || (a_animatorEvents.IsEventFromState(m_counter.Animation, a_animationEvent) == false && a_animatorEvents.IsEventFromState(m_counter.AnimationEnd, a_animationEvent) == false))
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "hit":
                OnMeleeHit();
                break;

            // Opens the riposte window the controller exposes as Riposte, naming this target and
            // the counter's riposte attack; "riposte_stop" closes it, as does Begin.
            case "riposte_start":
                m_controller.Riposte = true;
                m_controller.RiposteTarget = m_target;
                m_controller.RiposteAttack = m_counter.RiposteAttack;
                break;

            case "riposte_stop":
                m_controller.Riposte = false;
                m_controller.RiposteTarget = null;
                m_controller.RiposteAttack = null;
                break;

            case "transition":
                OnTransition();
                break;

            case "ponr":
                OnPointOfNoReturn();
                break;

            case "trail_start":
                OnTrailStart();
                break;

            case "trail_stop":
                OnTrailStop();
                break;

            case "time_dilation":
                OnTimeDilation(m_counter);
                break;
        }
    }

    private void OnAnimationEventRanged(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Events are taken from the reflect animation or the "Reflect_Out" state only.
        if (m_reflect == null || (a_animatorEvents.IsEventFromState(m_reflect.Animation, a_animationEvent) == false && a_animatorEvents.IsEventFromState("Reflect_Out", a_animationEvent) == false))
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "transition":
                OnTransition();
                break;

            case "time_dilation":
                OnTimeDilation(m_reflect);
                break;
        }
    }

    /// <summary>
    /// With a target, the counter's effect hits it, the result becomes true, the controller is told
    /// of the counter and a hit pause starts. Without one, the effect is applied at the actor's
    /// position and the result stays false.
    /// </summary>
    private void OnMeleeHit()
    {
        if (m_target != null)
        {
            CombatEffect.Apply(m_counter, new CombatTarget(m_target), Actor.transform);
            m_result = true;
            m_controller.Countered(m_actionContainer, Targetable);

            StartCoroutine (HitPause());
        }
        else
        {
            CombatEffect.Apply(m_counter, new CombatTarget(Actor.transform.position), Actor.transform);
            m_result = false;
        }
    }

    /// <summary>
    /// Latches the transition window open for the rest of the run; only the Complete* methods clear
    /// it.
    /// </summary>
    private void OnTransition()
    {
        if (m_canTransition)
        {
            return;
        }

        m_canTransition = true;
    }

    /// <summary>
    /// At the point of no return the target is checked once: beyond HitRange or outside HitAngle,
    /// the parry is told of the cancel and the target dropped, so the later "hit" event misses.
    /// </summary>
    private void OnPointOfNoReturn()
    {
        m_hasReachedPointOfNoReturn = true;

        if (m_target != null)
        {
            Targetable targetable = Targetable;

            float distance = targetable.Distance(m_target);
            float angle = targetable.Angle(m_target, m_direction);

            if (distance > m_counter.HitRange || angle > m_counter.HitAngle)
            {
                CancelCounter();
                m_target = null;
            }
        }
    }

    /// <summary>
    /// UseShieldForTrail picks the shield over the weapon for the trail effect; an empty TrailStart
    /// only sets the flag.
    /// </summary>
    private void OnTrailStart()
    {
        m_trail = true;

        if (m_counter != null && string.IsNullOrEmpty(m_counter.TrailStart) == false)
        {
            if (m_counter.UseShieldForTrail)
            {
                Shield shield = m_controller.Inventory.Shield;
                shield.EffectSet.Trigger(m_counter.TrailStart, shield.Model, null, EffectController.EffectChannel.None);
            }
            else
            {
                Weapon weapon = m_controller.Inventory.Weapon;
                weapon.EffectSet.Trigger(m_counter.TrailStart, weapon.Model, null, EffectController.EffectChannel.None);
            }
        }
    }

    private void OnTrailStop()
    {
        m_trail = false;

        if (m_counter != null && string.IsNullOrEmpty(m_counter.TrailStop) == false)
        {
            if (m_counter.UseShieldForTrail)
            {
                Shield shield = m_controller.Inventory.Shield;
                shield.EffectSet.Trigger(m_counter.TrailStop, shield.Model, null, EffectController.EffectChannel.None);
            }
            else
            {
                Weapon weapon = m_controller.Inventory.Weapon;
                weapon.EffectSet.Trigger(m_counter.TrailStop, weapon.Model, null, EffectController.EffectChannel.None);
            }
        }
    }

    /// <summary>
    /// Dilation only runs when a target exists, looked up on the given counter's or reflect's
    /// GameObject.
    /// </summary>
    private void OnTimeDilation(MonoBehaviour a_component)
    {
        if (m_target != null)
        {
            TimeDilation dilation = a_component.GetComponent<TimeDilation>();
            if (dilation != null)
            {
                dilation.Process();
            }
        }
    }

    /// <summary>
    /// Freezes the animator for SmallHitPause fixed-update steps, then restores normal speed; a
    /// count of zero or less gives no pause.
    /// </summary>
    private IEnumerator HitPause ()
    {
        Animator.SetGlobalSpeed(0.0f);
        
        int pauseFrames = CombatManager.Instance.SmallHitPause;
        for (int i = 0; i < pauseFrames; ++i)
        {
            yield return new WaitForFixedUpdate();
        }

        Animator.SetGlobalSpeed(1.0f);
    }

    // Static

    public static IActionParry GetAction (Targetable a_target)
    {
        Actor actor = a_target.GetComponent<Actor>();

        if (actor != null)
        {
            IActionParry action = actor.GetRunningAction<IActionParry>();

            if (action != null && action.ParryTime.HasValue && action.CanCounter)
            {
                return action;
            }
        }

        return null;
    }

    public bool CanTransition
    {
        get
        {
            return m_canTransition;
        }
    }

    public bool HasReachedPointOfNoReturn
    {
        get
        {
            return m_hasReachedPointOfNoReturn;
        }
    }

    public bool Result
    {
        get
        {
            return m_result;
        }
    }

    public Targetable Target
    {
        get
        {
            return m_target;
        }
    }

    /// <summary>
    /// Reflecting and defending are only offered in ranged mode; reflecting also needs the combat's
    /// check on the projectile's effect to pass.
    /// </summary>
    public bool CanReflect(CombatProxyProjectile a_projectile)
    {
        return m_mode == CounterMode.Ranged && m_controller.Combat.CheckReflect(a_projectile.Effect, m_controller.Targetable);
    }

    public bool CanDefend(CombatProxyProjectile a_projectile)
    {
        return m_mode == CounterMode.Ranged && m_controller.Combat.Defend > 0;
    }

    /// <summary>
    /// Records the reflect, plays the parry effect as in BeginMelee, and changes the projectile's
    /// targeting flags to allies only.
    /// </summary>
    public void OnReflect(CombatProxyProjectile a_projectile)
    {
        m_controller.Reflected(a_projectile.Effect, Targetable);

        CombatSourceInfo sourceInfo = a_projectile.Effect.CombatSourceInfo;

        if (sourceInfo != null && string.IsNullOrEmpty(sourceInfo.ParryEffectSuffix) == false)
        {
            Equipment equipment = null;

            switch (m_reflect.CombatSource)
            {
                case CombatSource.Primary:
                    equipment = m_controller.Inventory.Weapon;
                    break;

                case CombatSource.Secondary:
                    equipment = m_controller.Inventory.Shield;
                    break;
            }

            if (equipment != null)
            {
                equipment.EffectSet.Trigger("parry" + sourceInfo.ParryEffectSuffix, equipment.Model, null, EffectController.EffectChannel.None);
            }
        }

        a_projectile.CanTargetAllies = true;
        a_projectile.CanTargetEnemies = false;
        a_projectile.CanTargetPlayer = false;
        a_projectile.ReflectOnlyTargetsSource = false;

        // The combo counter rises and the impact swing plays only when the reflected projectile is
        // the one this counter is holding.
        if (a_projectile == m_projectile)
        {
            m_controller.Combat.ComboCounter += 1;
            
            Animator.Trigger(m_reflect.Animation + "Impact");

            m_hasReachedPointOfNoReturn = true;
            m_projectile = null;
            m_reflectSwingTriggered = true;
        }
    }

    /// <summary>
    /// Same as OnReflect without changing targeting or the combo counter.
    /// </summary>
    public void OnDefend(CombatProxyProjectile a_projectile)
    {
        m_controller.Defended(a_projectile.Effect, Targetable);

        CombatSourceInfo sourceInfo = a_projectile.Effect.CombatSourceInfo;

        if (sourceInfo != null && string.IsNullOrEmpty(sourceInfo.ParryEffectSuffix) == false)
        {
            Equipment equipment = null;

            switch (m_reflect.CombatSource)
            {
                case CombatSource.Primary:
                    equipment = m_controller.Inventory.Weapon;
                    break;

                case CombatSource.Secondary:
                    equipment = m_controller.Inventory.Shield;
                    break;
            }

            if (equipment != null)
            {
                equipment.EffectSet.Trigger("parry" + sourceInfo.ParryEffectSuffix, equipment.Model, null, EffectController.EffectChannel.None);
            }
        }

        if (a_projectile == m_projectile)
        {
            Animator.Trigger(m_reflect.Animation + "Impact");

            m_hasReachedPointOfNoReturn = true;
            m_projectile = null;
            m_reflectSwingTriggered = true;
        }
    }

    /// <summary>
    /// A reflected projectile is sent back at its effect's source.
    /// </summary>
    public Targetable GetReflectTarget(CombatProxyProjectile a_projectile)
    {
        return a_projectile.Effect.Source;
    }

    /// <summary>
    /// Applies animator root motion straight to the actor transform: the position delta is added
    /// and the rotation delta applied after the current rotation.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        Transform t = ActorTransform;

        t.SetPositionAndRotation(t.position + a_deltaPosition, t.rotation * a_deltaRotation);
    }

    /// <summary>
    /// A failed counter repels nothing (0); melee and ranged counters report 1.
    /// </summary>
    public int Repellent
    {
        get
        {
            switch (Mode)
            {
                case CounterMode.None:

                    return 0;
            }

            return 1;
        }
    }

    /// <summary>
    /// Always false, whether or not a counter is moving the actor.
    /// </summary>
    public bool Moving
    {
        get
        {
            return false;
        }
    }
}
