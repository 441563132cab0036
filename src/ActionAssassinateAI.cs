/*
 * Runs an AI assassination: after an intro animation the actor sinks out of sight, and half a
 * second later it reappears one unit past its target and starts a chain of attack animations.
 * Animation events from the attack states drive hits, parry windows and weapon trails. Each attack
 * state's exit triggers the next attack until one lands or the list runs out. Begin subscribes
 * animator callbacks and raises IgnoreHits; Complete undoes both and starts the cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using AnimatorParameter = UnityEngine.AnimatorControllerParameter;
using AnimatorParameterType = UnityEngine.AnimatorControllerParameterType;
using Fentera;

public class ActionAssassinateAI : Fentera.Action, IActionParry, IActionTarget, IActionAICombat, IActionCondition, IActionCooldown, ICombatEffectContainer, IActionEvade
{
    /// <summary>
    /// Settings for one strike in the chain, used in array order by TriggerNextAttack. In CanHit, a
    /// MaximumSeparation or MaximumAngle of zero means no limit, and separation is multiplied by
    /// the controller's AIScale.
    /// </summary>
    [Serializable]
    public class Attack
    {
        public CombatSource CombatSource;
        public float Distance;
        public AnimationCurve Curve;
        public int StartFrame;
        public int Frames;
        public string Animation;
        public Transform Effect;
        public bool IsBlockable;
        public bool IsPausable;
        public bool IsInterceptable;
        public bool IsPushBack;
        public float MaximumSeparation;
        public float MaximumAngle;
        
        CombatEffect[] m_cachedCombatEffects;

        /// <summary>
        /// Builds the array on the first call only, from the CombatEffect children of Effect, or of
        /// a_transform when Effect is unset. Later calls return the cached array whatever
        /// a_transform is passed.
        /// </summary>
        public CombatEffect[] GetCombatEffects(Transform a_transform)
        {
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(Effect != null ? Effect : a_transform).ToArray();
            }
            return m_cachedCombatEffects;
        }
    }
    
    [SerializeField]
    float m_cooldown;
    [SerializeField]
    string m_timerId;
    [SerializeField]
    bool m_setInitialTimer;
    [SerializeField]
    string m_inAnimation;
    [SerializeField]
    float m_rotationAngle = 60;
    [SerializeField]
    float m_rotationRate = 90;
    [SerializeField]
    Attack[] m_attacks;
    [SerializeField]
    string m_trailStart;
    [SerializeField]
    string m_trailStop;
    
    
    AIController m_controller;
    Targetable m_targetable;
    Targetable m_target;
    /// <summary>
    /// Time the parry window opened against the player; null whenever no window is open.
    /// </summary>
    float? m_parryTime;
    /// <summary>
    /// Check fails until Time.time passes this; Complete sets it from the scaled cooldown.
    /// </summary>
    float m_nextAvailableTime;
    bool m_trail;
    string m_currentAnimation;
    int m_attackIndex;
    /// <summary>
    /// Set once a strike lands; TriggerNextAttack then ends the chain instead of trying another
    /// attack.
    /// </summary>
    bool m_hasHit;
    /// <summary>
    /// Set by the current attack's hit event. Until then the actor keeps turning toward the target,
    /// and an attack state exit does not chain to the next attack.
    /// </summary>
    bool m_hasReachedHit;
    bool m_clearedIgnoreHits;
    int m_clearIgnoreHitsFrame;
    Attack m_currentAttack;
    bool m_invisible;
    /// <summary>
    /// True when nothing needs restoring. It starts true so ReappearCleanUp does nothing before the
    /// body has been hidden.
    /// </summary>
    bool m_reappearCleanedUp = true;
    /// <summary>
    /// Agent base offset saved while the body is sunk out of view.
    /// </summary>
    float m_baseOffset;
    
    AnimatorProxy Animator
    {
        get
        {
            return m_controller.Animator;
        }
    }
    
    float Cooldown
    {
        // Scaled by the controller; for example, m_cooldown 4 with CooldownMultiplier 0.5 gives 2
        // seconds.
        get { return m_cooldown * m_controller.CooldownMultiplier; }
    }

    bool CanHit
    {
        get
        {
            float distance = m_targetable.Distance(m_target);
            float angle = m_targetable.Angle(m_target);
            // For example, MaximumSeparation 2 with AIScale 1.5 allows hits only under 3 units. A
            // zero limit skips that test.
            bool result = (m_currentAttack.MaximumSeparation == 0.0f || distance < m_currentAttack.MaximumSeparation * m_controller.AIScale) &&
                (m_currentAttack.MaximumAngle == 0.0f || angle < m_currentAttack.MaximumAngle);
            if (result)
            {
                // also, if they're ducking, they can't be hit
                var actorTarget = m_target.GetComponent<Actor>();
                if (actorTarget != null)
                {
                    var dodgeAction = actorTarget.GetRunningAction<ActionDodge>();
                    if (dodgeAction != null)
                    {
                        result &= !dodgeAction.IsDucking;
                    }
                }
            }
            return result;
        }
    }

    protected override void Start()
    {
        base.Start();

        m_controller = Actor.GetComponent<AIController>();
        m_targetable = Actor.GetComponent<Targetable>();
        if (!string.IsNullOrEmpty(m_timerId))
        {
            // Registered only when a timer id is set; Complete resets the same timer after each
            // run.
            CombatManager.Instance.AddTimer(m_timerId, m_setInitialTimer ? Time.time : float.MinValue);
        }
    }
    
    public override bool Begin()
    {
        if (!base.Begin())
            return false;
        
        m_invisible = false;
        m_hasHit = false;
        m_hasReachedHit = false;
        m_currentAnimation = string.Empty;
        m_attackIndex = 0;
        m_currentAttack = null;
        m_clearedIgnoreHits = false;
        // Raised for the whole run; ResetIgnoreHits lowers it once, guarded by
        // m_clearedIgnoreHits.
        m_controller.IgnoreHits++;
        
        m_target = m_controller.Target;
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            // Hook up the animator move
            if (animator.Animator != null)
            {
                var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    animatorMove.OnMove += OnDeltaMove;
                }
            }
            // Each attack state's exit goes to OnAnimationExit, which chains the next attack;
            // Complete clears these delegates.
            foreach (Attack attack in m_attacks)
            {
                animator.SetStateExitedDelegate(attack.Animation, OnAnimationExit);
            }
            animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());
            // The intro animation's exit hides the body and starts the reappear timer.
            animator.SetStateExitedDelegate(m_inAnimation, OnInAnimationExit);
            animator.Trigger(m_inAnimation);
            var animatorEvents = AnimatorEvents.Get(animator);
            // Added on every Begin and removed in Complete, so handlers do not pile up across
            // runs.
            animatorEvents.OnAnimationEvent += OnAnimationEvent;
        }
        
        return true;
    }
    
    public override bool Process()
    {
        if (!base.Process())
            return false;
        
        if (!m_hasReachedHit)
        {
            // Face the target
            Transform actorTransform = ActorTransform;
            Quaternion desiredRotation;
            Vector3 forward = m_target.transform.position - actorTransform.position;
            forward.y = 0;
            forward.Normalize();
            // Normalize leaves a zero vector when the actor stands directly above or below the
            // target, so LookRotation is skipped in that case.
            if (forward.sqrMagnitude > 0)
            {
                desiredRotation = Quaternion.LookRotation(forward);
                Quaternion currentRotation = actorTransform.rotation;
                float difference = Quaternion.Angle(desiredRotation, currentRotation);
                // Turns only when already within m_rotationAngle degrees. With 60 and a rate of
                // 90, a target 45 degrees off turns 1.5 degrees per frame at 60 fps, while a
                // target 70 degrees off is not turned.
                if (difference < m_rotationAngle)
                {
                    float totalRotationRate = m_rotationRate * Time.deltaTime;
                    if (totalRotationRate != 0)
                    {
                        actorTransform.rotation = Quaternion.RotateTowards(currentRotation, desiredRotation, totalRotationRate);
                    }
                }
            }
        }

        Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());
        
        return true;
    }
    
    public override void Complete()
    {
        // Restores a hidden body first, so completing during the half-second wait does not leave
        // it sunk.
        ReappearCleanUp();
        
        // Stops WaitForReappear so it cannot trigger an attack after the action has ended.
        StopAllCoroutines();
        
        m_nextAvailableTime = Time.time + Cooldown;
        if (!string.IsNullOrEmpty(m_timerId))
        {
            CombatManager.Instance.ResetTimer(m_timerId);
        }
        
        var animator = Animator;
        if (animator != null)
        {
            // Unhook the animator move
            if (animator.Animator != null)
            {
                var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    animatorMove.OnMove -= OnDeltaMove;
                }
            }
            foreach (Attack attack in m_attacks)
            {
                // Clears exit delegates and pending triggers so a later state exit or stale
                // trigger does not reach this finished action.
                animator.SetStateExitedDelegate(attack.Animation, null);
                animator.ResetTrigger(attack.Animation);
            }
            animator.SetGlobalSpeed(1.0f);
            animator.SetStateExitedDelegate(m_inAnimation, null);
            var animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent -= OnAnimationEvent;
        }
        ResetIgnoreHits();

        // Each stop acts only if its start ran, so these calls do nothing when no trail or parry
        // window is open.
        OnTrailStop(m_trailStop);
        OnParryWindowClose();
        
        StopAllCoroutines();
        CancelInvoke();
        
        base.Complete();
    }

    void TriggerNextAttack()
    {
        // If we've hit, or we're out of attacks
        if (m_attackIndex >= m_attacks.Length || m_hasHit)
        {
            // The target and hit result go to AIManager before Complete, which resets the cooldown
            // and the timer.
            AIManager.Instance.OnCombatantMeleeAttack(m_target, m_controller, m_hasHit);
            AIManager.Instance.TriggerNextAttackTime(m_target, m_controller, false);
            Complete();
            return;
        }

        NavMeshAgent agent = m_controller.GetComponent<NavMeshAgent>();
        m_hasReachedHit = false;
        Transform transform = ActorTransform;
        Vector3 difference = m_target.transform.position - transform.position;
        difference.y = 0.0f;
        float distance = difference.magnitude;
        difference.Normalize();
        // Avoidance is turned off and priority raised only around the move, then set back to
        // low-quality avoidance and the saved priority.
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        int originalPriority = agent.avoidancePriority;
        agent.avoidancePriority = 99;
        // Teleports one unit past the target along the flat line between them. A target 4 units
        // away moves the actor 5 units, and the actor is then turned to face back at the target.
        transform.position += difference * (distance + 1.0f);
        agent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        agent.avoidancePriority = originalPriority;
        difference = m_target.transform.position - transform.position;
        difference.y = 0.0f;
        difference.Normalize();
        transform.rotation = Quaternion.LookRotation(difference);
        // Set before the trigger so CanHit, the parry effects and CombatEffects read this attack.
        m_currentAttack = m_attacks[m_attackIndex];
        m_currentAnimation = m_currentAttack.Animation;
        Animator.Trigger(m_currentAnimation);
        ++m_attackIndex;
    }
    
    void OnInAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        m_invisible = true;
        
        // hide the body
        NavMeshAgent agent = m_controller.GetComponent<NavMeshAgent>();
        m_baseOffset = agent.baseOffset;
        // Sinks the agent's base offset so the model is out of sight, while m_invisible makes the
        // actor not Vulnerable.
        agent.baseOffset = -1000.0f;
        m_reappearCleanedUp = false;
        m_controller.SetIndicatorsVisible(false);
        
        StartCoroutine(WaitForReappear());
    }
    
    /// <summary>
    /// Polls each frame until half a second of Time.time has passed, then restores the body and
    /// starts the first attack. The StopAllCoroutines call in Complete can cut it short.
    /// </summary>
    IEnumerator WaitForReappear()
    {
        // Wait a half-second
        float continueTime = Time.time + 0.5f;
        while (continueTime > Time.time)
            yield return null;
        ReappearCleanUp();
        TriggerNextAttack();
    }

    void ReappearCleanUp()
    {
        if (m_reappearCleanedUp)
            return;

        m_controller.SetIndicatorsVisible(true);
        m_reappearCleanedUp = true;
        var navMeshAgent = m_controller.GetComponent<NavMeshAgent>();
        navMeshAgent.baseOffset = m_baseOffset;
        m_invisible = false;
    }
    
    void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (!m_hasReachedHit)
            return;
        TriggerNextAttack();
    }
    
    void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        bool match = false;
        for (int i = 0; i < m_attacks.Length; ++i)
        {
            // Only events from the attack states count; events from the intro or other states are
            // ignored.
            if (a_animatorEvents.IsEventFromState(m_attacks[i].Animation, a_animationEvent))
            {
                match = true;
                break;
            }
        }
        if (!match)
            return;
        switch (a_animationEvent.stringParameter)
        {
            case ("hit"):
                OnHit();
                break;
            case ("parry_open"):
            case ("parry"):
                OnParryWindowOpen();
                break;
            case ("trail_start"):
                OnTrailStart(m_trailStart);
                break;
            case ("trail_stop"):
                OnTrailStop(m_trailStop);
                break;
        }
    }
    
    void OnHit()
    {
        // Set even on a miss, so the attack state's exit still chains to the next attack.
        m_hasReachedHit = true;
        if (m_hasHit)
            return;
        // Only the first landed strike applies effects. A miss leaves m_hasHit false, so another
        // attack follows.
        if (CanHit)
        {
            m_hasHit = true;
            CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);
        }
        OnParryWindowClose();
    }
    
    void OnParryWindowOpen()
    {
        // Parry windows open only when the target is the player's own Targetable.
        if (m_target != Player.Instance.PlayerController.Targetable)
            return;
        
        m_parryTime = Time.time;
        CombatUtils.StartMeleeEffect(m_controller.EffectSet, m_controller.Model, m_currentAttack.IsBlockable);
    }
    
    void OnParryWindowClose()
    {
        if (m_parryTime != null)
        {
            CombatUtils.StopMeleeEffect(m_controller.EffectSet, m_controller.Model, m_currentAttack.IsBlockable);

            m_parryTime = null;
        }
    }

    void OnTrailStart(string a_trail)
    {
        m_trail = true;
        m_controller.EffectSet.Trigger(a_trail, m_controller.Model);
    }
    
    void OnTrailStop(string a_trail)
    {
        if (m_trail)
        {
            m_trail = false;
            m_controller.EffectSet.Trigger(a_trail, m_controller.Model);
        }
    }

    /// <summary>
    /// Eases the global animator speed linearly from its current value to zero over 0.1 seconds;
    /// from speed 1, it is 0.5 after 0.05 seconds.
    /// </summary>
    IEnumerator PlayPause()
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
    /// Ramps the global speed from 0 to 1 over 0.1 seconds, then sets it exactly to 1.
    /// </summary>
    IEnumerator PlayUnpause()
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
    
    void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        var actorTransform = ActorTransform;
        actorTransform.SetPositionAndRotation(
            actorTransform.position + a_deltaPosition,
            actorTransform.rotation * a_deltaRotation);
    }

    public ICombatEffectContainer Container
    {
        get
        {
            return this;
        }
    }
    
    public float? ParryTime
    {
        get
        {
            return m_parryTime;
        }
    }

    /// <summary>
    /// This action reports no counter, pause or push-back; Counter, CounterCancel and ConsumeEvade
    /// do nothing.
    /// </summary>
    public bool CanCounter
    {
        get
        {
            return false;
        }
    }

    public bool CanBePaused
    {
        get
        {
            return false;
        }
    }

    public bool IsPushBack
    {
        get
        {
            return false;
        }
    }
    
    public void Counter(bool a_pause)
    {
    }
    
    void ResetIgnoreHits()
    {
        // Guarded so Complete can call it more than once without lowering IgnoreHits below its
        // value before Begin.
        if (m_clearedIgnoreHits)
            return;
        m_clearedIgnoreHits = true;
        m_controller.IgnoreHits--;
    }

    public void CounterCancel()
    {
    }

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
            return true;
        }
    }
    
    public int CheckCost
    {
        get
        {
            return 1;
        }
    }

    public bool Check()
    {
        // Passes whenever the cooldown has elapsed; target and distance are not checked here.
        if (IsCoolingDown)
            return false;
        return true;
    }

    public bool IsCoolingDown
    {
        get
        {
            return m_nextAvailableTime > Time.time;
        }
    }
    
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

    public CombatEffect[] CombatEffects
    {
        get
        {
            // Reads the current attack, so it is meaningful only after TriggerNextAttack has
            // chosen one.
            return m_currentAttack.GetCombatEffects(transform);
        }
    }
    
    public CombatSourceInfo CombatSourceInfo
    {
        get
        {
            return CombatUtils.GetCombatSourceInfo(Source, m_currentAttack.CombatSource);
        }
    }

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
            return m_currentAttack.IsBlockable;
        }
    }

    public bool IsInterceptable
    {
        get
        {
            return m_currentAttack.IsInterceptable;
        }
    }

    public bool IgnoreBlock
    {
        get
        {
            return false;
        }
    }
    
    public bool Vulnerable
    {
        get
        {
            // False while the body is hidden between the intro and the reappearance.
            return !m_invisible;
        }
    }
    
    public void ConsumeEvade()
    {
    }
}
