/*
 * Drives player locomotion as an Action. Each Process call samples move input, smooths its
 * magnitude and runs an Idle/Move state machine. In Move it turns the actor either toward the
 * input direction or toward a nearby target to strafe around, and sends speed, speed-multiplier
 * and direction floats to the animator through setters that write only on change. The actor's
 * position comes from root motion: Begin adds OnDeltaMove to AnimatorMove.OnMove and Complete
 * removes it, so the two calls must pair. The run button follows the active input device class
 * through a static InputManager callback that Awake adds and OnDestroy removes.
 */
using System.Collections;
using InControl;
using UnityEngine;
using Fentera;

public class ActionMove : Action
{
    /// <summary>
    /// Process handles only Idle and Move; any other value, Turn included, throws
    /// NotSupportedException.
    /// </summary>
    private enum State
    {
        Idle,
        Move,
        Turn
    }

    [SerializeField]
    private float m_rotationRate = 360f;

    [SerializeField]
    private float m_rotationRateTrapLevel = 720f;

    /// <summary>
    /// Degrees per second used instead of the normal rate once quickRun holds in ProcessMove.
    /// </summary>
    [SerializeField]
    private float m_rotationRateRun = 80f;

    [SerializeField]
    private float m_rotationRateStrafe = 1200f;

    [SerializeField]
    private float m_accelerationTime = 0.5f;

    [SerializeField]
    private float m_accelerationWalkToRunTime = 1.5f;

    /// <summary>
    /// Extra seconds, added after the 0.4 s run-up, before the rotation rate switches to
    /// m_rotationRateRun.
    /// </summary>
    [SerializeField]
    private float m_quickRunRotateBuffer = 0.3f;

    /// <summary>
    /// When false, IsRunHeld ignores the button, and run counts as held whenever the lower-body
    /// action allows a transition.
    /// </summary>
    [SerializeField]
    private bool m_useHoldToRun;

    /// <summary>
    /// Hashed once and shared by all instances; the other animator names in this class are hashed
    /// or passed as strings on each call.
    /// </summary>
    static private int  s_moveMoveId = UnityEngine.Animator.StringToHash("MoveMove");

    private AnimatorProxy Animator { get { return m_controller.Animator; } }

    private PlayerController    m_controller;

    private Targetable          m_targetable;

    private Vector2 	        m_inputDirection;
    /// <summary>
    /// Ring of six recent input magnitudes, allocated in Awake, that the Input property averages.
    /// </summary>
    private float[]             m_inputMagnitudeBuffer;

    private int                 m_inputBufferIndex;

    /// <summary>
    /// The getter scales the last non-zero direction by the mean of the buffer. The setter writes
    /// the new magnitude into the current slot and raises every slot to at least that value, so
    /// increases apply at once while drops fade one slot per frame. Example: all slots at 1, then
    /// zero input gives means of 5/6, 4/6 and so on, reaching 0 on the sixth frame.
    /// </summary>
    Vector2 Input
    {
        get
        {
            Vector2 input   = m_inputDirection;

            float magnitude = 0.0f;
            for (int i = 0; i < m_inputMagnitudeBuffer.Length; ++i)
            {
                magnitude += m_inputMagnitudeBuffer[i];
            }

            return input * (magnitude / m_inputMagnitudeBuffer.Length);
        }
        set
        {
            float inputMagnitude = value.magnitude;
            // A zero vector keeps the previous direction, so the fading magnitude still scales a
            // usable direction.
            if (inputMagnitude > 0.0f)
            {
                m_inputDirection = value.normalized;
            }

            m_inputMagnitudeBuffer[m_inputBufferIndex] = inputMagnitude;

            for (int i = 0; i < m_inputMagnitudeBuffer.Length; ++i)
            {
                m_inputMagnitudeBuffer[i] = Mathf.Max(m_inputMagnitudeBuffer[i], inputMagnitude);
            }

            // Wraps the write index over the six slots.
            if (++m_inputBufferIndex == m_inputMagnitudeBuffer.Length)
            {
                m_inputBufferIndex  = 0;
            }
        }
    }

    // Animator variables
    private float       m_animatorVariableMoveSpeed             = float.MinValue;
    /// <summary>
    /// The MinValue sentinels differ from any real value, so the first setter call always reaches
    /// the animator.
    /// </summary>
    private float       m_animatorVariableMoveSpeedMultiplier   = float.MinValue;
    private float       m_animatorVariableMoveDirection         = float.MinValue;

