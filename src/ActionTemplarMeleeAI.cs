/*
 * Runs one AI melee attack, possibly several hits, against the controller's current target, driven
 * mostly by the animator. Begin faces the target, starts the attack animation and subscribes to
 * root-motion and animation-event callbacks. Process then turns the actor, eases it forward along
 * a curve and checks for repellent targets or dodges each frame. Animation events apply hits, open
 * and close the parry window and toggle the weapon trail. Complete removes the subscriptions,
 * reports the outcome to the AI manager and resets per-attack state. Start must run before Begin,
 * because Begin and the callbacks rely on the components Start looks up.
 */
using Fentera;
using System.Collections;
using Fentera.Cameras;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionTemplarMeleeAI : Action, IActionParry, IActionResult, IActionCondition, IActionTarget, IActionAICombat, IActionCooldown, ICombatEffectContainer
{
    [SerializeField]
    private CombatSource m_combatSource;
    [SerializeField]
    private Transform[] m_effects;
    [SerializeField]
    private Transform[] m_sourceEffects;
    [SerializeField]
    private float m_cooldown;
    [SerializeField]
    private float m_distance;
    /// <summary>
    /// Counted in frames at 30 per second; Begin turns it into the time at which the forward move
    /// starts.
    /// </summary>
    [SerializeField]
    private int m_moveStartFrame;
    [SerializeField]
    private int m_moveFrames;
    [SerializeField]
    private string m_counterId;
    [SerializeField]
    private bool m_resetCounter;
    [SerializeField]
    private string m_timerId;
    [SerializeField]
    private bool m_resetInitialTimer;

    [SerializeField]
    private float m_parryOffset;
    [SerializeField]
    private bool m_ignoreHits;
    [SerializeField]
    private bool m_clearIgnoreHitsOnHit;
    [SerializeField]
    private bool m_forceHit;
    [SerializeField]
    private bool m_ignoreTargetRepellent;

    /// <summary>
    /// Built lazily by Attacks, one entry per m_effects element.
    /// </summary>
    private Attack[] m_attacks;

    private AIController m_controller;
    private Destroyable m_destroyable;
    private NavMeshAgent m_navMeshAgent;
    private Targetable m_targetable;
    private Targetable m_target;
    private Actor m_targetActor;
    /// <summary>
    /// Distance already covered along the move curve, so MoveToProgress can move only the per-frame
    /// difference.
    /// </summary>
    private float m_lastDistance;
    private float m_moving;
    /// <summary>
    /// Holds the time the parry window opened, or null while it is closed; OnParryWindowOpen and
    /// OnParryWindowClose key off this value.
    /// </summary>
    private float? m_parryTime;
    private float m_nextAvailableTime;
    private bool m_isLooping;
    private bool m_hasHit;
    private bool m_hasReachedPONR;
    private bool m_result;
    private bool m_trail;
    private bool m_countered;
    private bool m_dodged;
    private bool m_wasBlockable;
    private bool m_isPaused;
    private bool m_clearedIgnoreHits;
    /// <summary>
    /// Counts the hits applied so far and selects the current Attack; it reaches m_effects.Length
    /// after the last hit.
    /// </summary>
    private int m_hitIndex;
    /// <summary>
    /// Multiplies the root-motion rotation in OnDeltaMove; it stays 0 unless Begin needs an
    /// animated turn.
    /// </summary>
    private float m_rotationScale;
    /// <summary>
    /// Last value written to the animator, so an unchanged angle is not sent again.
    /// </summary>
    private float m_animatorVariableAngleToTarget;
    private CombatEffect[] m_cachedCombatEffects;
    private Coroutine m_pauseCoroutine;

    [SerializeField]
    private float m_idealSeparation = 1.0f;
    [SerializeField]
    private float m_maximumSeparation = 2.5f;
    [SerializeField]
    private float m_maximumAngle = 45;
    [SerializeField]
    private float m_rotationAngle = 60;
    [SerializeField]
    private float m_rotationRate = 90;
    [SerializeField]
    private float m_animTurnAngleThreshold = 45;
    [SerializeField]
    private float m_animTurnAngle = 90;
    [SerializeField]
    private AnimationCurve m_moveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    [SerializeField]
    private string m_animation = "Melee";
    [SerializeField]
    private bool m_isBlockable = true;
    [SerializeField]
    private bool m_isInterceptable = true;
    [SerializeField]
    private bool m_canBePaused = true;
    [SerializeField]
    private string m_trailStart = "trail_melee_start";
    [SerializeField]
    private string m_trailStop = "trail_melee_stop";
    [SerializeField]
    private bool m_snapToFaceTarget = true;

    /// <summary>
    /// Chooses which effect set CombatEffects returns; OnHit switches it to OnHitSource only for
    /// the self-applied call and then sets it back.
    /// </summary>
    private Effect m_appliedEffect = Effect.OnHitTarget;
    private CombatEffect[] m_nilCombatEffects = new CombatEffect[] { };
    private static int AngleToTargetId = UnityEngine.Animator.StringToHash("AngleToTarget");

    #region Enums

    private enum Effect
    {
        OnHitSource,
        OnHitTarget
    }

    #endregion

    #region Instance

    public float NextAvailableTime { get { return m_nextAvailableTime; } }

    private AnimatorProxy Animator { get { return m_controller.Animator; } }

    /// <summary>
    /// Pairs each target effect with the source effect at the same index; when m_sourceEffects is
    /// shorter, the missing entries stay null and fall back to this action's transform.
    /// </summary>
    private Attack[] Attacks
    {
        get
        {
            if (m_attacks == null)
            {
                m_attacks = new Attack[m_effects.Length];
                for (int i = 0; i < m_effects.Length; i++)
                {
                    Transform targetEffect = m_effects[i];
                    Transform sourceEffect = m_sourceEffects.Length <= i ? null : m_sourceEffects[i];
                    Attack attack = new Attack()
                    {
                        TargetEffect = targetEffect,
                        SourceEffect = sourceEffect,
                    };
                    m_attacks[i] = attack;
                }
            }
            return m_attacks;
        }
    }

    private Attack CurrentAttack
    {
        get
        {
            Attack[] attacks = Attacks;
            if (attacks.Length > 0)
            {
                // Clamped so extra hit events reuse the last attack, for example 3 effects with
                // m_hitIndex 3 gives index 2.
                return attacks[Mathf.Clamp(m_hitIndex, 0, m_effects.Length - 1)];
            }
            return null;
        }
    }

    /// <summary>
    /// Scaled per controller, for example a 4 second cooldown with multiplier 0.5 gives 2 seconds.
    /// </summary>
    private float Cooldown { get { return m_cooldown * m_controller.CooldownMultiplier; } }

    private bool CanHit
    {
        get
        {
            if (m_forceHit)
            {
                return true;
            }

            float distance = m_targetable.Distance(m_target);
            float angle = m_targetable.Angle(m_target);

            // A zero limit disables that check, and distance is scaled by AIScale, for example a
            // 2.5 limit at scale 1.2 allows hits under 3.0 units; a countered attack never hits.
            bool canHit = !m_countered && (m_maximumSeparation == 0 || distance < m_maximumSeparation * m_controller.AIScale) && (m_maximumAngle == 0 || angle < m_maximumAngle);

            // Account for dodges on heavy attacks
            if (canHit && !m_wasBlockable)
            {
                Actor target = m_target.GetComponent<Actor>();
                if (target != null)
                {
                    ActionDodge targetDodge = target.GetRunningAction<ActionDodge>();
                    if (targetDodge != null)
                    {
                        canHit &= !targetDodge.IsDucking;
                    }
                }
            }

            return canHit;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Without m_resetInitialTimer, the timer starts at float.MinValue, as if it had run out
        // long ago.
        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.AddTimer(m_timerId, m_resetInitialTimer ? Time.time : float.MinValue);
        }

        m_controller = Actor.GetComponent<AIController>();
        m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
        m_targetable = Actor.GetComponent<Targetable>();
        m_destroyable = Actor.GetComponent<Destroyable>();
    }

    private void SetAnimatorVariableAngleToTarget(AnimatorProxy a_animator, float a_value)
    {
        // Skipping identical values avoids a redundant animator write.
        if (m_animatorVariableAngleToTarget != a_value)
        {
            m_animatorVariableAngleToTarget = a_value;
            a_animator.SetFloat(AngleToTargetId, a_value);
        }
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // A dead actor refuses to start the attack.
        if (m_destroyable.IsDead)
        {
            return false;
        }

        m_hitIndex = 0;
        // The cooldown is counted from the start of the attack, not from its end.
        m_nextAvailableTime = Time.time + Cooldown;
        m_dodged = false;
        m_hasReachedPONR = false;

        AnimatorProxy animator = Animator;
        // Set up attack direction
        m_target = m_controller.Target;
        if (m_target != null)
        {
            // Save the target
            m_targetActor = m_target.GetComponent<Actor>();

            Transform selfTransform = ActorTransform;
            Vector3 direction = m_target.transform.position - selfTransform.position;
            // Flattened to the horizontal plane so the actor only yaws toward the target.
            direction.y = 0;
            direction.Normalize();

            m_rotationScale = 0f;
            float angleToTarget = 0f;
            if (m_snapToFaceTarget)
            {
                selfTransform.rotation = Quaternion.LookRotation(direction);
            }
            else if (animator != null)
            {
                float angle = MathUtils.QuickAngle(selfTransform.forward, direction);
                // Only angles at or beyond the threshold in either direction are played as an
                // animated turn; for example 60 degrees with threshold 45 and turn angle 90 gives
                // a rotation scale of about 0.67, while 30 degrees leaves it at 0.
                if (angle <= -m_animTurnAngleThreshold || angle >= m_animTurnAngleThreshold)
                {
                    angleToTarget = angle;
                    m_rotationScale = angle / m_animTurnAngle;
                }
            }

            SetAnimatorVariableAngleToTarget(animator, angleToTarget);
        }

        // For example, m_moveStartFrame 15 starts the forward move 0.5 seconds after Begin.
        m_moving = Time.time + m_moveStartFrame / 30.0f;
        // Blockability is taken once here and used for the rest of the attack: for dodge checks,
        // parry hints, the counter check and miss handling.
        m_wasBlockable = CombatUtils.IsBlockable(this);

        // Start the swing
        if (animator != null)
        {
            if (animator.Animator != null)
            {
                AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    // Root motion is routed through OnDeltaMove, and the nav agent is parked at
                    // the actor's current position so that path following does not fight the
                    // animation.
                    animatorMove.OnMove += OnDeltaMove;
                    m_navMeshAgent.SetDestination(ActorTransform.position);
                    m_navMeshAgent.isStopped = true;
                }
            }

            animator.Trigger(m_animation);
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            // Attack speed is set before the first frame and refreshed every Process.
            animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        // The counter is only touched when the target is the player.
        if (!string.IsNullOrEmpty(m_counterId) && m_target == Player.Instance.PlayerController.Targetable)
        {
            if (m_resetCounter)
            {
                CombatManager.Instance.ResetCounter(m_counterId);
            }
            else
            {
                CombatManager.Instance.AddCounter(m_counterId);
            }
        }

        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }

        m_result = false;
        // Lowers the priority value, which Unity's agent avoidance treats as more important, for
        // the length of the attack; Complete adds it back.
        m_navMeshAgent.avoidancePriority -= 1;

        if (m_ignoreHits)
        {
            m_clearedIgnoreHits = false;
            // The controller's IgnoreHits is a shared count; ClearIgnoreHits takes back this
            // increment at most once per attack.
            ++m_controller.IgnoreHits;
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        // A lost target ends the attack immediately.
        if (m_target == null)
        {
            Complete();
            return false;
        }

        // Handle looping
        if (!m_countered && !m_isLooping)
        {
            // Check if target is repellant
            if (!m_hasHit && !m_forceHit && !m_ignoreTargetRepellent)
            {
                AITarget aiTarget = m_target.AITarget;
                // Passes 0 for a blockable attack and 1 otherwise, and drops the attack before any
                // hit lands.
                if (aiTarget.IsTargetRepellent(m_wasBlockable ? 0 : 1))
                {
                    m_target = null;
                    Complete();
                    return false;
                }
            }

            // Handle dodge during a blockable anim
            if (!m_dodged)
            {
                // A dodge that starts while the parry window is open is latched, and from then on
                // the actor stops turning toward the target.
                IActionDodge dodge = m_targetActor != null ? m_targetActor.GetRunningAction<IActionDodge>() : null;
                if (dodge != null && m_parryTime.HasValue)
                {
                    // Dodged during a blockable attack
                    m_dodged = true;
                }
                else if (!m_hasReachedPONR)
                {
                    // Turn toward target
                    UpdateTurn();
                }
            }
        }

        // Move toward target
        float moveDuration = m_moveFrames / 30.0f;
        // Before the move start time the progress clamps to 0; for example, with 15 move frames
        // (0.5 s), 0.25 s after the start the progress is 0.5.
        if (moveDuration > 0.0f && !m_hasHit && !m_countered)
        {
            float progress = Mathf.Clamp01((Time.time - m_moving) / moveDuration);
            MoveToProgress(progress);
        }

        Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

        // Return the result
        return true;
    }

    /// <summary>
    /// Turns only while the target is within m_rotationAngle of facing; at 90 degrees per second
    /// and a 0.02 s frame, that is 1.8 degrees per frame.
    /// </summary>
    private void UpdateTurn()
    {
        Transform selfTransform = ActorTransform;

        // Calculate the direction towards the target
        Vector3 direction = m_target.transform.position - selfTransform.position;
        direction.y = 0;
        direction.Normalize();

        // Normalize leaves a zero vector when the two positions coincide horizontally, and
        // LookRotation would have no direction to use.
        if (direction.sqrMagnitude > 0)
        {
            // Rotate towards target
            Quaternion targetRotation = Quaternion.LookRotation(direction);
            Quaternion selfRotation = selfTransform.rotation;

            float angle = Quaternion.Angle(targetRotation, selfRotation);
            if (angle < m_rotationAngle)
            {
                float delta = m_rotationRate * Time.deltaTime;
                if (delta != 0)
                {
                    selfTransform.rotation = Quaternion.RotateTowards(selfRotation, targetRotation, delta);
                }
            }
        }
    }

    /// <summary>
    /// The m_clearedIgnoreHits flag keeps Counter, OnHit and Complete from decrementing the shared
    /// count more than once.
    /// </summary>
    public void ClearIgnoreHits()
    {
        if (m_ignoreHits && !m_clearedIgnoreHits)
        {
            m_clearedIgnoreHits = true;
            --m_controller.IgnoreHits;
        }
    }

    public override void Complete()
    {
        // Release animation
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            if (animator.Animator != null)
            {
                AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    // Undoes the subscriptions from Begin so a later attack does not receive stale
                    // callbacks.
                    animatorMove.OnMove -= OnDeltaMove;
                }
            }

            animator.SetStateExitedDelegate(m_animation, null);
            animator.ResetTrigger(m_animation);
            // Restores a speed that a counter pause may have ramped down to 0.
            animator.SetGlobalSpeed(1.0f);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        bool transitioningToCombat = CombatUtils.IsTransitioningToCombat(this);
        // The AI manager is not notified for forced hits or when CombatUtils reports a transition
        // to combat.
        if (!m_forceHit && !transitioningToCombat)
        {
            // Alert the target that we're gone
            if (!m_hasHit && !m_countered)
            {
                AIManager.Instance.TargetEvaded(m_target, m_controller);
            }

            // Notify the AI manager that we stopped melee attacking
            AIManager.Instance.OnCombatantMeleeAttack(m_target, m_controller, m_hasHit || m_countered);

            // Trigger an attack time
            AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, !m_hasHit || m_countered);
        }

        m_navMeshAgent.avoidancePriority += 1;

        // Clear internal states
        OnParryWindowClose();
        m_lastDistance = 0;
        m_isLooping = false;
        m_hasHit = false;
        m_countered = false;
        m_dodged = false;
        m_wasBlockable = false;
        m_isPaused = false;

        if (m_trail)
        {
            OnTrailStop();
        }

        ClearIgnoreHits();

        // Stops any pause or unpause ramp still running, so it cannot change animator speed after
        // the attack ends.
        StopAllCoroutines();
        m_pauseCoroutine = null;
        CancelInvoke();
        base.Complete();
    }

    /// <summary>
    /// Moves by the change in curve-eased distance since the last frame; for example, m_distance 2
    /// with the curve at 0.5 gives 1.0, and with 0.6 already covered the step is 0.4.
    /// </summary>
    private void MoveToProgress(float a_progress)
    {
        float progress = Mathf.Clamp01(m_moveCurve.Evaluate(a_progress));
        float distance = progress * m_distance;
        float delta = distance - m_lastDistance;

        Transform selfTransform = ActorTransform;

        // Adjust the move distance if the target is too close
        float targetDistance = (m_target.transform.position - selfTransform.position).magnitude;
        // The step is clamped to keep the ideal separation: with the target 1.3 away, a 0.4 step
        // and ideal 1.0, the step becomes 0.3; if already inside 1.0 it becomes negative and backs
        // the actor away.
        if (targetDistance - delta < m_idealSeparation)
        {
            delta = targetDistance - m_idealSeparation;
        }

        if (delta != 0)
        {
            Vector3 direction = selfTransform.forward;
            if (m_target != null && !m_countered)
            {
                // Move toward target
                direction = m_target.transform.position - selfTransform.position;
            }
            direction.y = 0.0f;
            direction.Normalize();

            Vector3 move = direction * delta;
            // NavMeshAgent.Move keeps the displacement on the navmesh.
            m_navMeshAgent.Move(move);
        }

        m_lastDistance = distance;
    }

    #endregion

    #region Delegates

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // If the animator is still in, or transitioning into, the attack state (for example when
        // the state re-enters), the exit is ignored; a null state info always completes.
        if (a_stateInfo.HasValue)
        {
            Animator animator = Animator.Animator;

            AnimatorStateInfo stateInfo;
            if (animator.IsInTransition(0))
            {
                stateInfo = animator.GetNextAnimatorStateInfo(0);
            }
            else
            {
                stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            }

            if (stateInfo.IsName(m_animation))
            {
                return;
            }
        }

        Complete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Events from other animator states are filtered out so that only this attack's clip
        // drives it.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "hit":
                OnHit();
                break;
            case "parry_open":
                OnParryWindowOpen();
                break;
            case "parry_close":
                OnParryWindowClose();
                break;
            case "ponr":
                // The point of no return is set by the last hit in OnHit, not by this event.
                break;
            case "trail_start":
                OnTrailStart();
                break;
            case "trail_stop":
                OnTrailStop();
                break;
        }
    }

    private void OnHit()
    {
        // Hit events beyond the configured effects are ignored.
        if (m_hitIndex >= m_effects.Length)
        {
            return;
        }

        if (CanHit)
        {
            m_hasHit = true;
            // The first Apply uses the target effect set on the target, and the second uses the
            // source set on this actor's own Targetable, because CombatEffects reads
            // m_appliedEffect.
            CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);

            m_appliedEffect = Effect.OnHitSource;
            CombatEffect.Apply(this, new CombatTarget(m_targetable), ActorTransform);

            m_appliedEffect = Effect.OnHitTarget;

            m_result = true;
        }
        else
        {
            // A missed unblockable attack still counts as a hit, which stops the forward move and
            // the evade report; a missed blockable one does not.
            m_hasHit = !m_wasBlockable;
        }

        OnParryWindowClose();

        // The last configured hit marks the point of no return and can optionally release the
        // ignore-hits count early.
        if (m_hitIndex == m_effects.Length - 1)
        {
            m_hasReachedPONR = true;

            if (m_clearIgnoreHitsOnHit)
            {
                ClearIgnoreHits();
            }
        }

        ++m_hitIndex;
    }

    /// <summary>
    /// Opens at most once per window and only against the player; the camera priority and parry
    /// node offset set here are reversed exactly once by OnParryWindowClose.
    /// </summary>
    private void OnParryWindowOpen()
    {
        if (m_parryTime.HasValue)
        {
            return;
        }

        if (m_target != Player.Instance.PlayerController.Targetable)
        {
            return;
        }

        m_parryTime = Time.time;

        CombatUtils.StartMeleeEffect(EffectSet, Model, m_wasBlockable);
        if (m_wasBlockable)
        {
            DoUIHint(InputHintsUI.HintType.Defend);
        }
        else
        {
            DoUIHint(InputHintsUI.HintType.Evade);
        }

        // Raise the camera priority so you can see the hint
        GameObject cameraGameObject = Model.gameObject.transform.parent.gameObject;
        CameraTarget cameraTarget = cameraGameObject.GetComponentInChildren<CameraTarget>();
        // Priority goes to 10 here and back to 1 on close.
        cameraTarget.Priority = 10.0f;

        // Move the anchor up so be slighlty aboe the enemy
        Model.FindAttachNode("parry").localPosition += new Vector3(0f, m_parryOffset, 0f);
    }

    private void DoUIHint(InputHintsUI.HintType a_hintType)
    {
        Model model = Model;
        if (model == null)
        {
            return;
        }

        Transform focusTransform = model.FindAttachNode("parry");
        Transform cameraTransform = model.transform;
        InputHintsUI.Hint(a_hintType, focusTransform, cameraTransform, 3.0f);
    }

    private void OnParryWindowClose()
    {
        // Does nothing while the window is closed, so calling it from OnHit, Complete and the
        // event is harmless.
        if (m_parryTime.HasValue)
        {
            CombatUtils.StopMeleeEffect(EffectSet, Model, m_wasBlockable);
            if (m_wasBlockable)
            {
                InputHintsUI.StopHint(InputHintsUI.HintType.Defend);
            }
            else
            {
                InputHintsUI.StopHint(InputHintsUI.HintType.Evade);
            }
            m_parryTime = null;

            // Move the camera back
            GameObject cameraGameObject = Model.gameObject.transform.parent.gameObject;
            CameraTarget cameraTarget = cameraGameObject.GetComponentInChildren<CameraTarget>();
            cameraTarget.Priority = 1.0f;

            // Move the transform back
            Model.FindAttachNode("parry").localPosition -= new Vector3(0f, m_parryOffset, 0f);
        }
    }

    private void OnTrailStart()
    {
        m_trail = true;
        EffectSet.Trigger(m_trailStart, Model);
    }

    private void OnTrailStop()
    {
        m_trail = false;
        EffectSet.Trigger(m_trailStop, Model);
    }

    /// <summary>
    /// Ramps the global speed linearly from its current value to 0 over 0.1 s; halfway through, the
    /// speed is half its start value.
    /// </summary>
    private IEnumerator PlayPause()
    {
        float speed = Animator.GetGlobalSpeed();
        float time = Time.time;
        while (Time.time - time < 0.1f)
        {
            float t = (Time.time - time) / 0.1f;
            Animator.SetGlobalSpeed(speed * (1.0f - t));
            yield return null;
        }

        Animator.SetGlobalSpeed(0.0f);
    }

    /// <summary>
    /// Ramps from 0 to 1 over 0.1 s, regardless of the speed before the pause.
    /// </summary>
    private IEnumerator PlayUnpause()
    {
        float time = Time.time;
        while (Time.time - time < 0.1f)
        {
            float t = (Time.time - time) / 0.1f;
            Animator.SetGlobalSpeed(t);
            yield return null;
        }

        Animator.SetGlobalSpeed(1.0f);
    }

    /// <summary>
    /// Applies root-motion translation in full but scales its rotation by m_rotationScale, so with
    /// a scale of 0 the animated turn is discarded.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        // Hook up rotation to animations
        float angle;
        Vector3 axis;
        a_deltaRotation.ToAngleAxis(out angle, out axis);

        Quaternion deltaRotation = Quaternion.AngleAxis(angle * m_rotationScale, axis);

        Transform selfTransform = ActorTransform;
        selfTransform.SetPositionAndRotation(selfTransform.position + a_deltaPosition, selfTransform.rotation * deltaRotation);
    }

    #endregion

    #region IActionParry

    public ICombatEffectContainer Container { get { return this; } }

    public float? ParryTime { get { return m_parryTime; } }

    /// <summary>
    /// Only attacks that were blockable at Begin can be countered.
    /// </summary>
    public bool CanCounter { get { return m_wasBlockable; } }

    public bool CanBePaused { get { return m_canBePaused; } }

    public bool IsPushBack { get { return false; } }

    /// <summary>
    /// Marks the attack countered, which stops turning, movement and hits, and can freeze the
    /// animation with a 0.1 s ramp.
    /// </summary>
    public void Counter(bool a_pause)
    {
        ClearIgnoreHits();

        m_countered = true;
        if (a_pause)
        {
            m_isPaused = true;
            m_pauseCoroutine = StartCoroutine(PlayPause());
        }
    }

    /// <summary>
    /// Only resumes if Counter paused; any pause ramp still running is stopped first so the two
    /// ramps do not compete.
    /// </summary>
    public void CounterCancel()
    {
        if (m_isPaused)
        {
            m_isPaused = false;
            if (m_pauseCoroutine != null)
            {
                StopCoroutine(m_pauseCoroutine);
                m_pauseCoroutine = null;
            }
            StartCoroutine(PlayUnpause());
        }
    }

    #endregion

    #region IActionResult

    public bool Result { get { return m_result; } }

    #endregion

    #region IActionCondition

    public int CheckCost { get { return 1; } }

    /// <summary>
    /// Availability depends only on the cooldown set in Begin.
    /// </summary>
    public virtual bool Check()
    {
        if (IsCoolingDown)
        {
            return false;
        }

        return true;
    }

    #endregion

    #region IActionTarget

    public Targetable Target { get { return m_target; } }

    public bool IsPolite { get { return true; } }

    #endregion

    #region IActionCooldown

    public bool IsCoolingDown { get { return m_nextAvailableTime > Time.time; } }

    #endregion

    #region IActionAICombat

    public Targetable Source { get { return m_targetable; } }

    public Model Model { get { return m_controller.Model; } }

    public EffectSet EffectSet { get { return m_controller.EffectSet; } }

    public CombatSourceInfo CombatSourceInfo { get { return CombatUtils.GetCombatSourceInfo(Source, m_combatSource); } }

    #endregion

    #region ICombatEffectContainer

    CombatCategory ICombatEffectContainer.Category { get { return CombatCategory.LightMelee; } }

    CombatStage ICombatEffectContainer.Stage { get { return CombatStage.Start; } }

    public bool IsBlockable { get { return m_isBlockable; } }

    public bool IsInterceptable { get { return m_isInterceptable; } }

    public bool IgnoreBlock { get { return false; } }

    /// <summary>
    /// With no configured attacks, the source set is empty and the target set falls back to the
    /// CombatEffect children of this transform.
    /// </summary>
    public CombatEffect[] CombatEffects
    {
        get
        {
            Attack currentAttack = CurrentAttack;
            switch (m_appliedEffect)
            {
                case Effect.OnHitSource:
                    if (currentAttack != null)
                    {
                        return currentAttack.GetSourceCombatEffects(transform);
                    }
                    return m_nilCombatEffects;
                case Effect.OnHitTarget:
                    if (currentAttack != null)
                    {
                        return currentAttack.GetTargetCombatEffects(transform);
                    }

                    if (m_cachedCombatEffects == null)
                    {
                        m_cachedCombatEffects = transform.GetChildren<CombatEffect>().ToArray();
                    }
                    return m_cachedCombatEffects;
                default:
                    throw new System.NotSupportedException();
            }
        }
    }

    #endregion

    #region Internal Data

    /// <summary>
    /// Each set is collected once and cached, so the transform passed on later calls has no effect.
    /// </summary>
    private class Attack
    {
        public Transform SourceEffect;
        public Transform TargetEffect;

        private CombatEffect[] m_cachedSourceCombatEffects;
        private CombatEffect[] m_cachedTargetCombatEffects;

        public CombatEffect[] GetSourceCombatEffects(Transform a_transform)
        {
            if (m_cachedSourceCombatEffects == null)
            {
                m_cachedSourceCombatEffects = (SourceEffect != null ? SourceEffect : a_transform).GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedSourceCombatEffects;
        }

        public CombatEffect[] GetTargetCombatEffects(Transform a_transform)
        {
            if (m_cachedTargetCombatEffects == null)
            {
                m_cachedTargetCombatEffects = (TargetEffect != null ? TargetEffect : a_transform).GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedTargetCombatEffects;
        }
    }

    #endregion
}
