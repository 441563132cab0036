using System.Linq;
using Fentera;
using UnityEngine;
using UnityEngine.AI;

#pragma warning disable 0618
/// <summary>
/// Pushes the object based on a given stimulus
/// </summary>
public class ActionHit : Action, IActionMove, IActionTransition, ICombatEffectContainer, IActionRepel
{
    /// <summary>
    /// What direction to face when moving/playing animation
    /// </summary>
    public enum Facing
    {
        Ignore,         ///< Ignore where we are being hit from
        Front,          ///< Always face towards where we are being hit from
        Back,           ///< Always face away from were we are being hit from
        /// <summary>
        /// Compares the actor's current rotation with both facings and picks the closer one; a tie
        /// goes to Front.
        /// </summary>
        FrontOrBack     ///< Face towards or away depending on which is closest
    }
    #region Member Variables

    [SerializeField]
    private float                           m_distance          = 1;    ///< The distance to pushed

    [SerializeField]
    private float                           m_duration          = 0.5f; ///< The duration of the push

    [SerializeField]
    private float                           m_angle;                    ///< The angle to rotate

    [SerializeField]
    private AnimationCurve                  m_translationCurve;         ///< The translation over time

    [SerializeField]
    private AnimationCurve                  m_rotationCurve;            ///< The rotation over time

    [SerializeField]
    private string                          m_animation         = "Hit";    ///< The default animation clip to play

    [SerializeField]
    private string                          m_transitionAnimation   = "Hit_To_Idle";    ///< The transition clip

    [SerializeField]
    private Facing                          m_facing            = Facing.Front;     ///< The direction to face

    [SerializeField]
    protected bool                          m_hitsClearAttacker = true;     ///< Whether or not hits clear the attacker

    [SerializeField]
    protected bool                          m_resetPlayerAttack = true;     ///< Whether or not to reset the player's attack

    [SerializeField]
    private bool                            m_ignoreMoving;                 ///< Whether or not to ignore moving the character

    [SerializeField]
    private bool                            m_ignoreAnimatorMoving;         ///< Whether or not to ignore animator moving the character

    [SerializeField]
    protected bool                           m_disableNavMesh;               ///< Whether or not to disable the nav mesh

    [SerializeField]
    private bool                            m_isKnockdown;                  ///< Whether or not this hit is a knockdown

    [SerializeField]
    private bool                            m_useEffectsOnSelf;             ///< Whether or not to use the attck effects on self

    [SerializeField]
    protected CombatSource                   m_combatSource;                 ///< The source if different from the default

    [SerializeField]
    protected Transform                      m_effects;                      ///< The position of the effects

    [SerializeField]
    protected bool                           m_forceUseDistance;             ///< Whether or not to force using m_distance instead of animator move (Ex: When being pushed by the shield)

    [SerializeField]
    protected bool                           m_giveProtectedHint;            ///< Whether or not to give an input hint to attach the armor

    /// <summary>
    /// Counted at 30 frames per second from Begin; zero or less leaves CanTransition to animation
    /// events and the clip exit.
    /// </summary>
    [SerializeField]
    private int                             m_transitionFrame;          ///< The frame at which the action can transition

    /// <summary>
    /// Zero or less means no timeout; positive values are converted at 30 frames per second in
    /// Begin.
    /// </summary>
    [SerializeField]
    private int                             m_animationFrameMax;        ///< The frame at which to stop the action (Ends even if not done)

