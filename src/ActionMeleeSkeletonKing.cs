/*
 * Runs a single lunging melee attack for an AI actor, limited by a cooldown. Check reports whether
 * the attack is available. Begin starts the cooldown, faces the target, fixes how far to lunge and
 * hooks the animator. Each Process frame turns the actor toward the target, moves the lunge
 * forward along m_moveCurve through the NavMeshAgent and refreshes the AttackSpeed parameter.
 * Animation events trigger the single hit, the parry window, the antic slowdown and the trail. The
 * attack state's exit calls Complete, which removes the hooks, lowers the controller's IgnoreHits
 * count again and reports to AIManager.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionMeleeSkeletonKing : Fentera.Action, IActionCondition, IActionTarget, IActionAICombat, ICombatEffectContainer
{
    /// <summary>
    /// Longest lunge in world units; Begin shortens it when the target is closer.
    /// </summary>
    [SerializeField]
    private float m_distance = 1f;

    [SerializeField]
    private float m_maximumSeparation = 2.5f;

    [SerializeField]
    private float m_maximumAngle = 45f;

    [SerializeField]
    private float m_rotationAngle = 60f;

    [SerializeField]
    private float m_rotationRate = 90f;

    /// <summary>
    /// Base seconds between uses, multiplied by the controller's CooldownMultiplier; for example, 4
    /// with a multiplier of 1.5 gives 6 seconds.
    /// </summary>
    [SerializeField]
    private float m_cooldown;

    /// <summary>
    /// Maps lunge progress from 0 to 1 onto the fraction of the distance covered; curve values are
    /// clamped to 0..1.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_moveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    /// <summary>
    /// Lunge duration in frames at a fixed 30 per second, so 12 frames is 0.4 seconds at any real
    /// frame rate.
    /// </summary>
    [SerializeField]
    private int m_moveFrames = 12;

    [SerializeField]
    private float m_anticSpeed = 0.15f;

    /// <summary>
    /// Delay before the lunge starts, also counted in frames at 30 per second.
    /// </summary>
    [SerializeField]
    private int m_moveStartFrame;

    [SerializeField]
    private string m_animation = "Melee";

    [SerializeField]
    private Transform m_effects;

    [SerializeField]
    private string m_trailStart;

    [SerializeField]
    private string m_trailStop;

    private Targetable m_targetable;

    private Targetable m_target;

    private float m_nextAvailableTime;

    private float m_distanceToTravel;

    /// <summary>
    /// Distance already covered; Complete zeroes it so the next lunge starts from the beginning.
    /// </summary>
    private float m_lastDistance;

    /// <summary>
    /// Game time at which the lunge begins; Process measures progress from it.
    /// </summary>
    private float m_moving;

    private float? m_parryTime;

    /// <summary>
    /// Set by the first hit event whether or not the hit landed; it blocks any further hits and is
    /// reported to AIManager.
    /// </summary>
    private bool m_hasHit;

    private bool m_isPlayingAntic;

    private bool m_trail;

    private CombatEffect[] m_cachedCombatEffects;

    private AIController Controller => base.Actor.GetComponent<AIController>();

    private AnimatorProxy Animator => Controller.Animator;

    private NavMeshAgent NavMeshAgent => base.Actor.GetComponent<NavMeshAgent>();

    private Targetable Targetable => m_targetable;

    private bool IsCoolingDown => m_nextAvailableTime > Time.time;

    private float Cooldown => m_cooldown * (float)Controller.CooldownMultiplier;

    private bool CanHit
    {
        get
        {
            Targetable targetable = Targetable;
            float distance = targetable.Distance(m_target);
            float angle = targetable.Angle(m_target);
            return distance < m_maximumSeparation * Controller.AIScale && angle < m_maximumAngle;
        }
    }

    public int CheckCost => 1;

    public Targetable Target => m_target;

    public bool IsPolite => true;

    public Targetable Source => Targetable;

    public Model Model => Controller.Model;

    public EffectSet EffectSet => Controller.EffectSet;

    public CombatSourceInfo CombatSourceInfo => CombatUtils.GetCombatSourceInfo(Source, CombatSource.Secondary);

    CombatCategory ICombatEffectContainer.Category => CombatCategory.LightMelee;

    CombatStage ICombatEffectContainer.Stage => CombatStage.Start;

    public bool IsBlockable => false;

    public bool IsInterceptable => false;

    public bool IgnoreBlock => false;

    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>((m_effects != null) ? m_effects : base.transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    protected override void Start()
    {
        base.Start();
        m_targetable = base.Actor.GetComponent<Targetable>();
    }

    /// <summary>
    /// Available once the cooldown set by the last Begin has passed.
    /// </summary>
    public bool Check()
    {
        if (IsCoolingDown)
        {
            return false;
        }
        return true;
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }
        // The cooldown counts from the start of the attack, not from its end.
        m_nextAvailableTime = Time.time + Cooldown;
        m_target = Controller.Target;
        Vector3 vector = m_target.transform.position - base.Actor.transform.position;
        vector.y = 0f;
        float magnitude = vector.magnitude;
        vector.Normalize();
        base.Actor.transform.rotation = Quaternion.LookRotation(vector);
        // Keeps the lunge from exceeding the target's distance at Begin; for example, a target 0.6
        // away with m_distance 1 gives 0.6.
        m_distanceToTravel = Mathf.Min(magnitude, m_distance);
        // For example, an m_moveStartFrame of 6 starts the lunge 0.2 seconds after Begin.
        m_moving = Time.time + (float)m_moveStartFrame / 30f;
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.Trigger(m_animation);
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            // Set now and again every Process frame, so a change to the controller's attack speed
            // takes effect during the swing.
            animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), Controller.CalculateAttackSpeed());
            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)System.Delegate.Combine(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
        }
        AIController controller = Controller;
        // Raised for the whole attack and lowered in Complete, so each successful Begin needs
        // exactly one Complete to keep the count balanced.
        controller.IgnoreHits++;
        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }
        Transform transform = base.Actor.transform;
        Vector3 vector = m_target.transform.position - transform.position;
        vector.y = 0f;
        vector.Normalize();
        // Turns the actor under the same zero-vector, angle and rate limits as
        // ActionMeleeRatman.Process.
        if (vector.sqrMagnitude > 0f)
        {
            Quaternion a = Quaternion.LookRotation(vector);
            Quaternion rotation = transform.rotation;
            float angle = Quaternion.Angle(a, rotation);
            if (angle < m_rotationAngle)
            {
                float maxDegrees = m_rotationRate * Time.deltaTime;
                if (maxDegrees != 0f)
                {
                    transform.rotation = Quaternion.RotateTowards(rotation, a, maxDegrees);
                }
            }
        }
        // Before the start time the ratio is negative and clamps to 0. With 12 move frames and a
        // start frame of 6, at 0.4 s after Begin progress is (0.4 - 0.2) / 0.4 = 0.5.
        float progress = Mathf.Clamp01((Time.time - m_moving) / ((float)m_moveFrames / 30f));
        MoveToProgress(progress);
        Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), Controller.CalculateAttackSpeed());
        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.SetStateExitedDelegate(m_animation, null);
            animator.ResetTrigger(m_animation);
            animator.SetGlobalSpeed(1f);
            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)System.Delegate.Remove(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
        }
        AIController controller = Controller;
        controller.IgnoreHits--;
        if (!CombatUtils.IsTransitioningToCombat(this))
        {
            // Unless the action is handing over into combat, reports whether the hit event fired,
            // and passes true to TriggerNextAttackTime when it did not.
            AIManager.Instance.OnCombatantMeleeAttack(m_target, controller, m_hasHit);
            AIManager.Instance.TriggerNextAttackTime(m_target, controller, !m_hasHit);
        }
        OnParryWindowClose();
        m_parryTime = null;
        // Resets per-attack state so the next Begin starts with no distance covered and no hit.
        m_lastDistance = 0f;
        m_hasHit = false;
        m_isPlayingAntic = false;
        if (m_trail)
        {
            OnTrailStop();
        }
        StopAllCoroutines();
        CancelInvoke();
        base.Complete();
    }

    /// <summary>
    /// Moves only by the difference from the distance already covered, so repeating a progress
    /// value moves nothing. With the default curve, 1 unit and progress 0.5 give 0.5; if 0.3 was
    /// already covered, the step is 0.2. The direction is taken toward the target's current
    /// position, and a negative step moves away from it.
    /// </summary>
    private void MoveToProgress(float a_progress)
    {
        float distance = Mathf.Clamp01(m_moveCurve.Evaluate(a_progress)) * m_distanceToTravel;
        float step = distance - m_lastDistance;
        if (step != 0f)
        {
            Vector3 vector = m_target.transform.position - base.Actor.transform.position;
            vector.y = 0f;
            vector.Normalize();
            Vector3 motion = vector * step;
            // NavMeshAgent.Move applies the motion relative to the navmesh instead of setting the
            // transform directly.
            NavMeshAgent.Move(motion);
        }
        m_lastDistance = distance;
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Handles only events from the attack state.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
        {
            return;
        }
        switch (a_animationEvent.stringParameter)
        {
            case "hit":
                OnHit();
                break;
            case "parry":
                OnParryWindowOpen();
                break;
            case "antic_start":
                OnStartAntic();
                break;
            case "antic_stop":
                OnStopAntic();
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
        // Only the first hit event of an attack counts, and the parry effect closes with it.
        if (!m_hasHit)
        {
            m_hasHit = true;
            if (CanHit)
            {
                CombatEffect.Apply(this, new CombatTarget(m_target), base.Actor.transform);
            }
            OnParryWindowClose();
        }
    }

    private void OnParryWindowOpen()
    {
        // Parry windows exist only against the player; for other targets m_parryTime stays null.
        if (m_target != Player.Instance.PlayerController.Targetable)
        {
            return;
        }
        m_parryTime = Time.time;
        CombatUtils.StartMeleeEffect(EffectSet, Model, false);
    }

    private void OnParryWindowClose()
    {
        if (m_parryTime.HasValue)
        {
            CombatUtils.StopMeleeEffect(EffectSet, Model, false);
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
    /// Holds the slowed speed, checking the flag once per frame, until antic_stop clears it;
    /// Complete resets the speed itself after stopping the coroutine.
    /// </summary>
    private IEnumerator PlayAntic()
    {
        Animator.SetGlobalSpeed(m_anticSpeed);
        while (m_isPlayingAntic)
        {
            yield return null;
        }
        Animator.SetGlobalSpeed(1f);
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
}