    // State
    private State       m_state;
    private float       m_stateTime;

    private Quaternion  m_turnFrom;
    private Quaternion  m_turnTo;

    private float       m_animatorUpperBodyOverrideWeight;
    private float       m_animatorUpperBodyDirection;

    /// <summary>
    /// Eased toward the input direction at 600 degrees per second while strafing; it feeds
    /// MoveDirection.
    /// </summary>
    private Vector3     m_smoothedRelativeMoveDirection = Vector3.forward;

    private bool        m_isRunHeld;
    private bool        m_isActorRunning;
    /// <summary>
    /// Set when run goes from released to held; running and quickRun timings count from here.
    /// </summary>
    private float       m_runHeldStartTime;
    /// <summary>
    /// Set on release and cleared in SetIdle; manual turning continues for RUN_HELD_BUFFER seconds
    /// after this.
    /// </summary>
    private float       m_runHeldEndTime;
    /// <summary>
    /// About 1.07 seconds.
    /// </summary>
    private const float RUN_HELD_BUFFER = 1.3f - 0.2333f;        // NOTE: 0.2333 is a good number, cuz the character gets all up on the pads when you press down

    // Support for facing the targeted enemy while not running
    private float       m_nextTargetCheck;
    /// <summary>
    /// Refreshed at most every 0.1 s by UpdateTargetToFace; when set, it turns rotation into
    /// strafing unless running.
    /// </summary>
    private Targetable  m_targetToFace;
    private bool        m_faceTowardsTarget;

    /// <summary>
    /// Read in Begin; on trap levels the target search is skipped and m_rotationRateTrapLevel is
    /// used.
    /// </summary>
    private bool        m_isTrapLevel;

    /// <summary>
    /// Last MoveDirection after rounding to a 45-degree step; a change between nearby snap steps
    /// starts a blend.
    /// </summary>
    private float   m_snappedAnimatorVariableMoveDirection;
    private float   m_smoothAnimatorVariableMoveDirection;

    /// <summary>
    /// A value above zero marks a blend in progress; it is reset to zero when the blend finishes.
    /// </summary>
    private float   m_startBlendTime;
    private float   m_startBlendValue;
    private float   m_targetBlendValue;
    /// <summary>
    /// Length in seconds of the blend between adjacent snapped directions.
    /// </summary>
    private const float BLEND_TRANS_TIME = 0.25f;
    private bool    m_strafeTurnAnimPlaying;
    /// <summary>
    /// Set to 1.8 while a strafe-turn animation plays, to speed up strafe rotation.
    /// </summary>
    private float   m_strafeTurnRateMultiplier;
    private float   m_upperBodyOverrideLayerWeight;

    private Vector3     m_lastRelativeMoveDirection;

    /// <summary>
    /// Dodge on controllers, KBMRun otherwise; chosen by OnInputChanged.
    /// </summary>
    private InputButton m_runInputButton;

    #region Engine Functions

    protected override void Awake()
    {
        base.Awake();

        // Must exist before anything reads or writes Input.
        m_inputMagnitudeBuffer  = new float[6];

        // Sets the run button for the current device before any change is reported.
        OnInputChanged(Fentera.InputManager.ActiveDeviceClass);

        // The same as += on the static callback; OnDestroy removes a delegate built the same way,
        // which matches this instance's handler.
        Fentera.InputManager.OnInputDeviceClassChanged = (Fentera.InputManager.InputDeviceClassDelegate)System.Delegate.Combine(
            Fentera.InputManager.OnInputDeviceClassChanged, new Fentera.InputManager.InputDeviceClassDelegate(OnInputChanged));
    }

    protected override void OnDestroy()
    {
        Fentera.InputManager.OnInputDeviceClassChanged = (Fentera.InputManager.InputDeviceClassDelegate)System.Delegate.Remove(
            Fentera.InputManager.OnInputDeviceClassChanged, new Fentera.InputManager.InputDeviceClassDelegate(OnInputChanged));
    }

