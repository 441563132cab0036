/*
 * Runs one AI melee swing for an actor that holds a target. Begin faces the target, stops the
 * NavMeshAgent and starts the melee animation. For half a second Process glides the actor to a set
 * distance from the target. After that, it lunges in along a curve, and the lunge clock starts
 * when the parry window opens. Animation events route the hit, parry window and trail. Opening and
 * closing the parry window are paired, so the camera priority and parry node offset are put back.
 * Complete reports the result to the AI manager unless a combat transition is under way, then
 * resets the per-swing flags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionWraithSkullMeleeAI : Fentera.Action, IActionParry, IActionTarget, IActionAICombat, ICombatEffectContainer
{
    [SerializeField]
    private CombatSource m_combatSource;

    [SerializeField]
    private Transform m_effects;

    /// <summary>
    /// Closest the lunge may bring the actor to the target's centre.
    /// </summary>
    [SerializeField]
    private float m_idealSeparation = 1.0f;

    /// <summary>
    /// Maps remaining lunge fraction to distance fraction: evaluated at 1 - progress, so with the
    /// default curve the value starts at 1 (full starting distance) and ends at 0.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_moveCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    [SerializeField]
    private float m_startingDistance = 3.0f;

    /// <summary>
    /// Lunge length in frames at 30 per second; 0 disables the lunge.
    /// </summary>
    [SerializeField]
    private int m_moveFrames;

    [SerializeField]
    private float m_rotationRate = 600.0f;

    [SerializeField]
    private string m_animation = "Melee";

    [SerializeField]
    private string m_trailStart;

    [SerializeField]
    private string m_trailStop;

    /// <summary>
    /// Height added to the "parry" attach node while the parry window is open and removed when it
    /// closes.
    /// </summary>
    [SerializeField]
    private float m_parryOffset;

    [SerializeField]
    private bool m_parryWindowOpenOnBegin;

    private AIController m_controller;
    private Destroyable m_destroyable;
    private NavMeshAgent m_navMeshAgent;
    private AnimatorProxy Animator { get { return m_controller.Animator; } }
    private Targetable m_targetable;
    private Targetable m_target;
    /// <summary>
    /// Time the lunge began; float.MaxValue until the parry window opens.
    /// </summary>
    private float m_moving;
    /// <summary>
    /// Non-null only while a parry window is open against the player's target.
    /// </summary>
    private float? m_parryTime;
    private bool m_hasHit;
    private bool m_trail;
    private bool m_countered;
    /// <summary>
    /// Until this time the actor glides to the starting distance; afterwards the lunge takes over.
    /// </summary>
    private float m_tweenToDistanceEndTime;

    protected override void Start()
    {
        base.Start();
        m_controller = Actor.GetComponent<AIController>();
        
        m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();

        m_targetable = Actor.GetComponent<Targetable>();
        m_destroyable = Actor.GetComponent<Destroyable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // A dead actor never starts the swing.
        if (m_destroyable.IsDead)
        {
            return false;
        }

        m_target = m_controller.Target;

        if (m_target != null)
        {
            Transform actorTransform = ActorTransform;

            Vector3 delta = m_target.transform.position - actorTransform.position;

            // Aim will just mess us up, so stop it in y.
            delta.y = 0;

            delta.Normalize();

            actorTransform.rotation = Quaternion.LookRotation(delta);
        }

        m_tweenToDistanceEndTime = Time.time + 0.5f;
        // With this value, (Time.time - m_moving) is hugely negative and clamps to progress 0.
        // MoveToProgress(0) then holds the actor at the full starting distance until the parry
        // window sets the real start time.
        m_moving = float.MaxValue;

        // Update the NavMeshAgent so it interpolates correctly afterwards.
        m_navMeshAgent.SetDestination(ActorTransform.position);
        // Stopped so the agent doesn't steer away from positions this action sets directly.
        m_navMeshAgent.isStopped = true;

        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.Trigger(m_animation);
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            // Attack speed is pushed at start and again every Process frame so animation speed
            // tracks the controller.
            animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }

        // Some attacks are parryable from the first frame rather than waiting for the parry_open
        // event.
        if (m_parryWindowOpenOnBegin)
        {
            OnParryWindowOpen();
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        // A lost target ends the swing immediately.
        if (m_target == null)
        {
            Complete();
            return false;
        }

        // Turning stops once the hit lands or the swing is countered.
        if (!m_countered && !m_hasHit)
        {
            UpdateTurn();
        }

        if (Time.time > m_tweenToDistanceEndTime)
        {
            float damageAnimDuration = m_moveFrames / 30.0f;
            if (damageAnimDuration > 0.0f && !m_hasHit && !m_countered)
            {
                // Example: m_moveFrames 15 gives 0.5 s; 0.25 s after the parry window opened,
                // progress is 0.5.
                float progress = Mathf.Clamp01((Time.time - m_moving) / damageAnimDuration);
                MoveToProgress(progress);
            }
        }
        else
        {
            Transform actorTransform = ActorTransform;

            Vector3 actorPosition = actorTransform.position;
            Vector3 targetDelta = m_target.transform.position - actorPosition;
            float distanceToTargetCentre = targetDelta.magnitude;
            // Negative when the actor is already nearer than the starting distance, which places
            // the destination behind it so it backs off. Example: target 5 away, starting distance
            // 3, so the destination is 2 units toward the target.
            float distanceToDestination = distanceToTargetCentre - m_startingDistance;
            targetDelta.Normalize();

            Vector3 destination = targetDelta * distanceToDestination + actorPosition;
            // Moves at most 6 units per second, so the half-second glide covers up to 3 units.
            actorTransform.position = Vector3.MoveTowards(actorPosition, destination, 6.0f * Time.deltaTime);

            // Sync up the NavMeshAgent.
            m_navMeshAgent.SetDestination(actorTransform.position);
            m_navMeshAgent.isStopped = true;
        }
        Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

        return true;
    }

    private void UpdateTurn()
    {
        Transform actorTransform = ActorTransform;

        Vector3 delta = m_target.transform.position - actorTransform.position;

        // Aim will just mess us up, so stop it in y.
        delta.y = 0;

        delta.Normalize();

        if (delta.sqrMagnitude > 0.0f)
        {
            Quaternion destinationR = Quaternion.LookRotation(delta);

            Quaternion currentR = actorTransform.rotation;
            float amount = m_rotationRate * Time.deltaTime;
            // A zero step (zero rotation rate or frame time) leaves rotation unchanged.
            if (amount != 0.0f)
            {
                actorTransform.rotation = Quaternion.RotateTowards(currentR, destinationR, amount);
            }
        }
    }

    public override void Complete()
    {
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.SetStateExitedDelegate(m_animation, null);
            animator.ResetTrigger(m_animation);
            animator.SetGlobalSpeed(1);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }

        // Outcome reporting is skipped while moving into another combat action.
        bool isTransitioningToCombat = CombatUtils.IsTransitioningToCombat(this);
        if (!isTransitioningToCombat)
        {
            // Neither landed nor countered counts as the target evading.
            if (!m_hasHit && !m_countered)
            {
                AIManager.Instance.TargetEvaded(m_target, m_controller);
            }

            AIManager.Instance.OnCombatantMeleeAttack(m_target, m_controller, m_hasHit || m_countered);

            AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, !m_hasHit || m_countered);
        }

        // Runs after reporting, because the reports read m_hasHit and m_countered; closing the
        // parry window also restores the camera priority and parry node if the window was left
        // open.
        OnParryWindowClose();
        m_hasHit = false;
        m_countered = false;

        if (m_trail)
        {
            OnTrailStop();
        }

        StopAllCoroutines();
        CancelInvoke();
        base.Complete();
    }

    /// <summary>
    /// Moves the actor through the NavMeshAgent so the lunge stays on the mesh. The target distance
    /// is the curve value at 1 - progress times m_startingDistance, but never closer than
    /// m_idealSeparation. Example: starting distance 3, ideal 1, progress 1 gives curve 0 and
    /// destination 0, so it is clamped to 1.
    /// </summary>
    private void MoveToProgress(float a_progress)
    {
        Transform actorTransform = ActorTransform;

        Vector3 actorPosition = actorTransform.position;
        Vector3 actorTargetDelta = m_target.transform.position - actorPosition;
        float distanceToTargetCentre = actorTargetDelta.magnitude;

        float distanceCurveValue = Mathf.Clamp01(m_moveCurve.Evaluate(1.0f - a_progress));

        float distanceToDestination = distanceCurveValue * m_startingDistance;
        float distanceToCover = distanceToTargetCentre - distanceToDestination;

        // Collisions may have separated us by less than the ideal distanceto the target.  
        if ((distanceToTargetCentre - distanceToCover) < m_idealSeparation)
        {
            // Caps the step so the actor stops at the ideal separation instead of the curve's
            // closer point.
            distanceToCover = distanceToTargetCentre - m_idealSeparation;
        }

        if (distanceToCover != 0)
        {
            Vector3 currentForward = actorTransform.forward;
            // Once countered, the step follows the actor's facing instead of tracking the target.
            if ((m_target != null) && !m_countered)
            {
                currentForward = m_target.transform.position - actorTransform.position;
            }
            currentForward.y = 0;
            currentForward.Normalize();
            Vector3 destinationDelta = currentForward * distanceToCover;

            m_navMeshAgent.Move(destinationDelta);
        }
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // A null state info completes unconditionally; otherwise the swing only ends if the
        // animator is neither in nor transitioning into the melee state.
        if (a_stateInfo.HasValue)
        {
            UnityEngine.Animator animator = Animator.Animator;
            if ((!animator.IsInTransition(0) ?
                animator.GetCurrentAnimatorStateInfo(0) :
                animator.GetNextAnimatorStateInfo(0)).IsName(m_animation))
            {
                // Still in our state?
                return;
            }
        }

        Complete();
        return;
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
        {
         // Not an event from our state.
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "hit":
                {
                    OnHit();
                }
                break;
            case "parry_open":
                {
                    OnParryWindowOpen();
                }
                break;
            case "parry_close":
                {
                    OnParryWindowClose();
                }
                break;
            case "trail_start":
                {
                    OnTrailStart();
                }
                break;
            case "trail_stop":
                {
                    OnTrailStop();
                }
                break;
        }
    }

    private void OnHit()
    {
        // Only the first hit per swing applies effects; it also ends the parry window.
        if (!m_hasHit)
        {
            m_hasHit = true;

            CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);

            OnParryWindowClose();
        }
    }

    private void OnParryWindowOpen()
    {
        // Repeated opens are ignored while a window is open.
        if (m_parryTime != null)
        {
            // Avoid double calls.
            return;
        }

        // The lunge clock starts here even when the target isn't the player. With a non-player
        // target, m_parryTime stays null, so each later open restarts the lunge.
        m_moving = Time.time;

        // Only the player's targetable gets a parry window, melee effect and defend hint.
        if (m_target != Player.Instance.PlayerController.Targetable)
        {
            // This isn't a parryable hit.
            return;
        }

        m_parryTime = Time.time;

        CombatUtils.StartMeleeEffect(EffectSet, Model, true);

        DoUIHint(InputHintsUI.HintType.Defend);

        // Trigger slow down
        GameObject combatGameObject = Model.gameObject.transform.parent.gameObject;
        // The camera target is looked up under the model's parent, and its priority is raised to
        // 10 here and set back to 1 on close.
        Fentera.Cameras.CameraTarget cameraTarget = combatGameObject.GetComponentInChildren<Fentera.Cameras.CameraTarget>();
        cameraTarget.Priority = 10.0f;
        // Reversed on close; the m_parryTime guard keeps raise and lower paired.
        Model.FindAttachNode("parry").localPosition += new Vector3(0, m_parryOffset, 0);
    }

    /// <summary>
    /// Shows the hint at the model's "parry" node; skipped when there is no model.
    /// </summary>
    private void DoUIHint(InputHintsUI.HintType a_hintType)
    {
        Model model = Model;
        if (model == null)
        {
            return;
        }
        Transform parryAttachNode = model.FindAttachNode("parry");
        Transform actorTransform = model.transform;
        InputHintsUI.Hint(a_hintType, parryAttachNode, actorTransform, 3.0f);
    }

    private void OnParryWindowClose()
    {
        // Does nothing unless a parry window is open, so calling it again or without a window is
        // harmless.
        if (m_parryTime != null)
        {
            CombatUtils.StopMeleeEffect(EffectSet, Model, true);

            InputHintsUI.StopHint(InputHintsUI.HintType.Defend);

            m_parryTime = null;
            // End slow down
            GameObject combatGameObject = Model.gameObject.transform.parent.gameObject;
            Fentera.Cameras.CameraTarget cameraTarget = combatGameObject.GetComponentInChildren<Fentera.Cameras.CameraTarget>();
            cameraTarget.Priority = 1.0f;
            Model.FindAttachNode("parry").localPosition -= new Vector3(0, m_parryOffset, 0);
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

    // IActionParry

    public ICombatEffectContainer Container
    {
        get
        {
            return this;
        }
    }

    /// <summary>
    /// Null when no parry window is open.
    /// </summary>
    public float? ParryTime
    {
        get
        {
            return m_parryTime;
        }
    }

    // IActionParry
    public bool CanCounter
    {
        get
        {
            return true;
        }
    }

    public bool CanBePaused
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Push the target back, as well as stopping them dead.
    /// </summary>
    public bool IsPushBack
    {
        get
        {
            return false;
        }
    }


    /// <summary>
    /// Marks the swing countered; this stops turning and lunging and makes Complete report the
    /// swing as resolved rather than evaded.
    /// </summary>
    public void Counter(bool a_pause)
    {
        m_countered = true;
    }

    public void CounterCancel()
    {

    }
    // End IActionParry


    // IActionTarget

    public Targetable Target
    {
        get
        {
            return m_target;
        }
    }

    // IActionAICombat

    public bool IsPolite
    {
        get
        {
            return true;
        }
    }

    // End IActionAICombat


    // ICombatEffectContainer

    public Targetable Source
    {
        get
        {
            return m_targetable;
        }
    }

    public Model Model
    {
        get
        {
            return m_controller.Model;
        }
    }

    public EffectSet EffectSet
    {
        get
        {
            return m_controller.EffectSet;
        }
    }

    /// <summary>
    /// Built from the actor's targetable and the configured combat source on every read, not
    /// cached.
    /// </summary>
    public CombatSourceInfo CombatSourceInfo
    {
        get
        {
            return CombatUtils.GetCombatSourceInfo(Source, m_combatSource);
        }
    }

    /// <summary>
    /// A light melee effect at the Start stage that can be blocked but not intercepted.
    /// </summary>
    CombatCategory ICombatEffectContainer.Category
    {
        get
        {
            return CombatCategory.LightMelee;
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
            return true;
        }
    }

    public bool IsInterceptable
    {
        get
        {
            return false;
        }
    }

    public bool IgnoreBlock
    {
        get
        {
            return false;
        }
    }

    private CombatEffect[] m_cachedCombatEffects;

    /// <summary>
    /// Built on first use from children of m_effects, or of this object when none is set, then
    /// reused.
    /// </summary>
    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = (m_effects != null ? ObjectUtils.GetChildren<CombatEffect>(m_effects) : ObjectUtils.GetChildren<CombatEffect>(transform)).ToArray();
            }

            return m_cachedCombatEffects;
        }
    }
}