    private ActionHitDurationModifier       m_durationModifier;             ///< The optional component to modify the duration      
    private Controller                      m_controller;          ///< The controller
    private NavMeshAgent                    m_navMeshAgent;                 ///< The controller mover value
    private Vector3                         m_direction;                    ///< The direction to pushed
    private Vector3                         m_moveDirection;                ///< The move direction
    /// <summary>
    /// Holds Time.time from Begin; progress in Process is measured from it.
    /// </summary>
    private float                           m_time;                         ///< The time left to move
    private bool                            m_waitForTransitionAnimation;   ///< Whether or not we should wait for the transition animation to finish before completing
    private bool                            m_canTransition;                ///< Whether or not we are allowed to transition from this action
    protected Targetable                     m_targetable;                   ///< The cached version of the targetable
    private bool                            m_isPlayer;                     ///< Whether or not this targetable is the player
    private bool                            m_hasAnimatorMove;              ///< Whether or not this action has animator move
    private bool                            m_animatorMoveCallRemoved;      ///< Whether or not we removed the animator move callback
    /// <summary>
    /// Total distance pushed so far, so each frame moves only the difference.
    /// </summary>
    private float                           m_lastDistance;                 ///< The last position we were at
    private float                           m_pushDistance;                 ///< The maximum distance to push this action
    private float                           m_transitionTime;               ///< The amount of time left till we can transition
    private float?                          m_animationTimeOut;             ///< The need time to stop playing the animation (If exceeds the animation length)
    private CombatEffect[]                   m_cachedCombatEffects;          ///< The combat effects
    #endregion
    #region Properties

    /// <summary>
    /// Gets whether or not this action is a knockdown action
    /// </summary>
    public bool IsKnockdown
    {
        get { return m_isKnockdown; }
    }

    /// <summary>
    /// Gets whether or not we are ignoring any animations
    /// </summary>
    protected bool IgnoreAnimation
    {
        // Null or empty m_animation skips every animator trigger and exit callback, so completion
        // then relies on the timeout or the base class.
        get { return string.IsNullOrEmpty(m_animation); }
    }

    /// <summary>
    /// Gets the animator proxy
    /// </summary>
    private AnimatorProxy Animator
    {
        get { return m_controller.Animator; }
    }

    /// <summary>
    /// Gets whether or not hits clear the attacker
    /// </summary>
    public bool HitsClearAttacker
    {
        get { return m_hitsClearAttacker; }
    }

    #endregion
    #region Methods

