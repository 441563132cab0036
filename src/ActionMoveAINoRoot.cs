/*
 * Drives an AI actor's ground movement around its combat target as a per-frame state machine: idle
 * facing, turning, approaching, fleeing to a ring, side steps and taunts. Each Process call
 * snapshots target data into a cache, then dispatches to one Process* method for the current
 * State. That method either steers the actor or calls a Conditional* check, which switches state
 * through a Set* method that also fires the matching animator trigger. Position comes from the
 * NavMeshAgent unless an AnimatorMove component is found in Begin; in that case OnDeltaMove
 * applies animator deltas instead. Begin must run before Process, and Complete unhooks what Begin
 * hooked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionMoveAINoRoot : Fentera.Action
{
    /// <summary>
    /// The values are separate bits, but m_currentState holds exactly one of them; any combined
    /// value reaching Process hits the throwing default case.
    /// </summary>
    [Flags]
    public enum State
    {
        Idle        = 0x00000001,
        IdleTurn    = 0x00000002,
        IdleToMove  = 0x00000004,
        IdleToFlee  = 0x00000008,
        Move        = 0x00000010,
        MoveTurn    = 0x00000020,
        MoveToIdle  = 0x00000040,
        Flee        = 0x00000080,
        FleeTurn    = 0x00000100,
        FleeToIdle  = 0x00000200,
        Step        = 0x00000400,
        Taunt       = 0x00000800
    }

    /// <summary>
    /// Used as a bitmask of allowed step directions in ConditionalSetStep; GetStepInfo accepts
    /// single directions only and throws for None or any combination.
    /// </summary>
    public enum Step
    {
        None    = 0,
        Left    = 1 << 0,
        Right   = 1 << 1,
        Forward = 1 << 2,
        Backward= 1 << 3,
        All     = Left | Right | Forward | Backward
    }

    /// <summary>
    /// Describes one step: a local direction, how far it travels, the trigger to fire, the distance
    /// curve over normalized time, and its length in frames.
    /// </summary>
    [Serializable]
    public class StepInfo
    {
        /// <summary>
        /// This is local space and is rotated by the actor's rotation before use; it is not
        /// serialized, so Awake assigns it in code.
        /// </summary>
        [NonSerialized]
        public Vector3 Direction;
        /// <summary>
        /// Total distance in world units; MoveToProgress scales it by the clamped curve value.
        /// </summary>
        public float Distance;
        public string Animation;
        public AnimationCurve Curve;
        /// <summary>
        /// Divided by 30 to get seconds, so 20 frames last about 0.667 s.
        /// </summary>
        public int Frames;
    }

    /// <summary>
    /// Per-frame snapshot written at the start of Process, so every state and condition method in
    /// the same frame reads the same values.
    /// </summary>
    private struct ProcessCache
    {
        public float MoveSpeed;
        public float DistanceToTarget;
        public bool IsCombatantInMeleeInner;
        public bool IsCombatantLookingToAttack;
        public bool CanCombatantAttack;
    }

    /// <summary>
    /// Speed factors are fractions that ProcessMoveInternal multiplies by the controller's
    /// calculated move speed; this one applies while the controller has a Destination.
    /// </summary>
    [SerializeField]
    private float m_moveToDestinationSpeed = 1f;
    /// <summary>
    /// Used while the combatant is looking to attack and there is no Destination.
    /// </summary>
    [SerializeField]
    private float m_moveToAttackSpeed = 1f;
    /// <summary>
    /// Default factor when no other approach condition applies.
    /// </summary>
    [SerializeField]
    private float m_moveInSpeed = 0.8f;
    /// <summary>
    /// Used once the actor is inside the AI data's OuterRadius of the target.
    /// </summary>
    [SerializeField]
    private float m_approachSpeed = 0.4f;
    /// <summary>
    /// Flee factor; ProcessFleeInternal applies it the same way as the approach factors.
    /// </summary>
    [SerializeField]
    private float m_fleeSpeed = 0.4f;
    /// <summary>
    /// Smoothing time for Mathf.SmoothDamp on m_lastSpeed; smoothing runs only in the Move and Flee
    /// states.
    /// </summary>
    [SerializeField]
    private float m_moveSmoothTime = 0.2f;
    /// <summary>
    /// Degrees per second; multiplied by deltaTime and Deg2Rad to bound the per-frame step passed
    /// to Vector3.RotateTowards while moving or stepping.
    /// </summary>
    [SerializeField]
    private float m_rotationRate = 180f;
    /// <summary>
    /// Degrees per second used for idle turning and taunt facing.
    /// </summary>
    [SerializeField]
    private float m_rotationRateIdle = 120f;
    /// <summary>
    /// Angle at which idle facing starts a shuffle turn, and the divisor that scales the Turn
    /// parameter into the -1 to 1 range.
    /// </summary>
    [SerializeField]
    private float m_turnAngle = 45f;
    /// <summary>
    /// Base seconds between flee destination refreshes; each refresh adds between 0.9 and 1.1 times
    /// this value.
    /// </summary>
    [SerializeField]
    private float m_fleeUpdateDelay = 1f;
    /// <summary>
    /// When set, idle-to-move, idle-to-flee and move/flee-to-idle go through timed transition
    /// states; otherwise the Set* methods jump straight to the end state.
    /// </summary>
    [SerializeField]
    private bool m_useTransitions = false;
    /// <summary>
    /// Enables turn detection when the path reverses direction, and slerped facing during
    /// transitions.
    /// </summary>
    [SerializeField]
    private bool m_faceDestinations = false;
    /// <summary>
    /// Random range in seconds (x to y) until the next idle side step is allowed.
    /// </summary>
    [SerializeField]
    private Vector2 m_stepInterval = new Vector2(3f, 4f);
    [SerializeField]
    private StepInfo m_stepInfoLeft = new StepInfo() { Direction = Vector3.left, Distance = 1f, Animation = "StepLeft", Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f), Frames = 20 };
    [SerializeField]
    private StepInfo m_stepInfoRight = new StepInfo() { Direction = Vector3.right, Distance = 1f, Animation = "StepRight", Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f), Frames = 20 };
    [SerializeField]
    private StepInfo m_stepInfoForward = new StepInfo() { Direction = Vector3.forward, Distance = 1f, Animation = "StepForward", Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f), Frames = 20 };
    [SerializeField]
    private StepInfo m_stepInfoBackward = new StepInfo() { Direction = Vector3.back, Distance = 1f, Animation = "StepBackward", Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f), Frames = 20 };
    /// <summary>
    /// Maps normalized transition time to the speed multiplier used in IdleToMove and IdleToFlee.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_idleToMoveCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [SerializeField]
    private int m_idleToMoveFrames = 20;
    [SerializeField]
    private int m_moveToIdleFrames = 20;
    /// <summary>
    /// Attach node names that CalculateFoot looks up on the model.
    /// </summary>
    [SerializeField]
    private string m_footLeft = "left_foot";
    [SerializeField]
    private string m_footRight = "right_foot";
    [SerializeField]
    private AnimationCurve m_moveTurnCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [SerializeField]
    private int m_moveTurnFrames = 20;
    /// <summary>
    /// Random range in seconds between taunts when taunting is enabled.
    /// </summary>
    [SerializeField]
    private Vector2 m_tauntInterval = new Vector2(8f, 12f);
    [SerializeField]
    private bool m_canTaunt = false;
    [SerializeField]
    private bool m_canRelax = false;
    /// <summary>
    /// Probability in 0..1 that a relax roll succeeds; 0.8 means about four in five rolls.
    /// </summary>
    [SerializeField]
    private float m_relaxChance = 0.8f;
    /// <summary>
    /// The next roll happens x plus a random 0..y seconds later, so the default (4, 8) gives 4 to
    /// 12 seconds.
    /// </summary>
    [SerializeField]
    private Vector2 m_relaxCheckInterval = new Vector2(4f, 8f);
    /// <summary>
    /// A coward uses the ranged rules in the move, flee and idle checks, and the ranged flee ring.
    /// </summary>
    [SerializeField]
    private bool m_isCoward = false;

    /// <summary>
    /// Parameter hashes are computed once so the animator setters avoid string lookups each frame.
    /// </summary>
    private static int TurnId                       = UnityEngine.Animator.StringToHash("Turn");
    private static int MoveSpeedId                  = UnityEngine.Animator.StringToHash("MoveSpeed");
    private static int MoveSpeedTransitionId        = UnityEngine.Animator.StringToHash("MoveSpeedTransition");
    private static int MoveSpeedMultiplierId        = UnityEngine.Animator.StringToHash("MoveSpeedMultiplier");
    private static int MoveDirectionId              = UnityEngine.Animator.StringToHash("MoveDirection");
    private static int FootId                       = UnityEngine.Animator.StringToHash("Foot");
    private static int AttackMoveId                 = UnityEngine.Animator.StringToHash("AttackMove");

    /// <summary>
    /// Static scratch list shared by all instances; ConditionalSetStep fills it, picks from it, and
    /// clears it within a single call.
    /// </summary>
    private static List<Step> m_stepIndices         = new List<Step>();

    private AIController m_controller               = null;
    private NavMeshAgent m_navMeshAgent             = null;
    private Targetable m_targetable                  = null;
    private NavMeshPath m_navMeshPath               = null;
    /// <summary>
    /// Fixed buffer for GetCornersNonAlloc, which writes at most 16 corners into it.
    /// </summary>
    private Vector3[] m_navMeshPathCorners          = new Vector3[16];
    private ProcessCache m_processCache             = new ProcessCache();

    private StepInfo m_stepInfo                     = null;
    private State m_currentState                    = State.Idle;
    private Vector3 m_fleeDestination               = Vector3.zero;
    /// <summary>
    /// Steering target from the previous movement frame; comparing it with the current one detects
    /// a path reversal.
    /// </summary>
    private Vector3 m_lastSteeringTarget            = Vector3.zero;
    private Quaternion m_fromRotation;
    /// <summary>
    /// Null until the first slerped transition frame latches the target facing; while it has a
    /// value, MoveDirection reports the total transition angle.
    /// </summary>
    private Quaternion? m_toRotation                = null;

    private float m_stateTime                       = 0f;
    /// <summary>
    /// Random 0..1 drawn on entering Move or Flee; ConditionalSetIdle uses it to lerp the stopping
    /// distance inside a ring.
    /// </summary>
    private float m_stateFraction                   = 0f;
    private float m_stepTime                        = 0f;
    private float m_nextStepTime                    = 0f;
    private float m_nextTauntTime                   = 0f;
    private float m_nextFleeUpdate                  = 0f;
    /// <summary>
    /// Distance already travelled by the current step, so MoveToProgress can move only the
    /// increment.
    /// </summary>
    private float m_lastDistance                    = 0f;
    private float m_lastSpeed                       = 0f;
    /// <summary>
    /// Velocity state owned by SmoothDamp; SetIdle zeroes it together with m_lastSpeed.
    /// </summary>
    private float m_speedVelocity                   = 0f;
    /// <summary>
    /// Signed angle that started the current idle turn; ProcessIdleTurn compares signs with it to
    /// detect a reversal.
    /// </summary>
    private float m_turn                            = 0f;
    /// <summary>
    /// Cached copies of the animator parameters; each setter below sends a value only when it
    /// differs from its cached copy.
    /// </summary>
    private float m_animatorVariableTurn            = 0f;
    private float m_animatorVariableMoveSpeed       = 0f;
    private float m_animatorVariableMoveSpeedTransition         = 0f;
    private float m_animatorVariableMoveSpeedMultiplier         = 0f;
    private float m_animatorVariableMoveDirection   = 0f;
    private float m_animatorVariableFoot            = 0f;
    private bool m_animatorVariableAttackMove       = false;
    /// <summary>
    /// True when Begin hooked an AnimatorMove; in that case animator deltas move the actor, the
    /// agent stays stopped, and MoveToProgress does nothing.
    /// </summary>
    private bool m_hasAnimatorMove                  = false;
    /// <summary>
    /// Counter of ActionBlock actions currently running; it is nonzero while any of them is active,
    /// so overlapping blocks nest correctly.
    /// </summary>
    private int m_isBlocking                        = 0;
    /// <summary>
    /// The relax flag is re-rolled only at these check times and is shared by the idle, idle-turn
    /// and move states.
    /// </summary>
    private float nextRelaxCheck                    = 0f;
    private bool isRelaxing                         = false;


    #region Public
    public bool IsStepping { get { return m_currentState == State.Step; } }
    public State CurrentState { get { return m_currentState; } }
    private AnimatorProxy Animator { get { return m_controller.Animator; } }
    #endregion

    #region Unity Functions
    /// <summary>
    /// Runs before deserialized data is used in Start or Begin; it creates the reusable path object
    /// and restores the unserialized step directions.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_navMeshPath = new NavMeshPath();
        m_stepInfoLeft.Direction = Vector3.left;
        m_stepInfoRight.Direction = Vector3.right;
        m_stepInfoForward.Direction = Vector3.forward;
        m_stepInfoBackward.Direction = Vector3.back;
    }

    /// <summary>
    /// Caches the sibling components on the actor, then counts ActionBlock begin and complete
    /// events so movement can pause while blocking.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        var actor = Actor;
        m_controller = actor.GetComponent<AIController>();
        m_navMeshAgent = actor.GetComponent<NavMeshAgent>();
        m_targetable = actor.GetComponent<Targetable>();

        foreach (var actionBlock in actor.AllActions.OfType<ActionBlock>())
        {
            actionBlock.OnBegin += OnActionBlockBegin;
            actionBlock.OnComplete += OnActionBlockComplete;
        }
    }

    /// <summary>
    /// Unsubscribes from the same ActionBlock events subscribed in Start, guarding against a
    /// missing actor or destroyed actions.
    /// </summary>
    protected override void OnDestroy()
    {
        var actor = Actor;
        if (actor != null)
        {
            foreach (var actionBlock in actor.AllActions.OfType<ActionBlock>())
            {
                if (actionBlock != null)
                {
                    actionBlock.OnBegin -= OnActionBlockBegin;
                    actionBlock.OnComplete -= OnActionBlockComplete;
                }
            }
        }

        base.OnDestroy();
    }
    #endregion

    #region Action Functions
    /// <summary>
    /// Returns false without changing anything if the base refuses to begin; otherwise it sets up
    /// rotation and motion hooks and enters Idle with fresh taunt and step timers.
    /// </summary>
    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // Stop auto generating rotations so we don't fight natural curve animation (which would be weird ~_~).
        m_navMeshAgent.updateRotation = false;

        // Hook up our animator delta move.
        m_hasAnimatorMove = false;
        var animator = Animator;
        if (animator.Animator != null)
        {
            var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
            if (animatorMove != null)
            {
                animatorMove.OnMove += OnDeltaMove;
                m_hasAnimatorMove = true;
            }
        }

        // Subscribe for taunt animation exit.
        animator.SetStateExitedDelegate("Taunt", OnTauntExit);

        // Begin with idle.
        SetIdle(true);

        return true;
    }

    /// <summary>
    /// One movement frame: it completes the action when there is no usable target, refreshes the
    /// cache, updates the shared animator parameters, then runs the current state.
    /// </summary>
    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        var target = m_controller.Target;
        // A passive controller keeps moving even when it cannot attack; a non-passive one ends the
        // action as soon as it cannot.
        if (target == null || (!m_controller.Passive && !m_controller.CanAttackTarget))
        {
            Complete();
            return false;
        }

        var distanceToTarget = m_targetable.Distance(target);
        var aiManager = AIManager.Instance;
        var aiTarget = target.AITarget;
        var isCombatantInMeleeInner = aiManager.IsCombatantInMeleeInner(aiTarget, m_controller);
        var isCombatantLookingToAttack = aiManager.IsCombatantLookingToAttack(aiTarget, m_controller);
        var canCombatantAttack = aiManager.CanCombatantAttack(aiTarget, m_controller, false);
        // Each Process* and Conditional* method reads distance and attack flags from this cache,
        // not from the AI manager.
        m_processCache = new ProcessCache()
        {
            MoveSpeed = m_controller.CalculateMoveSpeed(),
            DistanceToTarget = distanceToTarget,
            IsCombatantInMeleeInner = isCombatantInMeleeInner,
            IsCombatantLookingToAttack = isCombatantLookingToAttack,
            CanCombatantAttack = canCombatantAttack
        };

        // Process our current state.
        SetAnimatorVariableAttackMove(Animator, m_controller.Mode == AIMode.Melee && m_processCache.IsCombatantLookingToAttack && m_processCache.CanCombatantAttack);
        // Ratio of the current move speed to its base value; for example 3.0 / 2.5 gives 1.2,
        // which speeds up the locomotion animation.
        SetAnimatorVariableMoveSpeedMultiplier(Animator, m_processCache.MoveSpeed / m_controller.MoveSpeed.BaseValue);
        // Exactly one state handler runs per frame; handlers may switch state, but the new state
        // is not processed until the next Process call.
        switch (m_currentState)
        {
            case State.Idle:            ProcessIdle(); break;
            case State.IdleTurn:        ProcessIdleTurn(); break;
            case State.IdleToMove:      ProcessIdleToMove(); break;
            case State.IdleToFlee:      ProcessIdleToFlee(); break;
            case State.Move:            ProcessMove(); break;
            case State.MoveTurn:        ProcessMoveTurn(); break;
            case State.MoveToIdle:      ProcessMoveToIdle(); break;
            case State.Flee:            ProcessFlee(); break;
            case State.FleeTurn:        ProcessFleeTurn(); break;
            case State.FleeToIdle:      ProcessFleeToIdle(); break;
            case State.Step:            ProcessStep(); break;
            case State.Taunt:           ProcessTaunt(); break;
            default:                    throw new NotSupportedException();
        }

        return true;
    }

    /// <summary>
    /// Stops the agent at its current position, undoes the hooks made in Begin, and clears pending
    /// triggers so no queued step, turn or taunt plays after the action ends.
    /// </summary>
    public override void Complete()
    {
        m_navMeshAgent.SetDestination(ActorTransform.position);
        m_navMeshAgent.isStopped = true;

        var animator = Animator;
        if (animator != null)
        {
            // Unhook delta move.
            if (animator.Animator != null)
            {
                var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    animatorMove.OnMove -= OnDeltaMove;
                }
            }

            // Copies the current MoveSpeed into MoveSpeedTransition so the animator has the last
            // speed to blend out from.
            SetAnimatorVariableMoveSpeedTransition(animator, m_animatorVariableMoveSpeed);
            SetAnimatorVariableAttackMove(animator, false);
            animator.SetStateExitedDelegate("Taunt", null);
            animator.ResetTrigger("Taunt");
            animator.ResetTrigger(m_stepInfoBackward.Animation);
            animator.ResetTrigger(m_stepInfoForward.Animation);
            animator.ResetTrigger(m_stepInfoLeft.Animation);
            animator.ResetTrigger(m_stepInfoRight.Animation);
            animator.ResetTrigger("MoveTurn");
            animator.ResetTrigger("TurnShuffle");
            animator.ResetTrigger("TurnShuffleEnd");
        }

        base.Complete();
    }
    #endregion

    #region SetEnd
    /// <summary>
    /// Entering Idle always stops the agent and reschedules the next step. The flag decides whether
    /// the taunt timer restarts and the Turn parameter resets; step and idle-turn endings pass
    /// false, so the taunt countdown continues.
    /// </summary>
    private void SetIdle(bool a_resetTauntTime)
    {
        m_currentState = State.Idle;
        m_stateTime = Time.time;
        m_navMeshAgent.isStopped = true;
        m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        // With the default (3, 4), a step becomes possible 3 to 4 seconds after entering Idle.
        m_nextStepTime = Time.time + UnityEngine.Random.Range(m_stepInterval.x, m_stepInterval.y);
        if (a_resetTauntTime)
        {
            m_nextTauntTime = Time.time + UnityEngine.Random.Range(m_tauntInterval.x, m_tauntInterval.y);
        }
        // Clearing both smoothing values means the next Move starts its SmoothDamp from zero
        // speed.
        m_lastSpeed = 0f;
        m_speedVelocity = 0f;

        var animator = Animator;
        animator.Trigger("TurnShuffleEnd");
        SetAnimatorVariableMoveSpeed(animator, 0f);
        if (a_resetTauntTime)
        {
            SetAnimatorVariableTurn(animator, 0f);
        }
    }

    /// <summary>
    /// Records the signed angle that ProcessIdleTurn compares signs against, then plays the shuffle
    /// turn.
    /// </summary>
    private void SetIdleTurn(float a_angle)
    {
        m_currentState = State.IdleTurn;
        m_stateTime = Time.time;
        m_turn = a_angle;

        var animator = Animator;
        animator.Trigger("TurnShuffle");
    }

    /// <summary>
    /// Leaves idle toward m_controller's target or destination, capturing the start rotation for
    /// the slerped transition when transitions are on.
    /// </summary>
    private void SetIdleToMove()
    {
        Animator.Trigger("TurnShuffleEnd");

        // Without animator deltas, the agent must be unstopped so it can move the actor along the
        // path itself.
        if (!m_hasAnimatorMove)
        {
            m_navMeshAgent.isStopped = false;
        }

        if (m_useTransitions)
        {
            m_currentState = State.IdleToMove;
            m_stateTime = Time.time;
            m_fromRotation = ActorTransform.rotation;
            m_toRotation = null;
        }
        else
        {
            SetMove();
        }
    }

    /// <summary>
    /// Same as SetIdleToMove but picks a flee destination first, so the transition frames already
    /// have a path to follow.
    /// </summary>
    private void SetIdleToFlee()
    {
        Animator.Trigger("TurnShuffleEnd");

        if (!m_hasAnimatorMove)
        {
            m_navMeshAgent.isStopped = false;
        }

        UpdateFleeDestination();

        if (m_useTransitions)
        {
            m_currentState = State.IdleToFlee;
            m_stateTime = Time.time;
            m_fromRotation = ActorTransform.rotation;
            m_toRotation = null;
        }
        else
        {
            SetFlee();
        }
    }

    /// <summary>
    /// Draws a new m_stateFraction, so each approach can stop at a different distance inside its
    /// ring.
    /// </summary>
    private void SetMove()
    {
        Animator.Trigger("TurnShuffleEnd");

        m_currentState = State.Move;
        m_stateTime = Time.time;
        // For example, with TargetRadius 2, OuterRadius 6 and a fraction of 0.5, melee stops at
        // Lerp(3, 5, 0.5) = 4.
        m_stateFraction = UnityEngine.Random.value;
        m_toRotation = null;
    }

    /// <summary>
    /// Starts the timed turn when the path reverses; ProcessMoveTurn slows the agent by the turn
    /// curve and returns to Move once the turn's frames have elapsed.
    /// </summary>
    private void SetMoveTurn()
    {
        m_currentState = State.MoveTurn;
        m_stateTime = Time.time;
        m_fromRotation = ActorTransform.rotation;
        m_toRotation = null;

        var animator = Animator;
        animator.Trigger("MoveTurn");
    }

    /// <summary>
    /// With transitions on, it stops the agent at once and hands the animator the outgoing speed
    /// and the leading foot; ProcessMoveToIdle then waits for the transition frames before calling
    /// SetIdle.
    /// </summary>
    private void SetMoveToIdle()
    {
        if (m_useTransitions)
        {
            m_currentState = State.MoveToIdle;
            m_stateTime = Time.time;
            m_fromRotation = ActorTransform.rotation;
            m_toRotation = null;
            m_navMeshAgent.isStopped = true;
            m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

            var animator = Animator;
            SetAnimatorVariableMoveSpeedTransition(animator, m_animatorVariableMoveSpeed);
            SetAnimatorVariableMoveSpeed(animator, 0f);
            // CalculateFoot returns 0 when the left foot leads and 1 otherwise, so the stop
            // animation can start from the matching foot.
            SetAnimatorVariableFoot(animator, CalculateFoot());
        }
        else
        {
            SetIdle(true);
        }
    }

    /// <summary>
    /// Mirrors SetMove for fleeing, including a fresh random m_stateFraction.
    /// </summary>
    private void SetFlee()
    {
        m_currentState = State.Flee;
        m_stateTime = Time.time;
        m_stateFraction = UnityEngine.Random.value;
        m_toRotation = null;
    }

    /// <summary>
    /// Reuses the MoveTurn trigger and turn curve for fleeing; ProcessFleeTurn returns to Flee.
    /// </summary>
    private void SetFleeTurn()
    {
        m_currentState = State.FleeTurn;
        m_stateTime = Time.time;
        m_fromRotation = ActorTransform.rotation;
        m_toRotation = null;

        var animator = Animator;
        animator.Trigger("MoveTurn");
    }

    /// <summary>
    /// Same stopping sequence as SetMoveToIdle, ending in Idle after the transition frames.
    /// </summary>
    private void SetFleeToIdle()
    {
        if (m_useTransitions)
        {
            m_currentState = State.FleeToIdle;
            m_stateTime = Time.time;
            m_fromRotation = ActorTransform.rotation;
            m_toRotation = null;
            m_navMeshAgent.isStopped = true;
            m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

            var animator = Animator;
            SetAnimatorVariableMoveSpeedTransition(animator, m_animatorVariableMoveSpeed);
            SetAnimatorVariableMoveSpeed(animator, 0f);
            SetAnimatorVariableFoot(animator, CalculateFoot());
        }
        else
        {
            SetIdle(true);
        }
    }

    /// <summary>
    /// Zeroes MoveSpeed and Turn so the step animation is not blended with locomotion, then plays
    /// the step's trigger.
    /// </summary>
    private void SetStep(Step a_step)
    {
        m_currentState = State.Step;
        m_stateTime = Time.time;

        var animator = Animator;
        SetAnimatorVariableMoveSpeed(animator, 0f);
        SetAnimatorVariableTurn(animator, 0f);

        m_stepInfo = GetStepInfo(a_step);
        animator.Trigger(m_stepInfo.Animation);

        // Resetting the travelled distance and start time lets MoveToProgress apply the step curve
        // from zero.
        m_lastDistance = 0f;
        m_stepTime = Time.time;
    }

    /// <summary>
    /// The Taunt state has no exit of its own; it ends when the animator reports the Taunt state
    /// exited and OnTauntExit returns to Idle.
    /// </summary>
    private void SetTaunt()
    {
        Animator.Trigger("TurnShuffleEnd");

        m_currentState = State.Taunt;
        m_stateTime = Time.time;
        Animator.Trigger("Taunt");
    }
    #endregion

    #region Process Functions
    /// <summary>
    /// Decides whether to leave idle, then updates the Turn parameter toward the target; it never
    /// rotates the transform itself and only starts an idle turn when the angle is large enough.
    /// </summary>
    private void ProcessIdle()
    {
        var target = m_controller.Target;

        bool isBlocking = m_isBlocking != 0;

        // While blocking without permission to move, no transitions are tried and only the facing
        // logic below runs.
        if (!isBlocking || m_controller.CanMoveWhileBlocking)
        {
            bool relaxing = false;
            if (m_canRelax)
            {
                relaxing = CanRelax();
                // The roll happens only while relax conditions hold and the check time has passed;
                // otherwise the previous roll stands.
                if (relaxing && nextRelaxCheck < Time.time)
                {
                    isRelaxing = UnityEngine.Random.Range(0f, 1f) < m_relaxChance;
                    nextRelaxCheck = Time.time + m_relaxCheckInterval.x + UnityEngine.Random.Range(0f, m_relaxCheckInterval.y);
                }

                // Relaxing suppresses move, flee and step but still allows a taunt.
                relaxing = relaxing && isRelaxing;
            }

            if (!relaxing)
            {
                if (ConditionalSetMove())
                {
                    return;
                }

                if (ConditionalSetFlee())
                {
                    return;
                }

                if (ConditionalSetStep())
                {
                    return;
                }
            }

            // Order matters: move beats flee, flee beats step, and a taunt is tried only when none
            // of those fired.
            if (ConditionalSetTaunt())
            {
                return;
            }
        }

        // The direction to the target is flattened and normalized; a zero vector or a paused frame
        // (deltaTime 0) skips the facing update.
        var actorTransform = ActorTransform;
        var toTarget = target.transform.position - actorTransform.position;
        toTarget.y = 0f;
        toTarget.Normalize();
        if (toTarget.sqrMagnitude > 0f && Time.deltaTime > 0f)
        {
            var forward = actorTransform.forward;
            var angle = MathUtils.QuickAngle(forward, toTarget);

            // Check turning.
            if (angle > 1f)
            {
                // Use turning offset for idle turning.
                if (Vector3.Dot(actorTransform.right, toTarget) < 0f)
                {
                    // The sign comes from the right vector, so a target on the left gives a
                    // negative Turn value.
                    angle = -angle;
                }
                // For example, an angle of -30 with m_turnAngle 45 gives a Turn of -0.667; angles
                // beyond ±45 clamp to ±1.
                SetAnimatorVariableTurn(Animator, Mathf.Clamp(angle  / m_turnAngle, -1f, 1f));

                // If we currently require a large direction change (as determined by our change in angle over a few frames),
                // update play the turn idling idle (shuffle).
                if (Mathf.Abs(angle) > m_turnAngle)
                {
                    // Past m_turnAngle, the shuffle turn state takes over and does the actual
                    // rotating.
                    SetIdleTurn(angle);
                    return;
                }
            }
            else
            {
                SetAnimatorVariableTurn(Animator, 0f);
            }
        }
    }

    /// <summary>
    /// Relaxing is possible only when the combatant is neither looking to attack nor in the inner
    /// melee zone, and the target is within the AI data's RelaxRadius.
    /// </summary>
    private bool CanRelax()
    {
        return !m_processCache.IsCombatantLookingToAttack &&
            !m_processCache.IsCombatantInMeleeInner &&
            m_processCache.DistanceToTarget < m_controller.AIData.RelaxRadius;
    }

    /// <summary>
    /// Runs the same transition checks as ProcessIdle, then rotates toward the target at
    /// m_rotationRateIdle until the step gets small or its direction reverses.
    /// </summary>
    private void ProcessIdleTurn()
    {
        var target = m_controller.Target;

        bool isBlocking = m_isBlocking != 0;

        if (!isBlocking || m_controller.CanMoveWhileBlocking)
        {
            bool relaxing = false;
            if (m_canRelax)
            {
                relaxing = CanRelax();
                if (relaxing && nextRelaxCheck < Time.time)
                {
                    isRelaxing = UnityEngine.Random.Range(0f, 1f) < m_relaxChance;
                    nextRelaxCheck = Time.time + m_relaxCheckInterval.x + UnityEngine.Random.Range(0f, m_relaxCheckInterval.y);
                }

                relaxing = relaxing && isRelaxing;
            }

            if (!relaxing)
            {
                if (ConditionalSetMove())
                {
                    return;
                }

                if (ConditionalSetFlee())
                {
                    return;
                }

                if (ConditionalSetStep())
                {
                    return;
                }
            }

            if (ConditionalSetTaunt())
            {
                return;
            }
        }

        var actorTransform = ActorTransform;
        var toTarget = target.transform.position - actorTransform.position;
        toTarget.y = 0f;
        toTarget.Normalize();
        if (toTarget.sqrMagnitude > 0f && Time.deltaTime > 0f)
        {
            // Calculate a direction to turn towards our target.
            var forward = actorTransform.forward;
            // For example, 120 degrees per second at a deltaTime of 0.02 allows at most 2.4
            // degrees of rotation this frame.
            var towards = Vector3.RotateTowards(forward, toTarget, m_rotationRateIdle * Time.deltaTime * Mathf.Deg2Rad, 0f).normalized;

            // Set new rotation.
            var angle = MathUtils.QuickAngle(forward, towards);
            var totalAngle = MathUtils.QuickAngle(forward, toTarget);
            var right = actorTransform.right;
            // A step of 1 or less means the facing is nearly aligned; it returns to Idle without
            // restarting the taunt timer.
            if (angle > 1f)
            {
                actorTransform.rotation = Quaternion.LookRotation(towards);
            }
            else
            {
                // We're no longer rotating, switch back to idling.
                SetIdle(false);
                return;
            }

            // Both angles take their sign from this frame's step, so the Turn parameter reflects
            // the remaining total angle on the side being turned toward.
            if (Vector3.Dot(right, towards) < 0f)
            {
                angle = -angle;
                totalAngle = -totalAngle;
            }
            SetAnimatorVariableTurn(Animator, Mathf.Clamp(totalAngle / m_turnAngle, -1f, 1f));

            // If we currently require a large direction change (as determined by our change in angle over a few frames),
            // update play the turn idling idle (shuffle).
            if (Mathf.Sign(angle) != Mathf.Sign(m_turn))
            {
                // If the step now points the other way from the turn that started this state, a
                // large step starts a new turn in that direction and a small one ends the turn.
                if (Mathf.Abs(angle) > m_turnAngle)
                {
                    SetIdleTurn(angle);
                    return;
                }

                // We've reversed our direction, time to idle!
                SetIdle(false);
                return;
            }
        }
    }

    /// <summary>
    /// Transition from idle into movement: the curve value scales agent speed, and path-reversal
    /// checks are disabled until Move is reached.
    /// </summary>
    private void ProcessIdleToMove()
    {
        // Frame counts are turned into seconds at 30 per second; Clamp01 guarantees animationTime
        // reaches exactly 1, so the equality check below does fire.
        var totalTime = m_idleToMoveFrames / 30f;
        var animationTime = Mathf.Clamp01((Time.time - m_stateTime) / totalTime);
        var progress = Mathf.Clamp01(m_idleToMoveCurve.Evaluate(animationTime));
        ProcessMoveInternal(progress, false);

        if (animationTime == 1f)
        {
            SetMove();
        }
    }

    /// <summary>
    /// Same timing as ProcessIdleToMove, reusing the idle-to-move curve and frames for fleeing.
    /// </summary>
    private void ProcessIdleToFlee()
    {
        var totalTime = m_idleToMoveFrames / 30f;
        var animationTime = Mathf.Clamp01((Time.time - m_stateTime) / totalTime);
        var progress = Mathf.Clamp01(m_idleToMoveCurve.Evaluate(animationTime));
        ProcessFleeInternal(progress, false);

        if (animationTime == 1f)
        {
            SetFlee();
        }
    }

    /// <summary>
    /// Each Move frame first checks whether to stop, then whether a relax roll should send the
    /// actor to idle, before moving at full speed.
    /// </summary>
    private void ProcessMove()
    {
        if (ConditionalSetIdle())
        {
            return;
        }

        bool relaxing = false;
        if (m_canRelax)
        {
            relaxing = CanRelax();
            if (relaxing && nextRelaxCheck < Time.time)
            {
                isRelaxing = UnityEngine.Random.Range(0f, 1f) < m_relaxChance;
                nextRelaxCheck = Time.time + m_relaxCheckInterval.x + UnityEngine.Random.Range(0f, m_relaxCheckInterval.y);
            }

            relaxing = relaxing && isRelaxing;
            if (relaxing)
            {
                SetMoveToIdle();
                return;
            }
        }

        // A multiplier of 1 with updates allowed means full speed with smoothing and path-reversal
        // detection.
        ProcessMoveInternal(1f, true);
    }

    /// <summary>
    /// Scales speed by the turn curve over m_moveTurnFrames, then resumes Move, which draws a new
    /// stopping fraction.
    /// </summary>
    private void ProcessMoveTurn()
    {
        var totalTime = m_moveTurnFrames / 30f;
        var animationTime = Mathf.Clamp01((Time.time - m_stateTime) / totalTime);
        var progress = Mathf.Clamp01(m_moveTurnCurve.Evaluate(animationTime));
        ProcessMoveInternal(progress, false);

        if (animationTime == 1f)
        {
            SetMove();
        }
    }

    /// <summary>
    /// Shared by Move, MoveTurn and IdleToMove. It chooses a speed factor, repaths toward the
    /// destination or target, may start a turn on path reversal, rotates the actor, then updates
    /// the animator parameters.
    /// </summary>
    private void ProcessMoveInternal(float a_speedMultiplier, bool a_allowUpdate)
    {
        // Special settings based on certain movement/state conditions.
        var obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        // Precedence for the speed factor: an explicit Destination, then looking to attack, then
        // being inside OuterRadius; otherwise m_moveInSpeed applies.
        var targetSpeed = m_moveInSpeed;

        // Get all of our destination/target information.
        var target = m_controller.Target;
        var destination = target.transform as Transform;

        // ReferenceEquals bypasses Unity's overloaded null check, so only a truly null reference
        // counts as no destination.
        if (!ReferenceEquals(m_controller.Destination, null))
        {
            destination = m_controller.Destination;
            targetSpeed = m_moveToDestinationSpeed;
            obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        }
        else if (m_processCache.IsCombatantLookingToAttack)
        {
            targetSpeed = m_moveToAttackSpeed;
            obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        }
        else if (m_processCache.DistanceToTarget < m_controller.AIData.OuterRadius)
        {
            targetSpeed = m_approachSpeed;
        }

        // Smooth our current speed to our target.
        m_lastSpeed = m_currentState != State.Move ? targetSpeed : Mathf.SmoothDamp(m_lastSpeed, targetSpeed, ref m_speedVelocity, m_moveSmoothTime, Mathf.Infinity, Time.deltaTime < 0.001f ? 0.02f : Time.deltaTime);
        // Only the Move state smooths; transitional states snap m_lastSpeed to the target factor.
        // A deltaTime under 0.001 is replaced by 0.02. For example, a MoveSpeed of 4 and a factor
        // of 0.8 give a speed of 3.2, and a transition multiplier of 0.5 then sets the agent to
        // 1.6.
        var speed = m_processCache.MoveSpeed * m_lastSpeed;

        // Calculate movement path.
        m_navMeshAgent.CalculatePath(destination.position, m_navMeshPath);
        // The multiplier slows the agent during transitions without changing m_lastSpeed, which
        // the animator still receives.
        m_navMeshAgent.speed = speed * a_speedMultiplier;
        m_navMeshAgent.obstacleAvoidanceType = obstacleAvoidanceType;

        // Attempt to properly path around other combatants (so we don't have them in our face).
        if (ReferenceEquals(m_controller.Destination, null))
        {
            // Only when chasing the target: the path is recomputed to end short of the target on
            // the side it approaches from.
            var cornerCount = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
            if (cornerCount >= 2)
            {
                // Vector from the final corner back toward the previous one, pointing away from
                // the target along the approach.
                var finalSegment = m_navMeshPathCorners[cornerCount - 2] - m_navMeshPathCorners[cornerCount - 1];
                var finalSegmentNormal = finalSegment.normalized;
                // For example, radii of 0.5 and 0.5 with a 3-unit final segment put the goal 1
                // unit before the target's position; a segment shorter than the combined radii
                // caps the offset at its own length.
                var interceptPoint = destination.position + finalSegmentNormal * Mathf.Min(finalSegment.magnitude, target.Radius + m_targetable.Radius);
                m_navMeshAgent.CalculatePath(interceptPoint, m_navMeshPath);
            }
        }

        // Set explicitly after the final CalculatePath, so the agent follows the adjusted path.
        m_navMeshAgent.SetPath(m_navMeshPath);

        // Calculate new rotation.
        var actorTransform = ActorTransform;
        var position = actorTransform.position;
        var steeringTarget = m_navMeshAgent.steeringTarget;
        var toTarget = (steeringTarget - position);
        // A negative dot means the new steering target lies opposite the previous one; the actor
        // then stops and plays a move turn instead of steering round instantly.
        if (a_allowUpdate && m_faceDestinations)
        {
            // If we have changed our path direction (eg. from the original direction of travel), 
            // then allow a rotation shuffle to be played.
            var lastDirection = toTarget.normalized;
            var toLastTarget = m_lastSteeringTarget - position;
            // m_lastSteeringTarget is not updated on this path, so during MoveTurn the comparison
            // resumes against the same old target.
            if (Vector3.Dot(lastDirection, toLastTarget.normalized) < 0f)
            {
                SetMoveTurn();
                m_navMeshAgent.speed = 0f;
                return;
            }
        }
        // Stored every frame that does not trigger a turn, including transition frames, where no
        // reversal check runs.
        m_lastSteeringTarget = steeringTarget;

        // Rotate.
        var flattenedDelta = toTarget;
        flattenedDelta.y = 0;
        flattenedDelta.Normalize();
        var direction = flattenedDelta;
        // When the steering target is directly above or below the actor, the flattened direction
        // is zero, so the destination is used for facing instead.
        if (direction.sqrMagnitude == 0f)
        {
            direction = destination.position - position;
            direction.y = 0f;
            direction.Normalize();
        }

        if (direction.sqrMagnitude > 0f && Time.deltaTime > 0f)
        {
            // During transitions with m_faceDestinations, rotation is a slerp from the captured
            // start toward the path direction by progress; otherwise a rate-limited turn at
            // m_rotationRate applies.
            if (a_speedMultiplier < 1f && m_faceDestinations)
            {
                var currentRotation = Quaternion.LookRotation(direction);
                if (!m_toRotation.HasValue)
                {
                    m_toRotation = currentRotation;
                }
                // The latched m_toRotation is used only for the MoveDirection parameter; the slerp
                // itself follows the live direction each frame.
                actorTransform.rotation = Quaternion.Slerp(m_fromRotation, currentRotation, a_speedMultiplier);
            }
            else
            {
                var forward = actorTransform.forward;
                // The 1-degree threshold avoids rewriting the rotation for negligible changes.
                var towards = Vector3.RotateTowards(forward, direction, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0f).normalized;
                var angle = MathUtils.QuickAngle(forward, towards);
                if (angle > 1f)
                {
                    actorTransform.rotation = Quaternion.LookRotation(towards);
                }
            }
        }

        // Update animator.
        var animator = m_controller.Animator;
        // Move sends the smoothed factor itself as MoveSpeed, not the world speed.
        var animatorSpeed = m_lastSpeed;
        SetAnimatorVariableMoveSpeed(animator, animatorSpeed);
        if (m_useTransitions)
        {
            SetAnimatorVariableMoveSpeedTransition(animator, animatorSpeed);
        }
        if (!m_toRotation.HasValue)
        {
            // Signed angle between facing and path direction, divided by 180; for example 90 gives
            // 0.5 and -90 gives -0.5.
            var direction2 = MathUtils.SignedAngle(actorTransform.forward, flattenedDelta) / 180;
            SetAnimatorVariableMoveDirection(animator, direction2);
        }
        else
        {
            // During a latched transition this is the unsigned total turn over 180, so it never
            // goes negative.
            var angle = Quaternion.Angle(m_fromRotation, m_toRotation.Value) / 180f;
            SetAnimatorVariableMoveDirection(animator, angle);
        }
    }

    /// <summary>
    /// Waits out m_moveToIdleFrames after SetMoveToIdle has already stopped the agent, then enters
    /// Idle with a fresh taunt timer.
    /// </summary>
    private void ProcessMoveToIdle()
    {
        var totalTime = m_moveToIdleFrames / 30f;
        var animationTime = Mathf.Clamp01((Time.time - m_stateTime) / totalTime);

        if (animationTime == 1f)
        {
            SetIdle(true);
        }
    }

    /// <summary>
    /// Each Flee frame may stop, switch to approaching, or keep fleeing, in that order.
    /// </summary>
    private void ProcessFlee()
    {
        if (ConditionalSetIdle())
        {
            return;
        }

        // A controller Destination always overrides fleeing.
        if (!ReferenceEquals(m_controller.Destination, null))
        {
            SetMove();
            return;
        }

        var distanceToTarget = m_processCache.DistanceToTarget;
        // If it can attack and is already at least 1 unit beyond TargetRadius, the actor
        // approaches again instead of backing further.
        if (m_processCache.CanCombatantAttack && distanceToTarget >= m_controller.AIData.TargetRadius + 1f)
        {
            SetMove();
            return;
        }
        
        // An aggressive melee combatant that is looking to attack also turns back toward the
        // target once it has cleared TargetRadius + 1.
        if (m_controller.Mode == AIMode.Melee && !m_isCoward && m_processCache.IsCombatantLookingToAttack && distanceToTarget >= m_controller.AIData.TargetRadius + 1f)
        {
            SetMove();
            return;
        }

        ProcessFleeInternal(1f, true);
    }

    /// <summary>
    /// Flee counterpart of ProcessMoveTurn, sharing the same curve and frame count.
    /// </summary>
    private void ProcessFleeTurn()
    {
        var totalTime = m_moveTurnFrames / 30f;
        var animationTime = Mathf.Clamp01((Time.time - m_stateTime) / totalTime);
        var progress = Mathf.Clamp01(m_moveTurnCurve.Evaluate(animationTime));
        ProcessFleeInternal(progress, false);

        if (animationTime == 1f)
        {
            SetFlee();
        }
    }

    /// <summary>
    /// Shared by Flee, FleeTurn and IdleToFlee. It follows a path to m_fleeDestination; unless
    /// m_faceDestinations is set it keeps facing the target, so the actor backs away.
    /// </summary>
    private void ProcessFleeInternal(float a_speedMultiplier, bool a_allowUpdate)
    {
        var target = m_controller.Target;

        // Update our flee target.
        if (a_allowUpdate && Time.time >= m_nextFleeUpdate)
        {
            UpdateFleeDestination();
        }

        // Smooth our current speed to our target.
        m_lastSpeed = m_currentState != State.Flee ? m_fleeSpeed : Mathf.SmoothDamp(m_lastSpeed, m_fleeSpeed, ref m_speedVelocity, m_moveSmoothTime, Mathf.Infinity, Time.deltaTime < 0.001f ? 0.02f : Time.deltaTime);
        // Smoothing follows the same rule as ProcessMoveInternal, but toward the single
        // m_fleeSpeed factor.
        var speed = m_processCache.MoveSpeed * m_lastSpeed;

        // Calculate movement path.
        m_navMeshAgent.CalculatePath(m_fleeDestination, m_navMeshPath);

        // Unlike approaching, no obstacle avoidance type is set here, so the agent keeps whatever
        // the last state left.
        m_navMeshAgent.SetPath(m_navMeshPath);

        m_navMeshAgent.speed = speed * a_speedMultiplier;

        // Calculate new rotation.
        var actorTransform = ActorTransform;
        var position = actorTransform.position;
        var steeringTarget = m_navMeshAgent.steeringTarget;
        var toTarget = (steeringTarget - position);

        if (a_allowUpdate && m_faceDestinations)
        {
            // If we have changed our path direction (eg. from the original direction of travel), 
            // then allow a rotation shuffle to be played.
            var lastDirection = toTarget.normalized;
            var toLastTarget = m_lastSteeringTarget - position;
            if (Vector3.Dot(lastDirection, toLastTarget.normalized) < 0f)
            {
                SetFleeTurn();
                m_navMeshAgent.speed = 0f;
                return;
            }
        }
        m_lastSteeringTarget = steeringTarget;

        var flattenedDelta = toTarget;
        flattenedDelta.y = 0f;
        flattenedDelta.Normalize();
        var direction = flattenedDelta;
        // Without m_faceDestinations the facing always points at the target, not along the flee
        // path.
        if (!m_faceDestinations || direction.sqrMagnitude == 0f)
        {
            direction = target.transform.position - position;
            direction.y = 0f;
            direction.Normalize();
        }

        if (direction.sqrMagnitude > 0f && Time.deltaTime > 0f)
        {
            if (a_speedMultiplier < 1f && m_faceDestinations)
            {
                var currentRotation = Quaternion.LookRotation(direction);
                if (!m_toRotation.HasValue)
                {
                    m_toRotation = currentRotation;
                }
                actorTransform.rotation = Quaternion.Slerp(m_fromRotation, currentRotation, a_speedMultiplier);
            }
            else
            {
                var forward = actorTransform.forward;
                var towards = Vector3.RotateTowards(forward, direction, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0f).normalized;
                var angle = MathUtils.QuickAngle(forward, towards);
                if (angle > 1f)
                {
                    actorTransform.rotation = Quaternion.LookRotation(towards);
                }
            }
        }

        // Update animator.
        var animator = m_controller.Animator;
        // Flee reports world speed divided by the base value; for example 4 × 0.4 / 4 gives 0.4,
        // and the transition multiplier is included in the speed used here.
        var animatorSpeed = speed / m_controller.MoveSpeed.BaseValue;
        SetAnimatorVariableMoveSpeed(animator, animatorSpeed);
        if (m_useTransitions)
        {
            SetAnimatorVariableMoveSpeedTransition(animator, animatorSpeed);
        }
        if (!m_toRotation.HasValue)
        {
            var direction2 = MathUtils.SignedAngle(actorTransform.forward, flattenedDelta) / 180f;
            SetAnimatorVariableMoveDirection(animator, direction2);
        }
        else
        {
            var angle = Quaternion.Angle(m_fromRotation, m_toRotation.Value) / 180f;
            SetAnimatorVariableMoveDirection(animator, angle);
        }
    }

    /// <summary>
    /// Flee counterpart of ProcessMoveToIdle, using the same frame count.
    /// </summary>
    private void ProcessFleeToIdle()
    {
        var totalTime = m_moveToIdleFrames / 30f;
        var animationTime = Mathf.Clamp01((Time.time - m_stateTime) / totalTime);

        if (animationTime == 1f)
        {
            SetIdle(true);
        }
    }

    /// <summary>
    /// Advances the step by elapsed time, turning toward the target while stepping, and returns to
    /// Idle without restarting the taunt timer when the step's frames are done.
    /// </summary>
    private void ProcessStep()
    {
        var target = m_controller.Target;
        // Timing uses m_stepTime, set in SetStep; for 20 frames the step lasts about 0.667 s.
        var totalTime = m_stepInfo.Frames / 30f;
        var animationTime = Mathf.Clamp01((Time.time - m_stepTime) / totalTime);

        // Has no effect when animator deltas move the actor; in that case the step animation
        // supplies the displacement.
        MoveToProgress(animationTime, m_stepInfo);

        var actorTransform = ActorTransform;
        var toTarget = target.transform.position - actorTransform.position;
        toTarget.y = 0f;
        toTarget.Normalize();
        if (toTarget.sqrMagnitude > 0f && Time.deltaTime > 0f)
        {
            // Calculate a direction to turn towards our target.
            var forward = actorTransform.forward;
            var towards = Vector3.RotateTowards(forward, toTarget, m_rotationRate * Time.deltaTime * Mathf.Deg2Rad, 0f).normalized;

            var angle = MathUtils.QuickAngle(forward, towards);
            if (angle > 1f)
            {
                actorTransform.rotation = Quaternion.LookRotation(towards);
            }
        }

        // SetIdle also schedules the next step, so steps cannot chain without waiting another step
        // interval.
        if (animationTime == 1f)
        {
            SetIdle(false);
        }
    }

    /// <summary>
    /// Only keeps facing the target; leaving this state depends on the animator exit callback
    /// registered in Begin.
    /// </summary>
    private void ProcessTaunt()
    {
        var actorTransform = ActorTransform;
        var toTarget = m_controller.Target.transform.position - actorTransform.position;
        toTarget.y = 0f;
        toTarget.Normalize();
        if (toTarget.sqrMagnitude > 0f && Time.deltaTime > 0f)
        {
            // Calculate a direction to turn towards our target.
            var forward = actorTransform.forward;
            var towards = Vector3.RotateTowards(forward, toTarget, m_rotationRateIdle * Time.deltaTime * Mathf.Deg2Rad, 0f).normalized;

            var angle = MathUtils.QuickAngle(forward, towards);
            if (angle > 1f)
            {
                actorTransform.rotation = Quaternion.LookRotation(towards);
            }
        }
    }
    #endregion

    #region Conditional Functions
    /// <summary>
    /// Called from Move and Flee. It returns true after starting a stop, and false when movement
    /// should continue.
    /// </summary>
    private bool ConditionalSetIdle()
    {
        var target = m_controller.Target;

        bool isBlocking = m_isBlocking != 0;
        // Blocking without permission to move forces a stop before any distance rule applies.
        if (isBlocking && !m_controller.CanMoveWhileBlocking)
        {
            SetMoveToIdle();
            return true;
        }

        // While a Destination is set, arriving is handled elsewhere; this check never stops the
        // actor.
        if (!ReferenceEquals(m_controller.Destination, null))
        {
            return false;
        }

        var radialDistance = m_processCache.DistanceToTarget;
        // Non-polite combat stops as soon as the actor is within the combined radii plus 0.5; for
        // example radii of 0.5 and 0.7 give 1.7.
        if (!m_controller.PoliteCombat)
        {
            if (radialDistance > target.Radius + m_targetable.Radius + 0.5f)
            {
                return false;
            }

            SetMoveToIdle();
            return true;
        }

        // Given an aggressive and we're close to the target.
        if (m_controller.Mode == AIMode.Melee && !m_isCoward)
        {
            // An aggressive melee combatant keeps moving until touching the target while it can
            // attack or is looking to attack.
            if (m_processCache.CanCombatantAttack && radialDistance > target.Radius + m_targetable.Radius)
            {
                return false;
            }

            if (m_processCache.IsCombatantLookingToAttack && radialDistance > target.Radius + m_targetable.Radius)
            {
                return false;
            }

            if (m_currentState == State.Move)
            {
                // Stops somewhere between TargetRadius + 1 and OuterRadius - 1, chosen by the
                // random fraction drawn in SetMove.
                if (radialDistance <= Mathf.Lerp(m_controller.AIData.TargetRadius + 1f, m_controller.AIData.OuterRadius - 1f, m_stateFraction))
                {
                    SetMoveToIdle();
                    return true;
                }
            }
            else if (radialDistance >= m_controller.AIData.TargetRadius + 0.5f)
            {
                // When fleeing, the actor stops once it is at least half a unit beyond
                // TargetRadius.
                SetMoveToIdle();
                return true;
            }
        }
        // Given ranged combat and we're close enough.
        else
        {
            // Ranged or cowardly actors keep to the ring between OuterRadius and RangedRadius.
            if (m_currentState == State.Move)
            {
                // For example, OuterRadius 6, RangedRadius 12 and a fraction of 0.25 stop the
                // approach at Lerp(7, 11, 0.25) = 8.
                if (radialDistance <= Mathf.Lerp(m_controller.AIData.OuterRadius + 1f, m_controller.AIData.RangedRadius - 1f, m_stateFraction))
                {
                    SetMoveToIdle();
                    return true;
                }
            }
            else
            {
                // A ranged flee is abandoned, without stopping, while it can attack and is not
                // touching; ProcessFlee then sends it to Move.
                if (m_processCache.CanCombatantAttack && radialDistance > target.Radius + m_targetable.Radius)
                {
                    return false;
                }

                // Otherwise a ranged flee ends once the actor is at least 1 unit beyond
                // OuterRadius.
                if (radialDistance >= m_controller.AIData.OuterRadius + 1f)
                {
                    SetMoveToIdle();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Called from the idle states; it returns true after starting the idle-to-move transition.
    /// </summary>
    private bool ConditionalSetMove()
    {
        var target = m_controller.Target;

        // If we are approaching a destination, break our idle.
        if (!ReferenceEquals(m_controller.Destination, null))
        {
            SetIdleToMove();
            return true;
        }

        var radialDistance = m_processCache.DistanceToTarget;

        // If we're too far away, assess closer to the target.
        if (m_controller.Mode == AIMode.Melee && !m_isCoward)
        {
            // Non-polite melee uses the same combined-radii-plus-0.5 threshold as
            // ConditionalSetIdle, so the actor moves above it and stops at or below it.
            if (!m_controller.PoliteCombat)
            {
                if (radialDistance > target.Radius + m_targetable.Radius + 0.5f)
                {
                    SetIdleToMove();
                    return true;
                }
                return false;
            }

            // Being allowed to attack pulls an aggressive melee combatant in until it touches the
            // target.
            if (m_processCache.CanCombatantAttack && radialDistance > target.Radius + m_targetable.Radius)
            {
                SetIdleToMove();
                return true;
            }

            // Outside OuterRadius, an aggressive melee combatant always closes in.
            if (radialDistance > m_controller.AIData.OuterRadius)
            {
                SetIdleToMove();
                return true;
            }

            // Looking to attack and allowed to attack, it moves in from TargetRadius or farther.
            if (m_processCache.CanCombatantAttack && m_processCache.IsCombatantLookingToAttack && 
                radialDistance >= m_controller.AIData.TargetRadius)
            {
                SetIdleToMove();
                return true;
            }
        }
        else if (radialDistance > m_controller.AIData.RangedRadius)
        {
            // Ranged and cowardly actors move only when outside RangedRadius.
            SetIdleToMove();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fleeing from idle happens only in polite combat, when the actor is closer than its ring's
    /// inner edge.
    /// </summary>
    private bool ConditionalSetFlee()
    {
        if (!m_controller.PoliteCombat)
        {
            return false;
        }

        var radialDistance = m_processCache.DistanceToTarget;
        if (m_controller.Mode == AIMode.Melee && !m_isCoward)
        {
            // Check to see if we are too close and should flee.
            if (radialDistance < m_controller.AIData.TargetRadius)
            {
                // The aggressive melee inner edge is TargetRadius; ranged or cowardly actors flee
                // from anywhere inside OuterRadius.
                SetIdleToFlee();
                return true;
            }
        }
        else
        {
            if (radialDistance < m_controller.AIData.OuterRadius)
            {
                SetIdleToFlee();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Polite combat only. It steps back when a melee actor is touching the target, or takes a
    /// random free step once the step timer expires.
    /// </summary>
    private bool ConditionalSetStep()
    {
        if (!m_controller.PoliteCombat)
        {
            return false;
        }

        var actorTransform = ActorTransform;
        var target = m_controller.Target;
        var radialDistance = m_processCache.DistanceToTarget;

        // Being inside the combined radii allows a step back even before the step timer has
        // expired.
        bool stepBack = m_controller.Mode == AIMode.Melee && radialDistance < target.Radius + m_targetable.Radius;
        bool stepTime = Time.time >= m_nextStepTime;

        // Don't check steps unless we're allowed.
        if (!stepBack && !stepTime)
        {
            return false;
        }

        // Determine proximities to other targets.
        var desiredSteps = Step.All;
        // Each nearby combatant removes at most one direction: side checks win over front and
        // back, so a neighbour with a right dot of 0.7 and a forward dot of 0.7 removes only
        // Right.
        var position = actorTransform.position;
        var forward = actorTransform.forward;
        var right = actorTransform.right;
        // Neighbours within twice the actor's radius plus 1 count as crowding; a radius of 0.5
        // gives 2.
        var proximityRadius = m_targetable.Radius * 2f + 1f;
        var proximityTargets = m_targetable.EnumerateWithinRadius(proximityRadius, TeamType.All);
        for (var i = 0; i < proximityTargets.size; ++i)
        {
            var proximityTarget = proximityTargets[i];
            var toTarget = proximityTarget.transform.position - position;
            toTarget.y = 0f;
            toTarget.Normalize();

            var rightDot = Vector3.Dot(toTarget, right);
            var forwardDot = Vector3.Dot(toTarget, forward);
            // A dot beyond ±0.5 means the neighbour lies within about 60 degrees of that axis.
            if (rightDot < -0.5f)
            {
                desiredSteps &= ~Step.Left;
            }
            else if (rightDot > 0.5f)
            {
                desiredSteps &= ~Step.Right;
            }
            else if (forwardDot > 0.5f)
            {
                desiredSteps &= ~Step.Forward;
            }
            else if (forwardDot < -0.5f)
            {
                desiredSteps &= ~Step.Backward;
            }
        }

        // Determine proximities to relative targets for our current combat mode.
        var destinationRing = new Vector2(m_controller.AIData.TargetRadius, m_controller.AIData.OuterRadius);
        // Melee uses the ring from TargetRadius to OuterRadius; ranged uses OuterRadius to
        // RangedRadius.
        if (m_controller.Mode == AIMode.Ranged)
        {
            destinationRing = new Vector2(m_controller.AIData.OuterRadius, m_controller.AIData.RangedRadius);
        }

        // Too close to the ring's inner edge rules out stepping forward; too far beyond its outer
        // edge rules out stepping back.
        if (radialDistance < destinationRing.x - 0.5f)
        {
            desiredSteps &= ~Step.Forward;
        }

        if (radialDistance > destinationRing.y + 0.5f)
        {
            desiredSteps &= ~Step.Backward;
        }

        // Collect possible steps.
        if ((desiredSteps & Step.Left) != 0 && !CanStep(Step.Left))
        {
            // Each remaining direction is kept only if a navmesh raycast to the full step distance
            // is unobstructed.
            desiredSteps &= ~Step.Left;
        }

        if ((desiredSteps & Step.Right) != 0 && !CanStep(Step.Right))
        {
            desiredSteps &= ~Step.Right;
        }

        if ((desiredSteps & Step.Forward) != 0 && !CanStep(Step.Forward))
        {
            desiredSteps &= ~Step.Forward;
        }

        if ((desiredSteps & Step.Backward) != 0 && !CanStep(Step.Backward))
        {
            desiredSteps &= ~Step.Backward;
        }

        // If we're too close to the target, step backwards.
        if (stepBack && (desiredSteps & Step.Backward) != 0)
        {
            // A step back takes priority; if stepping back is blocked and the step timer has not
            // expired, no step happens.
            SetStep( Step.Backward);
            return true;
        }

        // If we haven't stepped in a while, try stepping to a random opposite target.
        if (stepTime && desiredSteps != Step.None)
        {
            // Expands the remaining flags into the shared list in a fixed order, so each allowed
            // direction gets an equal chance.
            if ((desiredSteps & Step.Left) != 0) { m_stepIndices.Add(Step.Left); }
            if ((desiredSteps & Step.Right) != 0) { m_stepIndices.Add(Step.Right); }
            if ((desiredSteps & Step.Forward) != 0) { m_stepIndices.Add(Step.Forward); }
            if ((desiredSteps & Step.Backward) != 0) { m_stepIndices.Add(Step.Backward); }
            // The integer Random.Range excludes its upper bound, so the index is always within the
            // list.
            var stepIndex = UnityEngine.Random.Range(0, m_stepIndices.Count);
            SetStep(m_stepIndices[stepIndex]);
            // Cleared immediately so the static list is empty for the next caller.
            m_stepIndices.Clear();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tried from the idle states even while relaxing; the taunt timer is restarted only when
    /// SetIdle receives true, including on taunt exit.
    /// </summary>
    private bool ConditionalSetTaunt()
    {
        // Check taunt time.
        if (m_canTaunt && Time.time >= m_nextTauntTime)
        {
            SetTaunt();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies only the distance gained since the last frame, so the summed moves equal the curve's
    /// value times Distance. With Distance 1 and a linear curve, progress going from 0.25 to 0.5
    /// moves 0.25 along the step's rotated direction.
    /// </summary>
    private void MoveToProgress(float a_progress, StepInfo a_stepInfo)
    {
        if (m_hasAnimatorMove)
        {
            return;
        }

        // The curve value is clamped to 0..1, so a curve overshooting 1 cannot carry the actor
        // past the step distance.
        var nextDistance = Mathf.Clamp01(a_stepInfo.Curve.Evaluate(a_progress)) * a_stepInfo.Distance;
        var deltaDistance = nextDistance - m_lastDistance;
        if (deltaDistance != 0f)
        {
            // Uses the current rotation, so the step direction follows any turning ProcessStep
            // applies during the step.
            var deltaDirection = ActorTransform.rotation * a_stepInfo.Direction * deltaDistance;
            m_navMeshAgent.Move(deltaDirection);
        }
        m_lastDistance = nextDistance;
    }

    private bool CanFlee()
    {
        var actorTransform = ActorTransform;
        var target = m_controller.Target;
        var direction = (actorTransform.position - target.transform.position).normalized;
        NavMeshHit hit;
        if (m_navMeshAgent.Raycast(actorTransform.position + direction * 0.1f, out hit))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// NavMeshAgent.Raycast returns true when the navmesh blocks a straight line, so a step is
    /// allowed only if its full distance is clear.
    /// </summary>
    private bool CanStep(Step a_step)
    {
        var actorTransform = ActorTransform;
        var stepInfo = GetStepInfo(a_step);
        var direction = actorTransform.rotation * stepInfo.Direction;
        NavMeshHit hit;
        if (m_navMeshAgent.Raycast(actorTransform.position + direction * stepInfo.Distance, out hit))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Maps a single direction flag to its configured StepInfo.
    /// </summary>
    private StepInfo GetStepInfo(Step a_step)
    {
        switch (a_step)
        {
            case Step.Left: return m_stepInfoLeft;
            case Step.Right: return m_stepInfoRight;
            case Step.Forward: return m_stepInfoForward;
            case Step.Backward: return m_stepInfoBackward;
        }
        throw new NotSupportedException();
    }

    /// <summary>
    /// Picks the nav point nearest the actor inside a ring around the target and schedules the next
    /// refresh.
    /// </summary>
    private void UpdateFleeDestination()
    {
        var target = m_controller.Target;
        var mode = m_controller.Mode;
        // Aggressive melee flees to between TargetRadius + 1 and OuterRadius; ranged or cowardly
        // actors use OuterRadius + 1 to RangedRadius + 2.
        var desiredRadius = new Vector2(m_controller.AIData.TargetRadius + 1f, m_controller.AIData.OuterRadius);

        if (mode == AIMode.Ranged || m_isCoward)
        {
            desiredRadius = new Vector2(m_controller.AIData.OuterRadius + 1f, m_controller.AIData.RangedRadius + 2f);
        }

        var level = Level.Instance;
        var positions = level.GetNavPointsInRange(target.transform.position, desiredRadius);

        // If we have no positions to flee to, try to flee further.
        if (positions.Count == 0)
        {
            // The wider fallback ring applies only to ranged or cowardly actors; melee with no
            // points keeps an empty list.
            if (mode == AIMode.Ranged || m_isCoward)
            {
                desiredRadius = new Vector2(m_controller.AIData.TargetRadius + 1f, m_controller.AIData.OuterRadius + 5f);
                positions = level.GetNavPointsInRange(target.transform.position, desiredRadius);
            }
        }

        var actorTransform = ActorTransform;
        var position = actorTransform.position;
        // With no candidate points the destination stays at the actor's current position.
        m_fleeDestination = position;
        var bestSite = float.MaxValue;

        // Squared distance is enough to compare candidates and picks the nearest one to the actor,
        // not the farthest from the target.
        for (var i = 0; i < positions.Count; ++i)
        {
            var sample = positions[i];
            var vector = sample - position;
            var siteValue = vector.sqrMagnitude;
            if (siteValue < bestSite)
            {
                m_fleeDestination = sample;
                bestSite = siteValue;
            }
        }

        // With the default delay of 1, the next refresh comes 0.9 to 1.1 seconds later, which
        // keeps actors from refreshing in lockstep.
        m_nextFleeUpdate = Time.time + UnityEngine.Random.Range(m_fleeUpdateDelay * 0.9f, m_fleeUpdateDelay * 1.1f);
    }

    /// <summary>
    /// Compares how far each foot lies ahead along the facing direction; a tie counts as the right
    /// foot leading.
    /// </summary>
    private float CalculateFoot()
    {
        var leftAttach = m_controller.Model.FindAttachNode(m_footLeft);
        var rightAttach = m_controller.Model.FindAttachNode(m_footRight);
        var actorTransform = ActorTransform;
        var position = actorTransform.position;
        var forward = actorTransform.forward;
        var leftDot = Vector3.Dot(forward, leftAttach.position - position);
        var rightDot = Vector3.Dot(forward, rightAttach.position - position);
        if (leftDot > rightDot)
        {
            return 0f;
        }
        return 1f;
    }

    /// <summary>
    /// Registered in Begin for the Taunt animator state and cleared in Complete; it returns to Idle
    /// with fresh taunt and step timers.
    /// </summary>
    private void OnTauntExit(AnimatorStateInfo? a_stateInfo)
    {
        SetIdle(true);
    }

    /// <summary>
    /// Each variable setter compares against its cached copy, so repeated calls with an unchanged
    /// value skip the animator call.
    /// </summary>
    private void SetAnimatorVariableTurn(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableTurn != a_value)
        {
            m_animatorVariableTurn = a_value;
            a_animator.SetFloat(TurnId, a_value);
        }
    }

    private void SetAnimatorVariableMoveSpeed(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableMoveSpeed != a_value)
        {
            m_animatorVariableMoveSpeed = a_value;
            a_animator.SetFloat(MoveSpeedId, a_value);
        }
    }

    private void SetAnimatorVariableMoveSpeedTransition(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableMoveSpeedTransition != a_value)
        {
            m_animatorVariableMoveSpeedTransition = a_value;
            a_animator.SetFloat(MoveSpeedTransitionId, a_value);
        }
    }

    private void SetAnimatorVariableMoveSpeedMultiplier(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableMoveSpeedMultiplier != a_value)
        {
            m_animatorVariableMoveSpeedMultiplier = a_value;
            a_animator.SetFloat(MoveSpeedMultiplierId, a_value);
        }
    }

    private void SetAnimatorVariableMoveDirection(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableMoveDirection != a_value)
        {
            m_animatorVariableMoveDirection = a_value;
            a_animator.SetFloat(MoveDirectionId, a_value);
        }
    }

    private void SetAnimatorVariableFoot(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableFoot != a_value)
        {
            m_animatorVariableFoot = a_value;
            a_animator.SetFloat(FootId, a_value);
        }
    }

    /// <summary>
    /// This one talks to the underlying Animator directly and skips the write when none is
    /// attached, while still updating the cache.
    /// </summary>
    private void SetAnimatorVariableAttackMove(AnimatorProxy a_animator, bool a_value)
    {
        if (m_animatorVariableAttackMove != a_value)
        {
            m_animatorVariableAttackMove = a_value;
            var animator = a_animator.Animator;
            if (animator != null)
            {
                animator.SetBool(AttackMoveId, a_value);
            }
        }
    }
    #endregion

    #region Message Functions
    /// <summary>
    /// Receives animator root-motion deltas while hooked and applies them to the actor's transform.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        var actorTransform = ActorTransform;
        var sqrMagnitude = a_deltaPosition.sqrMagnitude;
        // Deltas at or below Mathf.Epsilon apply rotation only, leaving the position untouched.
        if (sqrMagnitude  > Mathf.Epsilon)
        {
            var position = actorTransform.position;
            // Only in Move: a delta longer than the distance to the next path corner is shortened
            // to land exactly on that corner. For example, a 0.3 delta with the corner 0.2 away
            // moves just 0.2.
            if (m_currentState == State.Move && m_navMeshPath != null)
            {
                var cornerCount = m_navMeshPath.GetCornersNonAlloc(m_navMeshPathCorners);
                if (cornerCount > 1)
                {
                    var toCorner = m_navMeshPathCorners[1] - position;
                    var toCornerSqrMagnitude = (toCorner).sqrMagnitude;
                    if (sqrMagnitude > toCornerSqrMagnitude)
                    {
                        a_deltaPosition = toCorner.normalized * Mathf.Sqrt(toCornerSqrMagnitude);
                    }
                }
            }
            actorTransform.SetPositionAndRotation(position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
        }
        else
        {
            // Composes rotation in local space, the same way as the position branch above.
            actorTransform.rotation *= a_deltaRotation;
        }
    }

    /// <summary>
    /// Counts instead of setting a flag, so one block ending does not clear another that is still
    /// running.
    /// </summary>
    private void OnActionBlockBegin(Fentera.Action a_action)
    {
        ++m_isBlocking;
    }

    private void OnActionBlockComplete(Fentera.Action a_action)
    {
        --m_isBlocking;
    }
    #endregion
}