    protected override void Start()
    {
        base.Start();

        // Both are taken from the Actor, not from this component's own GameObject.
        m_controller               = Actor.GetComponent<PlayerController>();
        m_targetable                = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // Clears strafe-turn state that a previous run may have left behind, because Complete does
        // not reset it.
        m_strafeTurnAnimPlaying     = false;
        m_strafeTurnRateMultiplier  = 1.0f;

        m_upperBodyOverrideLayerWeight       = 0.0f;

        m_faceTowardsTarget         = false;

        // Root-motion deltas from the animator are applied to the actor through OnDeltaMove until
        // Complete removes it.
        AnimatorMove animatorMove   = Animator.Animator.GetComponent<AnimatorMove>();
        animatorMove.OnMove         = (AnimatorMove.MoveDelegate)System.Delegate.Combine(
                                            animatorMove.OnMove, new AnimatorMove.MoveDelegate(OnDeltaMove));

        // Both times are kept above zero at every Begin.
        m_accelerationWalkToRunTime = Mathf.Max(0.001f, m_accelerationWalkToRunTime);
        m_accelerationTime          = Mathf.Max(0.001f, m_accelerationTime);

        m_isActorRunning            = false;

        m_isTrapLevel               = LevelManager.Instance.CurrentLevel.IsTrapLevel;

        // If another move action is already moving, the actor starts in Move with acceleration
        // skipped and an immediate target search; otherwise it starts Idle.
        IActionMove move    = Actor.GetRunningAction<IActionMove>();
        if ((move != null) && move.Moving)
        {
            Animator.SetBool(s_moveMoveId, true);

            UpdateTargetToFace(true);
            SetMove(true);
        }
        else
        {
            Animator.SetBool(s_moveMoveId, false);

            SetIdle();
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        // While the game state blocks input, zero is written, so the smoothed magnitude fades over
        // six frames instead of stopping at once.
        Input   = Game.Instance.ActiveGameState.BlockInput ? Vector2.zero : Fentera.InputManager.Instance.GetRelativeAxis(InputAxis.Move);

        UpdateTargetToFace();

        // Ratio of current to base move speed; for example 6 / 4 gives an animation speed of 1.5.
        SetAnimatorVariableMoveSpeedMultiplier(Animator, m_controller.CalculateMoveSpeed() / m_controller.MoveSpeed.BaseValue);

        switch (m_state)
        {
            case State.Idle:                                                                                                                                                            ProcessIdle(); break;
            case State.Move:                                                                                                                                                            ProcessMove(); break;
            default:                                                                                                                                                                    throw new System.NotSupportedException();
        }

        return true;
    }

    private void UpdateTargetToFace(bool a_force = false)
    {
        // Searches ten times a second unless forced.
        if ((m_nextTargetCheck < Time.time) || a_force)
        {
            m_nextTargetCheck           = Time.time + 0.1f;
            // Passed by ref to the search; the value it returns is not used here.
            float priority              = -1f;

            if (!m_isTrapLevel)
            {
                // On trap levels the field is not searched, so it keeps its previous value.
                m_targetToFace              = TargetUtils.FindTargetToFace(m_targetable, ref priority);
            }

            if (m_targetToFace != null)
            {
                m_faceTowardsTarget         = true;
            }
            else
            {
                m_faceTowardsTarget         = false;
            }
        }
    }

    public override void Complete()
    {
        m_isRunHeld                 = false;

        SetUpperBodyOverrideLayerWeight(Animator, 0.0f);

        // Stops any upper-body tween and the delayed tween-out started by a strafe turn.
        StopAllCoroutines();

        CancelInvoke();

        // Clears the smoothing so the next Begin does not start with leftover input.
        for (int i = 0; i < m_inputMagnitudeBuffer.Length; ++i)
        {
            m_inputMagnitudeBuffer[i]   = 0.0f;
        }

        AnimatorProxy animator      = Animator;

        AnimatorMove animatorMove   = animator.Animator.GetComponent<AnimatorMove>();
        animatorMove.OnMove         = (AnimatorMove.MoveDelegate)System.Delegate.Remove(
                                        animatorMove.OnMove, new AnimatorMove.MoveDelegate(OnDeltaMove));

        animator.SetBool(s_moveMoveId, false);

        base.Complete();
    }

    #endregion

    #region Input

    private void OnInputChanged(InputDeviceClass a_deviceClass)
    {
        if (a_deviceClass == InputDeviceClass.Controller)
        {
            m_runInputButton = InputButton.Dodge;
        }
        else
        {
            m_runInputButton = InputButton.KBMRun;
        }
    }

    #endregion

    #region State

    private void SetIdle()
    {
        // Moves the post-release window into the past, so leaving Idle does not keep manual
        // turning on.
        m_runHeldEndTime = 0.0f;

        m_state     = State.Idle;
        m_stateTime = Time.time;

        AnimatorProxy animator  = Animator;

        // Resets the animator's cycle offset and walk/run blend so the next move starts clean.
        animator.SetFloat(UnityEngine.Animator.StringToHash("MoveCycleOffset"), 0.0f);
        animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0.0f);
        animator.SetBool("Move", false);

        SetAnimatorVariableMoveSpeed(animator, 0.0f);

        m_isActorRunning     = false;
    }

