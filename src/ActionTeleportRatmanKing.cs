/*
 * Runs an AI teleport attack as a small state machine. An antic animation plays while the actor
 * turns toward its target, and when that animation exits the actor is placed on the target's
 * position. A wait phase then drives the KingTeleport animator float from 0 to 1, and at its end a
 * distance check picks a hit or a miss. Process dispatches each frame on m_state, while animator
 * exit delegates and animation events (hide, parry, antic slow-down, trail, hit) drive the
 * transitions and side effects. A hit posts a reaction stimulus to the target's Actor, pulls this
 * actor onto the target and slides it forward along a curve. Complete, which the hit and miss
 * animation exits call, undoes the changes made by Begin and the events.
 */
using Fentera;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionTeleportRatmanKing : Fentera.Action, IActionTarget, ICombatEffectContainer
{
    /// <summary>
    /// Seconds over which Attach lerps the actor onto the target after a hit.
    /// </summary>
    [SerializeField]
    float m_attachDuration = 0.1f;
    /// <summary>
    /// Hit range before scaling; CanHit multiplies it by the controller's AIScale.
    /// </summary>
    [SerializeField]
    float m_maximumSeparation = 2.5f;
    /// <summary>
    /// Global animator speed used between the antic_start and antic_stop animation events.
    /// </summary>
    [SerializeField]
    float m_anticSpeed = 0.15f;
    /// <summary>
    /// Seconds the wait phase takes to drive the KingTeleport float from 0 to 1.
    /// </summary>
    [SerializeField]
    float m_waitDuration = 2.0f;
    /// <summary>
    /// Wait progress (0 to 1) at which a hidden model is shown again; with a 2 s wait and 0.2 this
    /// is 0.4 s after the teleport.
    /// </summary>
    [SerializeField]
    float m_hideStop = 0.2f;
    [SerializeField]
    string m_animation = "KingTeleport";
    /// <summary>
    /// Only used to accept animation events; no trigger or exit delegate is set for this state.
    /// </summary>
    [SerializeField]
    string m_animationScrub = "KingTeleportScrub";
    [SerializeField]
    string m_animationHit = "KingTeleportHit";
    [SerializeField]
    string m_animationMiss = "KingTeleportMiss";
    [SerializeField]
    float m_hitDistance = 1.0f; // distance to tween forward
    [SerializeField]
    AnimationCurve m_hitMoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    /// <summary>
    /// Length of the forward slide in frames at a fixed 30 per second, so 20 frames last about 0.67
    /// s; 0 disables the slide.
    /// </summary>
    [SerializeField]
    int m_hitMoveFrames = 20;
    /// <summary>
    /// Frames after the hit begins before the slide starts, also counted at 30 per second.
    /// </summary>
    [SerializeField]
    int m_hitMoveStartFrame = 0;
    /// <summary>
    /// Effect names triggered on the EffectSet by the trail_start and trail_stop events.
    /// </summary>
    [SerializeField]
    string m_trailStart = null;
    [SerializeField]
    string m_trailStop = null;
    /// <summary>
    /// Parent of the CombatEffects applied on hit; when unassigned, the action's own transform is
    /// used.
    /// </summary>
    [SerializeField]
    Transform m_effects;

    #region Properties (Private)

    /// <summary>
    /// Looked up with GetComponent on every access rather than cached.
    /// </summary>
    AIController Controller
    {
        get { return Actor.GetComponent<AIController>(); }
    }

    AnimatorProxy Animator
    {
        get { return Controller.Animator; }
    }

    NavMeshAgent NavMeshAgent
    {
        get { return Actor.GetComponent<NavMeshAgent>(); }
    }

    Targetable Targetable
    {
        get { return m_targetable; }
    }

    Destroyable Destroyable
    {
        get { return Actor.GetComponent<Destroyable>(); }
    }

    bool CanHit
    {
        get
        {
            Targetable targetable = Targetable;
            float distance = targetable.Distance(m_target);
            // Example: with a separation of 2.5 and an AIScale of 2, the target must be under 5
            // units away by Targetable.Distance; exactly 5 counts as a miss.
            return distance < m_maximumSeparation * Controller.AIScale;
        }
    }

    #endregion

    #region Action

    enum State
    {
        Antic,
        Wait,
        Hit,
        Miss,
    }

    Targetable m_targetable;
    /// <summary>
    /// The controller's target captured in Begin and kept for the whole action, even if the
    /// controller later picks another target.
    /// </summary>
    Targetable m_target;
    ObstacleAvoidanceType m_oldObstacleAvoidanceType;
    State m_state;
    /// <summary>
    /// Time.time when the current state began; Wait and Hit measure their progress from it.
    /// </summary>
    float m_stateTime;
    /// <summary>
    /// Set when a parry window opens; a value here tells OnParryWindowClose that a melee effect is
    /// running.
    /// </summary>
    float? m_parryTime;
    /// <summary>
    /// Forward distance already applied by MoveToProgress during the hit slide, so each frame moves
    /// only the difference.
    /// </summary>
    float m_lastDistance;

    #region Action (Protected)

    protected override void Start()
    {
        base.Start();

        m_targetable = Actor.GetComponent<Targetable>();
    }

    #endregion

    #region Action (Public)

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        m_target = Controller.Target;
        // Setting the destination to the current position and stopping the agent keeps it from
        // pathing while the action moves the transform directly.
        NavMeshAgent.SetDestination(Actor.transform.position);
        NavMeshAgent.isStopped = true;
        // Obstacle avoidance is switched off while the actor sits on the target's position, and
        // the saved value is restored in Complete.
        m_oldObstacleAvoidanceType = NavMeshAgent.obstacleAvoidanceType;
        NavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

        // Turns off physics collisions between this actor's collider and the target's for the
        // whole action, since SetWait and Attach place the actor at the target's position.
        IgnoreCollision(true);

        AnimatorProxy animator = Animator;
        animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
        animator.SetStateExitedDelegate(m_animationHit, OnAnimationHitExit);
        animator.SetStateExitedDelegate(m_animationMiss, OnAnimationMissExit);
        // Resets the wait parameter to 0 so that a new wait starts from the beginning; ProcessWait
        // writes the same hashed name.
        animator.SetFloat(UnityEngine.Animator.StringToHash("KingTeleport"), 0.0f);

        AnimatorEvents events = AnimatorEvents.Get(animator);
        // Removed again in Complete; the handler ignores events from states this action does not
        // own.
        events.OnAnimationEvent += OnAnimationEvent;

        SetAntic();

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        switch (m_state)
        {
            case State.Antic:
            {
                ProcessAntic();
                break;
            }
            case State.Wait:
            {
                ProcessWait();
                break;
            }
            case State.Hit:
            {
                ProcessHit();
                break;
            }
            case State.Miss:
            {
                ProcessMiss();
                break;
            }
            default:
            {
                throw new NotSupportedException();
            }
        }

        return true;
    }

    /// <summary>
    /// Removes the delegates and the event handler, restores the agent and the collisions, closes
    /// the parry effect, and ends any antic slow-down, trail or hiding that is still active before
    /// stopping the coroutines.
    /// </summary>
    public override void Complete()
    {
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.SetStateExitedDelegate(m_animation, null);
            animator.SetStateExitedDelegate(m_animationHit, null);
            animator.SetStateExitedDelegate(m_animationMiss, null);
            animator.ResetTrigger(m_animation);
            animator.ResetTrigger(m_animationHit);
            animator.ResetTrigger(m_animationMiss);

            AnimatorEvents events = AnimatorEvents.Get(animator);
            events.OnAnimationEvent -= OnAnimationEvent;
        }

        NavMeshAgent.obstacleAvoidanceType = m_oldObstacleAvoidanceType;

        IgnoreCollision(false);
        // Must run before m_parryTime is cleared, because the close step only stops the effect
        // when a parry time is set.
        OnParryWindowClose();

        m_parryTime = null;

        // StopAllCoroutines below ends PlayAntic before it can restore the speed, so the speed is
        // reset here when an antic span was still open.
        if (m_isPlayingAntic && animator != null)
        {
            animator.SetGlobalSpeed(1.0f);
        }
        m_isPlayingAntic = false;

        if (m_trail)
        {
            OnTrailStop();
        }

        // Hiding increments the Invulnerable and ForceBlock counters; m_hiding makes sure they are
        // decremented exactly once.
        if (m_hiding)
        {
            OnHideStop();
        }

        // Stops Attach and PlayAntic if they are still running.
        StopAllCoroutines();

        base.Complete();
    }

    #endregion

    #region Action (Private)

    void SetAntic()
    {
        m_state = State.Antic;
        m_stateTime = Time.time;

        Animator.Trigger(m_animation);
    }

    void SetWait()
    {
        m_state = State.Wait;
        m_stateTime = Time.time;

        // The teleport is instant: the actor stands on the target's position when the wait begins.
        Actor.transform.position = m_target.transform.position;

        EffectSet.Trigger("teleport", Model);
    }

    void SetHit()
    {
        m_state = State.Hit;
        m_stateTime = Time.time;
        // Restarts the slide bookkeeping so MoveToProgress measures from the actor's position at
        // the hit.
        m_lastDistance = 0.0f;

        Animator.Trigger(m_animationHit);

        Actor caster = m_target.GetComponent<Actor>();
        // The target's Actor receives a stimulus that carries this action, which the reaction
        // action reads to choose its facing.
        caster.PostStimulus(new StimulusRatmanKingReaction(this));

        // Attach runs alongside the forward slide that ProcessHit applies each frame.
        StartCoroutine(Attach());

        OnParryWindowClose();
    }

    void SetMiss()
    {
        m_state = State.Miss;
        m_stateTime = Time.time;

        Animator.Trigger(m_animationMiss);

        OnParryWindowClose();
    }

    void ProcessAntic()
    {
        Transform transform = Actor.transform;
        Vector3 v = (m_target.transform.position - transform.position).normalized;
        // When the actor stands on the target, the normalized difference is zero, so the current
        // forward keeps LookRotation valid.
        if (v.magnitude < 0.1f) v = transform.forward;
        transform.rotation = Quaternion.LookRotation(v);
    }

    void ProcessWait()
    {
        Transform transform = Actor.transform;
        Vector3 v = (m_target.transform.position - transform.position).normalized;
        if (v.magnitude < 0.1f) v = transform.forward;
        transform.rotation = Quaternion.LookRotation(v);

        // Example: with a 2 s wait and 0.5 s elapsed, progress is 0.25; the clamp makes it reach
        // exactly 1.0 so the equality check below fires.
        float progress = Mathf.Clamp01((Time.time - m_stateTime) / m_waitDuration);
        Animator.SetFloat(UnityEngine.Animator.StringToHash("KingTeleport"), progress);
        if (progress >= m_hideStop && m_hiding)
        {
            OnHideStop();
        }

        // The outcome is decided on the first frame at full progress; the state change stops any
        // later check.
        if (progress == 1.0f)
        {
            if (CanHit)
            {
                SetHit();
            }
            else
            {
                SetMiss();
            }
        }
    }

    void ProcessHit()
    {
        float duration = m_hitMoveFrames / 30.0f;
        if (duration > 0)
        {
            // Example: a start frame of 6 begins the slide 0.2 s after SetHit.
            float startTime = m_stateTime + m_hitMoveStartFrame / 30.0f;
            float progress = Mathf.Clamp01((Time.time - startTime) / duration);
            MoveToProgress(progress, m_hitMoveCurve, m_hitDistance);
        }
    }

    void ProcessMiss()
    {
    }

    void IgnoreCollision(bool a_ignore)
    {
        Collider thisCollider = Targetable.Shape.GetComponent<Collider>();
        Collider targetCollider = m_target.Shape.GetComponent<Collider>();
        Physics.IgnoreCollision(thisCollider, targetCollider, a_ignore);
    }
    
    void MoveToProgress(float a_progress, AnimationCurve a_curve, float a_distance)
    {
        // The curve value is clamped to 0..1 and scaled; with a distance of 1 and curve values 0.5
        // then 0.8, the agent moves 0.5 then 0.3 along its forward, so the total always equals the
        // current curve value times the distance.
        float top = a_curve.Evaluate(a_progress);
        float distance = Mathf.Clamp01(top) * a_distance;
        float change = distance - m_lastDistance;
        if (change != 0.0f)
        {
            Vector3 move = Actor.transform.forward * change;
            NavMeshAgent.Move(move);
        }
        m_lastDistance = distance;
    }

    /// <summary>
    /// Re-reads the target's position every frame so the actor follows a moving target; the final
    /// assignment snaps it exactly, since the loop ends before the lerp factor reaches 1.
    /// </summary>
    IEnumerator Attach()
    {
        Actor actor = Actor;
        Transform t = actor.transform;
        Vector3 from = t.position;
        float time = Time.time;
        while (Time.time - time < m_attachDuration)
        {
            float p = (Time.time - time) / m_attachDuration;
            t.position = Vector3.Lerp(from, m_target.transform.position, p);
            yield return null;
        }
        t.position = m_target.transform.position;
    }

    /// <summary>
    /// The end of the antic animation is what starts the teleport and the wait.
    /// </summary>
    void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        SetWait();
    }

    void OnAnimationHitExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    void OnAnimationMissExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // m_animationScrub is accepted here as well, even though no trigger or delegate is set for
        // it.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationScrub, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationHit, a_animationEvent) && !a_animatorEvents.IsEventFromState(m_animationMiss, a_animationEvent))
        {
            return;
        }

        // Event strings not listed here are ignored.
        switch (a_animationEvent.stringParameter)
        {
            case "hit":
            {
                OnHit();
                break;
            }
            case "hide_start":
            {
                OnHideStart();
                break;
            }
            case "parry":
            {
                OnParryWindowOpen();
                break;
            }
            case "antic_start":
            {
                OnStartAntic();
                break;
            }
            case "antic_stop":
            {
                OnStopAntic();
                break;
            }
            case "trail_start":
            {
                OnTrailStart();
                break;
            }
            case "trail_stop":
            {
                OnTrailStop();
                break;
            }
        }
    }

    void OnHit()
    {
        CombatEffect.Apply(this, new CombatTarget(m_target), Actor.transform);
    }

    bool m_hiding;

    void OnHideStart()
    {
        // The animator's transform is moved out from under the Model before the Model is
        // deactivated, so the animator object stays active; OnHideStop puts it back.
        Animator.transform.parent = Model.transform.parent;
        foreach (Transform child in Animator.transform)
        {
            child.gameObject.SetActive(false);
        }
        Model.gameObject.SetActive(false);
        Targetable.enabled = false;
        // These counters are paired with the decrements in OnHideStop.
        Destroyable.Invulnerable++;
        Controller.ForceBlock++;
        m_hiding = true;
    }

    void OnHideStop()
    {
        Model.gameObject.SetActive(true);
        foreach (Transform child in Animator.transform)
        {
            child.gameObject.SetActive(true);
        }
        Animator.transform.parent = Model.transform;
        Targetable.enabled = true;
        Destroyable.Invulnerable--;
        Controller.ForceBlock--;
        m_hiding = false;
    }

    void OnParryWindowOpen()
    {
        // Parry windows only open when the target is the player.
        if (m_target != Player.Instance.PlayerController.Targetable) return;
        
        m_parryTime = Time.time;
        CombatUtils.StartMeleeEffect(EffectSet, Model, false);
    }

    void OnParryWindowClose()
    {
        if (m_parryTime.HasValue)
        {
            CombatUtils.StopMeleeEffect(EffectSet, Model, false);
        }
    }

    bool m_isPlayingAntic;

    void OnStartAntic()
    {
        m_isPlayingAntic = true;
        StartCoroutine(PlayAntic());
    }

    void OnStopAntic()
    {
        m_isPlayingAntic = false;
    }

    IEnumerator PlayAntic()
    {
        Animator.SetGlobalSpeed(m_anticSpeed);
        // Holds the reduced speed until antic_stop clears the flag; Complete restores the speed
        // itself if the coroutine is stopped first.
        while (m_isPlayingAntic)
        {
            yield return null;
        }
        Animator.SetGlobalSpeed(1.0f);
    }

    bool m_trail;

    void OnTrailStart()
    {
        // The flag lets Complete stop a trail that is still running.
        m_trail = true;
        EffectSet.Trigger(m_trailStart, Model);
    }

    void OnTrailStop()
    {
        m_trail = false;
        EffectSet.Trigger(m_trailStop, Model);
    }

    #endregion

    #endregion

    #region IActionTarget

    public Targetable Target
    {
        get { return m_target; }
    }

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
        get { return null; }
    }

    #endregion

    #region ICombatEffectContainer

    CombatCategory ICombatEffectContainer.Category
    {
        get { return CombatCategory.Ability; }
    }

    CombatStage ICombatEffectContainer.Stage
    {
        get { return CombatStage.PreHit; }
    }

    public bool IsBlockable
    {
        get { return false; }
    }

    public bool IsInterceptable
    {
        get { return false; }
    }

    public bool IgnoreBlock
    {
        get { return false; }
    }

    /// <summary>
    /// Built once, on the first access; children added or removed later are not picked up.
    /// </summary>
    CombatEffect[] m_cachedCombatEffects = null;

    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                // Unity's object truth test treats an unassigned or destroyed m_effects as false.
                m_cachedCombatEffects = (!m_effects
                    ? transform
                    : m_effects).GetChildren<CombatEffect>().ToArray();
            }
            return m_cachedCombatEffects;
        }
    }

    #endregion
}