    /// <summary>
    /// Called when the object is initialized
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // Optional; when absent, m_duration is used unchanged.
        m_durationModifier  = GetComponent<ActionHitDurationModifier>();
        m_controller   = Actor.GetComponent<Controller>();
        m_navMeshAgent      = Actor.GetComponent<NavMeshAgent>();
        m_targetable        = Actor.GetComponent<Targetable>();
    }

    /// <summary>
    /// Draw editor when object is selected
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (IsRunning)
        {
            Gizmos.matrix = Matrix4x4.identity;

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(ActorTransform.position, m_navMeshAgent.destination);
        }
    }

    /// <summary>
    /// Called when this action starts
    /// </summary>
    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        // Initialize the timing
        m_time              = Time.time;
        m_canTransition     = false;
        // Example: m_animationFrameMax of 30 ends the action 1.1 s after Begin (30 / 30 + 0.1).
        m_animationTimeOut  = (m_animationFrameMax > 0) ? (Time.time + (m_animationFrameMax / 30.0f) + 0.1f) : (float?)null;

        // Get the stimulus
        StimulusHit     stimulus    = Actor.ActiveStimulus as StimulusHit;
        // Only logs; Begin carries on and reads the stimulus further down, so a StimulusHit must
        // be active.
        if (stimulus == null)
        {
            Debug.LogError("ActionHit->Begin() - stimulus is null on (" + DebugUtils.GetGameObjectPathAndName(gameObject) + ") @" + GetInstanceID());
        }

        PlayerController         player  = m_controller as PlayerController;
        m_isPlayer                       = player != null;
        // These fields persist between runs of the action, so each Begin resets them.
        m_hasAnimatorMove                = false;
        m_animatorMoveCallRemoved        = false;
        m_lastDistance                   = 0.0f;

        // Get the hit direction
        Hit             hit             = m_controller.LastHitBy;

        // Disable the nav mesh
        if (m_disableNavMesh)
        {
            // Re-enabled in Complete; while disabled, the agent stop below and the distance push
            // in Process are skipped.
            m_navMeshAgent.enabled = false;
        }

        // Check to see if have animator move
        if (Animator != null && Animator.Animator != null)
        {
            AnimatorMove    animatorMove    = Animator.Animator.GetComponent<AnimatorMove>();
            if (animatorMove != null)
            {
                // With m_ignoreAnimatorMoving the callback is not hooked, yet m_hasAnimatorMove is
                // still set, so the distance push stays off unless m_forceUseDistance.
                if (!m_ignoreAnimatorMoving)
                    animatorMove.OnMove += OnDeltaMove;

                m_hasAnimatorMove = true;
            }
        }

        // Handle player specific logic
        if (player != null)
        {
            // Reset the out animation
            Animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0);

            // Reset the combat for the player
            if (m_resetPlayerAttack && !Fentera.Settings.SettingsManager.Instance.GeneralSettings.ApprenticeMode)
                player.Combat.ResetAttack(true, true);

            // Start the bonus time
            if (m_isKnockdown)
            {
                player.GetComponent<AITarget>().GiveKnockDownBonusTime();
            }
            
            // Give hint
            if (m_giveProtectedHint)
            {
                // hit.Source may be null; GiveProtectedHint then returns without a hint.
                GiveProtectedHint(hit.Source);
            }
        }

        // Calculate the direction
        Transform   transform   = ActorTransform;
        // Flattened to the horizontal plane so pushes and facing never tilt the actor; a purely
        // vertical direction normalizes to zero.
        m_direction = stimulus.Direction;
        m_direction.y = 0;
        m_direction.Normalize();
        // Starts equal to m_direction; ClampAngleToFacing may turn it for side hits, while
        // m_direction keeps driving rotation.
        m_moveDirection = m_direction;
        
        // Process the push distance
        m_pushDistance = m_distance;

        // Compute the push
        if (!m_isPlayer && !m_ignoreMoving && !m_disableNavMesh)
        {
            // AI agents are halted in place so their path does not compete with the push applied
            // through NavMeshAgent.Move.
            m_navMeshAgent.SetDestination(transform.position);
            m_navMeshAgent.isStopped = true;
        }

        // Get the impulse
        HitImpulse      impulse         = default(HitImpulse);
        if (hit.Effect != null)
        {
            impulse         = hit.Effect.Impulse;
            // The effect's impulse adds to the configured distance. Example: m_distance 1 plus
            // Push 0.5 gives 1.5.
            m_pushDistance += impulse.Push;
        }
        
        // Play the appropriate hit animation
        AnimatorProxy   animator        = m_controller.Animator;
        if (animator != null && !IgnoreAnimation)
        {
            // Compute the angle on the Y-axis to the attacker
            float       hitAngle        = stimulus.CalculateAngle(transform, m_facing != Facing.Ignore);
            // Used as the vertical direction when the stimulus carries no effect.
            float       hitTypeAngle    = 1 ;
     
            // Find where the attack was aimed at
            if (stimulus.Effect != null)
            {
                hitTypeAngle = stimulus.CalculateVerticalDirection();
            }
            
            // Reset the hit value
            animator.SetFloat(UnityEngine.Animator.StringToHash("Hit"), 0);

            // Set this animator for the player
            if (m_isPlayer)
            {
                animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0);
            }

            // Clamp the values
            hitAngle = ClampAngleToFacing(hitAngle, stimulus.Effect != null ? stimulus.Effect.Direction : HitDirection.Forward);

            // Set the flinch direction
            animator.SetFloat(UnityEngine.Animator.StringToHash("HitDirection"), hitAngle);
            animator.SetFloat(UnityEngine.Animator.StringToHash("HitDirectionVertical"), hitTypeAngle);

            // Trigger the animation
            animator.Trigger(m_animation);

            // Exit anim
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            // Subscribed on every Begin that plays an animation; Complete unsubscribes it.
            AnimatorEvents animatorEvents       = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent     += OnAnimationEvent;

            // Exit transition
            if (!string.IsNullOrEmpty(m_transitionAnimation))
            {
                // Completion then waits for the transition clip's exit instead of the hit clip's.
                m_waitForTransitionAnimation    = true;
                animator.SetStateExitedDelegate(m_transitionAnimation, OnTransitionAnimationExit);
            }
        }

        // Apply the effects
        if (m_useEffectsOnSelf)
            CombatEffect.Apply(this, new CombatTarget(m_targetable), ActorTransform);

        // Setup the transition
        if (m_transitionFrame > 0)
        {
            // Seconds at 30 frames per second. Example: frame 15 gives 0.5 s before CanTransition
            // turns true.
            m_transitionTime = m_transitionFrame / 30.0f;
        }

        return true;
    }

    /// <summary>
    /// Gives an input hint to put the armor back on
    /// </summary>
    private void GiveProtectedHint(Targetable a_source)
    {
        // Each missing link (source, controller, model) skips the hint.
        if (a_source == null)
            return;

        Controller  character   = a_source.GetComponent<Controller>();
        if (character == null)
            return;

        Model       model       = character.Model;
        if (model == null)
            return;

        Transform   holder      = model.FindAttachNode("parry");
        Transform   firingNode  = model.transform;
         
        InputHintsUI.Hint(InputHintsUI.HintType.ArmorBreak, holder, firingNode, 3.0f);
    }

    /// <summary>
    /// Clamps the angle based on the attack
    /// </summary>
    private float ClampAngleToFacing(float a_angle, HitDirection a_hitDirection)
    {
        // Ignore returns the stimulus angle as is and leaves m_moveDirection untouched.
        if (m_facing == Facing.Ignore)
            return a_angle;

        // Front faces against the push direction and Back along it, both offset by the full
        // m_angle.
        Quaternion currentRotation  = ActorTransform.rotation;

        // Find what angle to face
        Quaternion facingFront     = Quaternion.LookRotation(-m_direction) * Quaternion.Euler(0, m_angle, 0);
        Quaternion facingBack      = Quaternion.LookRotation(m_direction) * Quaternion.Euler(0, m_angle, 0);

        // Clamp the angle to face
        switch (m_facing)
        {
            case Facing.Front:
                a_angle = 0;
                break;

            case Facing.Back:
                a_angle = 180;
                break;

            case Facing.FrontOrBack:
                // Quaternion.Angle already returns 0 to 180; a tie picks the front.
                float   frontAngle      = Mathf.Abs(Quaternion.Angle(currentRotation, facingFront));
                float   backAngle       = Mathf.Abs(Quaternion.Angle(currentRotation, facingBack));
                a_angle = (frontAngle <= backAngle) ? 0 : 180;
                break;
        }
        
        // Modify the move direction to revert to left and right animations
        if (a_angle == 0)
        {
            // Only front results are remapped to side animations: Left gives -90 and turns the
            // push by -60 degrees about up, Right mirrors it; Back stays 180.
            switch (a_hitDirection)
            {
                case HitDirection.Left:
                    a_angle = -90;
                    m_moveDirection = Quaternion.AngleAxis(-60, Vector3.up) * m_moveDirection;
                    m_moveDirection.Normalize();
                    break;

                case HitDirection.Right:
                    a_angle = 90;
                    m_moveDirection = Quaternion.AngleAxis(60, Vector3.up) * m_moveDirection;
                    m_moveDirection.Normalize();
                    break;
            }
        }
        
        return a_angle;
    }

    /// <summary>
    /// Called each frame when this action is being processed
    /// </summary>
    public override bool Process()
    {
        if (!base.Process())
            return false;

        float                           duration               = m_duration;
        ActionHitDurationModifier      durationModifier    = m_durationModifier;
        // ReferenceEquals bypasses Unity's overloaded null test, so only a component that was
        // never found counts as absent.
        if (!ReferenceEquals(durationModifier, null))
        {
            duration = durationModifier.GetDuration(m_controller, duration);
        }

        // Not clamped, so it passes 1 once the duration is over; duration must be above zero.
        // Example: 0.25 s into a 0.5 s hit gives 0.5.
        float       progress    = (Time.time - m_time) / duration;

        // Update the animator
        AnimatorProxy   animator    = Animator;
        if (animator != null)
        {
            animator.SetFloat(UnityEngine.Animator.StringToHash("Hit"), progress);
        }

        // Update position
        Transform       transform   = ActorTransform;

        // Compute the push
        if (!m_hasAnimatorMove || m_forceUseDistance)
        {
            // The distance push only runs without root motion or when forced, and never with the
            // nav mesh disabled, since it moves through the agent.
            if (!m_ignoreMoving && !m_disableNavMesh)
            {
                MoveToProgress(progress);
            }
        }

        // Compute the rotation
        if (m_facing != Facing.Ignore)
        {
            // Compute the target
            float           angle   = m_rotationCurve.Evaluate(progress);
            // The rotation curve scales m_angle each frame. Example: curve value 0.5 with m_angle
            // 40 offsets the facing by 20 degrees.
            Quaternion      target  = transform.rotation;

            // Find what angle to face
            Quaternion      facingFront = Quaternion.LookRotation(-m_direction) * Quaternion.Euler(0, angle * m_angle, 0);
            Quaternion      facingBack  = Quaternion.LookRotation(m_direction) * Quaternion.Euler(0, angle * m_angle, 0);

            // Clamp the angle to face
            switch (m_facing)
            {
                case Facing.Front:
                    target = facingFront;
                    break;

                case Facing.Back:
                    target = facingBack;
                    break;

                // Re-decided every frame against the current rotation, so the choice can flip
                // during the hit.
                case Facing.FrontOrBack:
                    float       frontAngle      = Mathf.Abs(Quaternion.Angle(target, facingFront));
                    float       backAngle       = Mathf.Abs(Quaternion.Angle(target, facingBack));
                    target = (frontAngle <= backAngle) ? facingFront : facingBack;
                    break;
            }

            // Rotate towards
            if (transform.rotation != target)
            {
                // Set directly with no interpolation; any easing comes from m_rotationCurve.
                transform.rotation = target;
            }
        }

        // Update the transition clock
        if (m_transitionFrame > 0 && m_transitionTime > 0)
        {
            // Counts down only while positive; a transition event or the clip exit can set
            // m_canTransition sooner.
            m_transitionTime -= Time.deltaTime;
            if (m_transitionTime <= 0)
            {
                m_canTransition = true;
            }
        }

        // Time out the animation
        if (m_animationTimeOut.HasValue && Time.time >= m_animationTimeOut.Value)
        {
            Complete();
            return true;
        }

        return true;
    }

    /// <summary>
    /// Moves to the progress level
    /// </summary>
    private void MoveToProgress(float a_progress)
    {
        // Curve output is clamped to 0..1 before scaling, so the push never passes m_pushDistance
        // or goes behind the start. Example: 0.4 at 2 m gives 0.8 m.
        float       curvedProgress      = Mathf.Clamp01(m_translationCurve.Evaluate(a_progress)) * m_pushDistance;
        // Only the change since last frame is applied: totals 0.8 then 1.2 move 0.4.
        float       distanceDiff        = curvedProgress - m_lastDistance;

        if (distanceDiff != 0)
        {
            Vector3     newPosition         = m_moveDirection * distanceDiff;
            m_navMeshAgent.Move(newPosition);
        }

        m_lastDistance      = curvedProgress;
    }

    /// <summary>
    /// Called when this action completes
    /// </summary>
    public override void Complete()
    {
        // Remove the animator move
        AnimatorProxy   animator    = Animator;
        // Guarded by m_animatorMoveCallRemoved, so it does nothing if OnAnimationExit already
        // removed the callback.
        RemoveAnimMoveCallback();

        // Cleanup the animator
        if (animator != null && !IgnoreAnimation)
        {
            // Cleared so a later state exit does not call back into a finished action.
            animator.SetStateExitedDelegate(m_animation, null);

            if (m_waitForTransitionAnimation)
            {
                animator.SetStateExitedDelegate(m_transitionAnimation, null);
            }

            animator.ResetTrigger(m_animation);
        }
        
        // Cleanup callbacks
        AnimatorEvents  animatorEvents  = AnimatorEvents.Get(animator);
        // Runs even when Begin never subscribed; removing a handler that is not attached has no
        // effect.
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        
        // Enable the navmesh
        if (m_disableNavMesh)
        {
            m_navMeshAgent.enabled = true;
        }

        m_canTransition = false;
        // Stops every coroutine on this component.
        StopAllCoroutines();
        base.Complete();
    }

    /// <summary>
    /// Called when an animation event trigger
    /// </summary>
    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Events from other states are ignored, so only the hit and transition clips can toggle
        // m_canTransition.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) &&
            !a_animatorEvents.IsEventFromState(m_transitionAnimation, a_animationEvent))
            return;

        switch (a_animationEvent.stringParameter)
        {
            case "transition":
                OnTransition();
                break;

            case "notransition":
                OnNoTransition();
                break;
        }
    }

    /// <summary>
    /// Called when the transition animation event occurs
    /// </summary>
    private void OnTransition()
    {
        m_canTransition = true;
    }

    /// <summary>
    /// Called when the no transition animation event occurs
    /// </summary>
    private void OnNoTransition()
    {
        m_canTransition = false;
    }

    /// <summary>
    /// Called when the animation exits
    /// </summary>
    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // Leaving the hit clip always allows transition, whatever the events set before.
        m_canTransition = true;

        // Don't wait for transition
        if (!m_waitForTransitionAnimation)
        {
            // With stimuli posting on, the custom stimulus is posted instead of completing here.
            if (PostStimulii)
            {
                PostCustomStimulus();
            }
            else
            {
                // Check if we are still in the state (We are in a conversation)
                if (a_stateInfo != null)
                {
                    // Reads the next state while a transition is under way, so moving back into
                    // the hit state also keeps the action running.
                    Animator        animation       = Animator.Animator;
                    AnimatorStateInfo stateInfo     = (!animation.IsInTransition(0) ? animation.GetCurrentAnimatorStateInfo(0) : animation.GetNextAnimatorStateInfo(0));
                    if (stateInfo.IsName(m_animation))
                        return;
                }

                // Complete this action
                Complete();
            }
        }
        // Wait until transition makes exit
        else if (m_isPlayer)
        {
            // Allow player movement
            if (InputManager.Instance.GetAxis(InputAxis.Move).sqrMagnitude > 0)
            {
                // We no longer need to wait
                CurrentCategories &= ~(Category.Movement);

                // We no longer need any assistance being brought up
                Animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 1);

                // Remove the animation callback
                RemoveAnimMoveCallback();
            }
        }
    }

    /// <summary>
    /// Removes any animator moved callback
    /// </summary>
    private void RemoveAnimMoveCallback()
    {
        // Runs at most once per Begin; Begin resets the flag.
        if (!m_animatorMoveCallRemoved)
        {
            m_animatorMoveCallRemoved = true;

            // Nothing was hooked when animator moving is ignored, so there is nothing to remove.
            if (!m_ignoreAnimatorMoving)
            {
                AnimatorMove    animatorMove    = Animator.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    animatorMove.OnMove -= OnDeltaMove;
                }
            }
        }
    }

    /// <summary>
    /// Called when the animation exits
    /// </summary>
    private void OnTransitionAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (PostStimulii)
        {
            PostCustomStimulus();
        }
        else
        {
            // Check if we are still in the state (We are in a conversation)
            if (a_stateInfo != null)
            {
                Animator        animator        = Animator.Animator;
                AnimatorStateInfo stateInfo     = (!animator.IsInTransition(0) ? animator.GetCurrentAnimatorStateInfo(0) : animator.GetNextAnimatorStateInfo(0));
                // Matches the hit state by name or tag, wider than the hit clip exit, which checks
                // the name only.
                if (stateInfo.IsName(m_animation) || stateInfo.IsTag(m_animation))
                    return;
            }

            // Complete this action
            Complete();
        }
    }

    /// <summary>
    /// Called when the animtion fires a delta move event
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        Transform       transform       = ActorTransform;
        // Root motion is applied straight to the actor transform, not through the nav mesh agent.
        transform.SetPositionAndRotation(transform.position + a_deltaPosition, transform.rotation * a_deltaRotation);
    }

    /// <summary>
    /// Gets whether or not the action is allowed to transition
    /// </summary>
    public bool CanTransition
    {
        get { return m_canTransition; }
    }

    #endregion
    #region IActionStoppable

    /// <summary>
    /// Gets whether or not we have reached the point of no return
    /// </summary>
    public bool HasReachedPointOfNoReturn
    {
        // Always true for a hit.
        get { return true; }
    }
        
    #endregion
    #region IActionAttackee

    /// <summary>
    /// Gets the source of the attack
    /// </summary>
    public virtual Targetable Source
    {
        // Returns the hit actor's own Targetable, which is also the target when effects are
        // applied to self.
        get { return m_targetable; }
    }

    /// <summary>
    /// Gets the model of the attacker
    /// </summary>
    public virtual Model Model
    {
        get { return m_controller.Model; }
    }

    /// <summary>
    /// Gets the attacke data
    /// </summary>
    public virtual EffectSet EffectSet
    {
        get { return m_controller.EffectSet; }
    }

    /// <summary>
    /// Gets the combat source info
    /// </summary>
    public virtual CombatSourceInfo CombatSourceInfo
    {
        get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); }
    }

    /// <summary>
    /// Gets the category of the attack
    /// </summary>
    CombatCategory ICombatEffectContainer.Category
    {
        get { return CombatCategory.LightMelee; }
    }

    /// <summary>
    /// Gets the stage
    /// </summary>
    CombatStage ICombatEffectContainer.Stage
    {
        get { return CombatStage.Start; }
    }

    /// <summary>
    /// Gets whether or not the damage is blockable
    /// </summary>
    public virtual bool IsBlockable
    {
        get { return false; }
    }

    /// <summary>
    /// Gets whether or not it is interceptable
    /// </summary>
    public virtual bool IsInterceptable
    {
        get { return false; }
    }

    /// <summary>
    /// Gets whether or not the damage ignores blocking
    /// </summary>
    public virtual bool IgnoreBlock
    {
        get { return false; }
    }

    /// <summary>
    /// Gets the combat effects
    /// </summary>
    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                // Built on first access from m_effects, or this transform when unset, then cached;
                // children added later are not picked up.
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(m_effects != null ? m_effects : transform).ToArray();
            }

            return m_cachedCombatEffects;
        }
    }

    #endregion
    #region IActionRepel

    /// <summary>
    /// Gets the strength applied when someone repels this action
    /// </summary>
    public int Repellent
    {
        // Only a player knockdown gives strength 2; every other hit gives 0. m_isPlayer reflects
        // the last Begin.
        get { return m_isKnockdown && m_isPlayer ? 2 : 0; }
    }

    #endregion
    #region IActionMove

    /// <summary>
    /// Gets whether the action is allowed to move
    /// </summary>
    public bool Moving
    {
        get { return true; }
    }
    
    #endregion
}