    private void SetMove(bool a_skipAccelerate)
    {
        m_state     = State.Move;
        m_stateTime = Time.time;

        // Samples run before choosing the starting speed.
        m_isRunHeld     = IsRunHeld();

        float animatorVariableMoveSpeedOffset   = 0.0f;

        if (a_skipAccelerate || m_isRunHeld)
        {
            // Backdating the state time lets ProcessMove's 0.1 s check pass at once. For example,
            // with 0.5 s of acceleration the state already looks 0.5 s old.
            m_stateTime                             -= m_accelerationTime;
            // The starting speed is 1 when running and 0.6 when only acceleration is skipped;
            // otherwise it stays 0.
            animatorVariableMoveSpeedOffset         = m_isRunHeld ? 1.0f : 0.6f;
        }

        if (m_isRunHeld)
        {
            m_runHeldStartTime  = Time.time;
            m_isActorRunning    = true;
        }

        // Resetting the cache forces the next write even when the value has not changed.
        m_animatorVariableMoveSpeed     = float.MinValue;
        AnimatorProxy animator          = Animator;
        SetAnimatorVariableMoveSpeed(animator, animatorVariableMoveSpeedOffset);
        animator.SetBool("Move", true);
    }

    private bool IsRunHeld()
    {
        // A lower-body action that is an IActionTransition can block running through
        // CanTransition; with no such action, run is allowed.
        IActionMove lowerBody               = Actor.RunningActionLowerBody as IActionMove;
        IActionTransition transitionAction  = (lowerBody != null) ? lowerBody as IActionTransition : null;
        bool canTransition                  = (transitionAction == null) || transitionAction.CanTransition;

        // In hold mode, the run button must have been pressed within the last 0.05 s.
        return canTransition && (!m_useHoldToRun || (Fentera.InputManager.Instance.GetTimeSinceButtonDown(m_runInputButton) < 0.05f));
    }

    #endregion

    #region Process

    private void ProcessIdle()
    {
        // Any remaining smoothed magnitude starts Move with normal acceleration.
        if (Input.magnitude > 0.0f)
        {
            SetMove(false);
        }
    }

