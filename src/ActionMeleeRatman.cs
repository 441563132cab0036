/*
 * Runs a chained melee combo for an AI actor: an opening swing, then a random number of follow-up
 * swings alternating between two states, closed by an end state that matches the last swing. Begin
 * faces the target and hooks animator state exits and animation events. From then on the animator
 * drives the chain: each state exit picks the next trigger through StartNextAttack, and each named
 * animation event is sent to the hit, parry, antic or trail handler. Process only keeps turning
 * the actor toward the target. Complete removes every hook, reports the attack to AIManager and
 * resets per-run state; it is reached from an end state's exit, or directly when no end state
 * applies.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Passes itself to CombatEffect.Apply, so the CombatEffect children and the combat properties
/// below shape the damage applied in OnHit.
/// </summary>
public class ActionMeleeRatman : Fentera.Action, IActionTarget, IActionAICombat, ICombatEffectContainer
{
    /// <summary>
    /// Hit reach in world units, scaled by the controller's AIScale in CanHit.
    /// </summary>
    [SerializeField]
    private float m_maximumSeparation = 2.5f;

    /// <summary>
    /// Largest angle to the target, in degrees, at which a hit still lands.
    /// </summary>
    [SerializeField]
    private float m_maximumAngle = 45f;

    /// <summary>
    /// Process turns the actor only while the target is less than this many degrees off its facing;
    /// beyond that the actor keeps its heading.
    /// </summary>
    [SerializeField]
    private float m_rotationAngle = 60f;

    /// <summary>
    /// Turning speed in degrees per second; at 90 with a 0.02 s frame the actor turns at most 1.8
    /// degrees that frame.
    /// </summary>
    [SerializeField]
    private float m_rotationRate = 90f;

    /// <summary>
    /// Animator global speed while an antic window is open; it goes back to 1 when the window
    /// closes or the action completes.
    /// </summary>
    [SerializeField]
    private float m_anticSpeed = 0.15f;

    /// <summary>
    /// Each of the five names is used both as a trigger and as the state name for exit delegates.
    /// </summary>
    [SerializeField]
    private string m_animation = "Melee";

    [SerializeField]
    private string m_animationFirst = "MeleeFirst";

    [SerializeField]
    private string m_animationSecond = "MeleeSecond";

    [SerializeField]
    private string m_animationFirstEnd = "MeleeFirstEnd";

    [SerializeField]
    private string m_animationSecondEnd = "MeleeSecondEnd";

    /// <summary>
    /// Bounds for the integer Random.Range, whose maximum is exclusive, so the defaults give 3 or 4
    /// follow-up swings.
    /// </summary>
    [SerializeField]
    private int m_numberOfAttacksMinimum = 3;

    [SerializeField]
    private int m_numberOfAttacksMaximum = 5;

    /// <summary>
    /// Parent searched for CombatEffect children; when unset, the action's own transform is
    /// searched.
    /// </summary>
    [SerializeField]
    private Transform m_effects;

    /// <summary>
    /// When set, this CombatManager counter is reset at every Begin.
    /// </summary>
    [SerializeField]
    private string m_counterId;

    /// <summary>
    /// Effect names for EffectSet.Trigger; the first pair answers the right trail events and the
    /// second pair the left ones.
    /// </summary>
    [SerializeField]
    private string m_firstTrailStart;

    [SerializeField]
    private string m_firstTrailStop;

    [SerializeField]
    private string m_secondTrailStart;

    [SerializeField]
    private string m_secondTrailStop;

    private Targetable m_targetable;

    private Targetable m_target;

    /// <summary>
    /// Time the parry window opened. It stays set until Complete clears it, and while it is set
    /// each OnParryWindowClose stops the melee effect.
    /// </summary>
    private float? m_parryTime;

    /// <summary>
    /// Follow-up swings still to trigger; StartNextAttack decrements it, and OnHit zeroes it to cut
    /// the chain short.
    /// </summary>
    private int m_numberOfAttacks;

    /// <summary>
    /// Set by a trail start and cleared by a stop; one flag covers both trails, so Complete stops
    /// both whenever it is set.
    /// </summary>
    private bool m_trail;

    /// <summary>
    /// True until a swing of this chain lands; set again when the opening state exits.
    /// </summary>
    private bool m_first;

    private bool m_isPlayingAntic;

    private CombatEffect[] m_cachedCombatEffects;

    /// <summary>
    /// Looked up with GetComponent on every access.
    /// </summary>
    private AIController Controller => base.Actor.GetComponent<AIController>();

    private AnimatorProxy Animator => Controller.Animator;

    private Targetable Targetable => m_targetable;

    /// <summary>
    /// True when the target is inside the scaled reach and the angle limit, both exclusive; for
    /// example, reach 2.5 with AIScale 2 allows distances under 5.
    /// </summary>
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

    public Targetable Target => m_target;

    public bool IsPolite => false;

    public Targetable Source => Targetable;

    public Model Model => Controller.Model;

    public EffectSet EffectSet => Controller.EffectSet;

    public CombatSourceInfo CombatSourceInfo => CombatUtils.GetCombatSourceInfo(Source, CombatSource.Primary);

    CombatCategory ICombatEffectContainer.Category => CombatCategory.LightMelee;

    CombatStage ICombatEffectContainer.Stage => CombatStage.Start;

    public bool IsBlockable => false;

    public bool IsInterceptable => false;

    public bool IgnoreBlock => false;

    /// <summary>
    /// Built on first access and cached, so CombatEffect children added later are not included.
    /// </summary>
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
        // Cached because Source and CanHit read it through Targetable.
        m_targetable = base.Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }
        // The target is fixed for the whole chain; Process and OnHit use this copy even if the
        // controller picks another target.
        m_target = Controller.Target;
        // Snaps the actor to face the target on the horizontal plane, so the opening swing starts
        // aimed.
        Vector3 vector = m_target.transform.position - base.Actor.transform.position;
        vector.y = 0f;
        vector.Normalize();
        base.Actor.transform.rotation = Quaternion.LookRotation(vector);
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.Trigger(m_animation);
            // These delegates form the chain: the opening leads to the first swing, the two swings
            // lead to each other, and both end states lead to Complete.
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
            animator.SetStateExitedDelegate(m_animationFirst, OnAnimationFirstExit);
            animator.SetStateExitedDelegate(m_animationSecond, OnAnimationSecondExit);
            animator.SetStateExitedDelegate(m_animationFirstEnd, OnAnimationEndExit);
            animator.SetStateExitedDelegate(m_animationSecondEnd, OnAnimationEndExit);
            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            // Added onto the shared event delegate; Complete removes the same handler so that
            // later runs do not dispatch each event twice.
            animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)System.Delegate.Combine(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
        }
        if (!string.IsNullOrEmpty(m_counterId))
        {
            CombatManager.Instance.ResetCounter(m_counterId);
        }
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
        // The vector is zero when the target is straight above, below or on the actor; skipping
        // avoids LookRotation on a zero vector.
        if (vector.sqrMagnitude > 0f)
        {
            Quaternion a = Quaternion.LookRotation(vector);
            Quaternion rotation = transform.rotation;
            float angle = Quaternion.Angle(a, rotation);
            if (angle < m_rotationAngle)
            {
                float maxDegrees = m_rotationRate * Time.deltaTime;
                // Zero while time is paused, so no rotation is attempted.
                if (maxDegrees != 0f)
                {
                    transform.rotation = Quaternion.RotateTowards(rotation, a, maxDegrees);
                }
            }
        }
        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            // Clearing the delegates and triggers keeps a late state exit from restarting the
            // chain after completion.
            animator.SetStateExitedDelegate(m_animation, null);
            animator.SetStateExitedDelegate(m_animationFirst, null);
            animator.SetStateExitedDelegate(m_animationSecond, null);
            animator.SetStateExitedDelegate(m_animationFirstEnd, null);
            animator.SetStateExitedDelegate(m_animationSecondEnd, null);
            animator.ResetTrigger(m_animation);
            animator.ResetTrigger(m_animationFirst);
            animator.ResetTrigger(m_animationFirstEnd);
            animator.ResetTrigger(m_animationSecond);
            animator.ResetTrigger(m_animationSecondEnd);
            // The antic coroutine is stopped below before it can restore the speed, so the speed
            // is reset here.
            animator.SetGlobalSpeed(1f);
            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)System.Delegate.Remove(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
        }
        // Unless the action is handing over into combat, reports the attack (true when at least
        // one swing landed) and schedules the next attack time.
        if (!CombatUtils.IsTransitioningToCombat(this))
        {
            AIManager.Instance.OnCombatantMeleeAttack(m_target, Controller, !m_first);
            AIManager.Instance.TriggerNextAttackTime(m_target, Controller, false);
        }
        if (m_trail)
        {
            OnTrailStop(m_firstTrailStop);
            OnTrailStop(m_secondTrailStop);
        }
        // Stops the melee effect if a parry window was opened, then clears the time so the next
        // run starts with the window closed.
        OnParryWindowClose();
        m_parryTime = null;
        m_isPlayingAntic = false;
        StopAllCoroutines();
        CancelInvoke();
        base.Complete();
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // Picks the follow-up count and restarts hit tracking. With 3: First (2 left), Second (1),
        // First (0); the First exit then finds none left and triggers FirstEnd, whose exit
        // completes the action.
        m_numberOfAttacks = Random.Range(m_numberOfAttacksMinimum, m_numberOfAttacksMaximum);
        m_first = true;
        StartNextAttack(m_animationFirst, null);
    }

    /// <summary>
    /// Each swing leads to the other swing, or, when none remain, to the end state that matches the
    /// swing just finished.
    /// </summary>
    private void OnAnimationFirstExit(AnimatorStateInfo? a_stateInfo)
    {
        StartNextAttack(m_animationSecond, m_animationFirstEnd);
    }

    private void OnAnimationSecondExit(AnimatorStateInfo? a_stateInfo)
    {
        StartNextAttack(m_animationFirst, m_animationSecondEnd);
    }

    /// <summary>
    /// With no end state, as after the opening, the action completes at once; this happens when the
    /// picked count is 0.
    /// </summary>
    private void StartNextAttack(string a_nextAnimation, string a_endAnimation)
    {
        if (m_numberOfAttacks > 0)
        {
            Animator.Trigger(a_nextAnimation);
            m_numberOfAttacks--;
        }
        else
        {
            if (!string.IsNullOrEmpty(a_endAnimation))
            {
                Animator.Trigger(a_endAnimation);
                return;
            }
            Complete();
        }
    }

    private void OnAnimationEndExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Handles only events from the opening and the two swing states; events from the end
        // states are ignored.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationFirst, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationSecond, a_animationEvent))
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
            case "trail_right_start":
                OnTrailStart(m_firstTrailStart);
                break;
            case "trail_right_stop":
                OnTrailStop(m_firstTrailStop);
                break;
            case "trail_left_start":
                OnTrailStart(m_secondTrailStart);
                break;
            case "trail_left_stop":
                OnTrailStop(m_secondTrailStop);
                break;
        }
    }

    /// <summary>
    /// A miss before any hit has landed zeroes the remaining count, so the chain ends after the
    /// current swing. Misses after a landed hit do not stop the chain.
    /// </summary>
    private void OnHit()
    {
        if (CanHit)
        {
            CombatEffect.Apply(this, new CombatTarget(m_target), base.Actor.transform);
            m_first = false;
        }
        else if (m_first)
        {
            m_numberOfAttacks = 0;
        }
        OnParryWindowClose();
    }

    private void OnParryWindowOpen()
    {
        // Parry windows exist only against the player; for other targets the effect never starts
        // and m_parryTime stays null.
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
        // The coroutine holds the slowed speed until antic_stop clears the flag.
        StartCoroutine(PlayAntic());
    }

    private void OnStopAntic()
    {
        m_isPlayingAntic = false;
    }

    private void OnTrailStart(string a_trail)
    {
        m_trail = true;
        EffectSet.Trigger(a_trail, Model);
    }

    private void OnTrailStop(string a_trail)
    {
        m_trail = false;
        EffectSet.Trigger(a_trail, Model);
    }

    /// <summary>
    /// Checks the flag once per frame, then restores normal speed.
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
}