    private void ProcessMove()
    {
        IActionMove idleAction  = Actor.GetRunningAction<IActionMove>();

        // Stopping needs at least 0.1 s in Move and no running IActionMove; while one runs, the
        // actor stays in Move even with zero input.
        bool idleToStop         = ((Time.time - m_stateTime) >= 0.1f) && (idleAction == null);
        Vector2 input           = Input;
        if (idleToStop && (input.magnitude == 0.0f))
        {
            SetIdle();
        }
        else
        {
            Transform actorTransform    = ActorTransform;
            // Despite its name, this is the actor's own forward vector.
            Vector3 cameraForward       = actorTransform.forward;

            Vector3 relativeMoveDirection   = new Vector3(input.x, 0.0f, input.y);
            if (relativeMoveDirection.magnitude == 0.0f)
            {
                // With zero input the actor keeps its current heading, so LookRotation never gets
                // a zero vector.
                relativeMoveDirection       = cameraForward;
            }

            m_lastRelativeMoveDirection = relativeMoveDirection.normalized;

            bool wasRunHeld     = m_isRunHeld;
            m_isRunHeld         = IsRunHeld();

            // Pressing records the start time; releasing records the end time and stops running at
            // once.
            if (m_isRunHeld != wasRunHeld)
            {
                if (m_isRunHeld)
                {
                    m_runHeldStartTime  = Time.time;
                }
                else
                {
                    m_runHeldEndTime    = Time.time;
                    m_isActorRunning    = false;
                }
            }
            // Running begins only after 0.4 s of continuous hold; a press at t = 10 runs once the
            // time passes 10.4.
            if (m_isRunHeld && !m_isActorRunning)
            {
                m_isActorRunning    = (Time.time > (m_runHeldStartTime + 0.4f));
            }

            // Rotate Character
            bool quickRun           = m_isRunHeld && ((m_runHeldStartTime + m_quickRunRotateBuffer + 0.4f) < Time.time);

            // A flat vector from this actor's aim point to the target's, or the actor's forward
            // when there is no target.
            Vector3 lookTarget      = (m_targetToFace != null) ? m_targetToFace.AimTransform.position - m_targetable.AimTransform.position : cameraForward;
            lookTarget.y            = 0.0f;

            // Turns toward the move direction while running, within RUN_HELD_BUFFER after release,
            // or with no target; otherwise it strafes while facing the target.
            bool man                = m_isActorRunning || ((Time.time - m_runHeldEndTime) < RUN_HELD_BUFFER) || !m_faceTowardsTarget;
            if (man)
            {
                float rotationSpeed     = m_isTrapLevel ? m_rotationRateTrapLevel : m_rotationRate;

                // Once quickRun holds (a press at 10 with a 0.3 s buffer gives 10.7 s), the run
                // rate replaces the normal rate.
                Quaternion rotation     = Quaternion.RotateTowards(actorTransform.rotation,
                                            Quaternion.LookRotation(m_lastRelativeMoveDirection), (quickRun ? m_rotationRateRun : rotationSpeed) * Time.deltaTime);
                actorTransform.rotation = rotation;

                // When moving nose-first, the direction relative to facing is always zero.
                SetAnimatorVariableMoveDirection(Animator, 0.0f);

                m_controller.LastFollowNoseTime     = Time.time;
            }
            else
            {
                m_controller.LastStrafeForwardDirection     = cameraForward;

                if (!m_strafeTurnAnimPlaying)
                {
                    float angle     = MathUtils.SignedAngle(cameraForward, lookTarget);

                    // A target more than 100 degrees off the current facing starts a turn
                    // animation; the sign of the angle picks its side.
                    if (Mathf.Abs(angle) > 100.0f)
                    {
                        string trigger      = (angle > 0.0f) ? "StrafeTurnRight" : "StrafeTurnLeft";
                        AnimatorProxy animator  = Animator;

                        animator.Trigger(trigger);

                        // Fires OnStrafeTurnExit when the triggered state ends, which ends the
                        // faster turn rate.
                        animator.SetStateExitedDelegate(trigger, new AnimatorProxy.AnimationExitedDelegate(OnStrafeTurnExit));

                        m_strafeTurnAnimPlaying         = true;

                        m_strafeTurnRateMultiplier      = 1.8f;

                        // Clears any tween in progress so two coroutines do not fight over the
                        // layer weight.
                        StopAllCoroutines();
                        CancelInvoke();

                        // The upper-body layer fades in over 0.2 s, and the fade-out starts 0.3 s
                        // after this.
                        StartCoroutine(TweenUpperBodyOverrideLayerWeight(animator, 0.0f, 1.0f, 0.2f));
                        Invoke("DelayedTweenOutUpperBody", 0.3f);
                    }
                }

                // 1200 degrees per second normally, and 2160 during a turn animation.
                Quaternion rotation     = Quaternion.RotateTowards(actorTransform.rotation,
                                            Quaternion.LookRotation(lookTarget), (m_rotationRateStrafe * m_strafeTurnRateMultiplier) * Time.deltaTime);
                actorTransform.rotation = rotation;

                m_smoothedRelativeMoveDirection = Vector3.RotateTowards(m_smoothedRelativeMoveDirection,
                                                    m_lastRelativeMoveDirection, 600.0f * Time.deltaTime * Mathf.Deg2Rad, float.MaxValue);
                // The angle between the actor's facing and the smoothed move direction drives the
                // strafe blend.
                float animatorVariableMoveDirection     = MathUtils.SignedAngle(cameraForward, m_smoothedRelativeMoveDirection);

                SetAnimatorVariableMoveDirection(Animator, animatorVariableMoveDirection);
            }

            // Skipped when delta time is zero.
            if (Time.deltaTime > 0.0f)
            {
                // Speed is binary: 1 while running, otherwise 0.
                SetAnimatorVariableMoveSpeed(Animator, m_isActorRunning ? 1.0f : 0.0f);
            }
        }
    }

    private IEnumerator TweenUpperBodyOverrideLayerWeight(AnimatorProxy a_animator, float a_start, float a_end, float a_time)
    {
        float startTime     = Time.time;
        float percent       = 0.0f;
        while (percent < 1.0f)
        {
            SetUpperBodyOverrideLayerWeight(a_animator, Mathf.Lerp(a_start, a_end, percent));
            // The percent is updated after the write, so the first frame writes the start value;
            // the line after the loop writes the exact end value.
            percent     = Mathf.Clamp01((Time.time - startTime) / a_time);

            yield return null;
        }

        SetUpperBodyOverrideLayerWeight(a_animator, Mathf.Lerp(a_start, a_end, percent));
    }

    private void DelayedTweenOutUpperBody()
    {
        StartCoroutine(TweenUpperBodyOverrideLayerWeight(Animator, 1.0f, 0.0f, 0.2f));
    }

    private void OnStrafeTurnExit(AnimatorStateInfo? a_stateInfo)
    {
        m_strafeTurnRateMultiplier  = 1.0f;
        m_strafeTurnAnimPlaying     = false;

        AnimatorProxy animator      = Animator;
        // Both callbacks are cleared because either trigger may have registered one.
        animator.SetStateExitedDelegate("StrafeTurnRight", null);
        animator.SetStateExitedDelegate("StrafeTurnLeft", null);

        SetUpperBodyOverrideLayerWeight(animator, 0.0f);
    }

    #endregion

    #region Movement

    private void SetAnimatorVariableMoveSpeed(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableMoveSpeed != a_value)
        {
            m_animatorVariableMoveSpeed = a_value;

            // MoveSpeed is always written as 1; the requested value goes to MoveSpeedSpeed.
            a_animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeed"), 1.0f);
            a_animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeedSpeed"), a_value);
        }
    }

    private void SetAnimatorVariableMoveSpeedMultiplier(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableMoveSpeedMultiplier != a_value)
        {
            m_animatorVariableMoveSpeedMultiplier   = a_value;

            a_animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeedMultiplier"), a_value );
        }
    }

    private void SetAnimatorVariableMoveDirection(AnimatorProxy a_animator, float a_value)
    {
        bool snap = false;
        if (IsSnapAngle(a_value))
        {
            // Snap ranges round to the nearest 45 degrees: -60 becomes -45, 100 becomes 90 and 120
            // becomes 135.
            a_value     = Mathf.Round(a_value / 45.0f) * 45.0f;
            snap        = true;
        }
        else
        {
            m_smoothAnimatorVariableMoveDirection   = a_value;
            m_targetBlendValue                      = a_value;
        }

        if (m_snappedAnimatorVariableMoveDirection != a_value)
        {
            // A step between adjacent snapped values (less than 50 apart) starts a 0.25 s blend.
            // For example, from -45 to -90 the output is -67.5 halfway through.
            if (snap && IsSnapAngle(m_snappedAnimatorVariableMoveDirection) && (Mathf.Abs(m_snappedAnimatorVariableMoveDirection - a_value) < 50.0f))
            {
                m_startBlendTime    = Time.time;
                m_startBlendValue   = m_snappedAnimatorVariableMoveDirection;
                m_targetBlendValue  = a_value;
            }

            m_snappedAnimatorVariableMoveDirection  = a_value;
        }

        if (m_startBlendTime > 0.0f)
        {
            float blendPercent                      = Mathf.Clamp01((Time.time - m_startBlendTime) / BLEND_TRANS_TIME);
            m_smoothAnimatorVariableMoveDirection   = Mathf.Lerp(m_startBlendValue, m_targetBlendValue, blendPercent);
            if (blendPercent >= 1.0f)
            {
                m_startBlendTime    = 0.0f;
            }
        }

        DoSetAnimatorVariableMoveDirection(a_animator, m_smoothAnimatorVariableMoveDirection);
    }

    private void DoSetAnimatorVariableMoveDirection(AnimatorProxy a_animator, float a_value)
    {
        if (m_animatorVariableMoveDirection != a_value)
        {
            m_animatorVariableMoveDirection = a_value;

            a_animator.SetFloat(UnityEngine.Animator.StringToHash("MoveDirection"), m_animatorVariableMoveDirection);
        }
    }

    private void SetUpperBodyOverrideLayerWeight(AnimatorProxy a_animator, float a_value)
    {
        if (m_upperBodyOverrideLayerWeight != a_value)
        {
            m_upperBodyOverrideLayerWeight  = a_value;

            // Layer 1 is the upper-body override layer.
            a_animator.Animator.SetLayerWeight(1, a_value);
        }
    }

    private bool IsSnapAngle(float a_value)
    {
        // Snap ranges: -90 to -45 and 90 to 135 inclusive.
        return (a_value <= -45f && a_value >= -90f) || (a_value >= 90f && a_value <= 135f);
    }
    #endregion

    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        Transform transform     = ActorTransform;
        // Adds the animator's delta to the position, and applies the delta rotation after the
        // current rotation, in local space.
        transform.SetPositionAndRotation( transform.position + a_deltaPosition, transform.rotation * a_deltaRotation );
    }
}
