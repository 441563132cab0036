/*
 * Runs the player's finisher attack on a prone enemy while the boss battle is in its FinishBoss
 * state. Begin picks the target, locks its prone state, picks a finisher attack, raises the
 * ignore-hits and invulnerability counters, subscribes to animator root-motion, state-exit and
 * event callbacks, and triggers the attack animation. Each Process step moves the actor toward the
 * target along a curve and turns it to face the target. Animation events then mark the hit, the
 * transition and locomotion windows, the point of no return, weapon trails and time dilation.
 * Complete undoes what Begin set up, and Check gates the action on the boss battle state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera;
using Fentera.Settings;
using UnityEngine;
using UnityEngine.AI;

public class ActionMeleeKallasFinisher : Action, IActionMove, IActionCondition, IActionTransition, IActionTarget, ICombatEffectContainer
{
    /// <summary>
    /// Parent whose child CombatEffect components are applied to neutral targets swept during the
    /// approach; when null, this action's own transform children are used instead.
    /// </summary>
    [SerializeField]
    private Transform m_neutralEffects = null;

    private PlayerController m_controller = null;
    /// <summary>
    /// m_target is the finisher victim found in Begin; m_targetable is the actor's own Targetable,
    /// used as source and cast origin.
    /// </summary>
    private Targetable m_target = null;
    private Targetable m_targetable = null;
    private NavMeshAgent m_navMeshAgent = null;

    /// <summary>
    /// Unit vector from actor to target; Begin flattens it, and DoProcess recomputes it from
    /// positions every frame.
    /// </summary>
    private Vector3 m_direction = Vector3.zero;
    /// <summary>
    /// Actor rotation at Begin; the fixed start of the slerp used for turns wider than 60 degrees.
    /// </summary>
    private Quaternion m_turnFrom = Quaternion.identity;
    private float? m_holdTime = null;
    /// <summary>
    /// Distance the scripted approach must cover; zero when the actor already starts within the
    /// ideal separation.
    /// </summary>
    private float m_distanceToTravel = 0.0f;
    /// <summary>
    /// Curve distance already applied, so MoveToProgress moves only by the change since the
    /// previous frame.
    /// </summary>
    private float m_lastDistance = 0.0f;
    /// <summary>
    /// m_moving and m_turning hold Time.time values at which the approach and the turn begin.
    /// </summary>
    private float m_moving = 0.0f;
    private float m_turning = 0.0f;
    /// <summary>
    /// Angle between actor forward and target direction at Begin; chooses between slerp and
    /// rotate-towards turning.
    /// </summary>
    private float m_turningAngle = 0.0f;
    /// <summary>
    /// True between trail_start and trail_stop events, so Complete can stop a trail that is still
    /// running.
    /// </summary>
    private bool m_trail = false;
    private bool m_canTransition = false;
    private bool m_hasReachedPointOfNoReturn = false;
    private Vector3 m_origin = Vector3.zero;
    /// <summary>
    /// Minimum distance to the target that MoveToProgress keeps during the approach.
    /// </summary>
    private float m_idealSeparation = 0.0f;
    /// <summary>
    /// Set by the first OnHit; stops the approach movement and keeps damage from being applied
    /// twice.
    /// </summary>
    private bool m_hasReachedHit = false;
    /// <summary>
    /// Reset in Begin so the root-motion callback is unsubscribed at most once per run.
    /// </summary>
    private bool m_animatorMoveCallRemoved = false;
    /// <summary>
    /// Guards the paired decrement of the ignore-hits and invulnerability counters raised in Begin.
    /// </summary>
    private bool m_ignoreHitsActive = false;
    private FinisherAttack m_attack;
    /// <summary>
    /// These three flags coordinate the exit to locomotion between animation events, state exit and
    /// polling in DoProcess.
    /// </summary>
    private bool m_transToLocoDone = false;
    private bool m_locomotionActive = false;
    private bool m_attackAnimationDone = false;
	/// <summary>
	/// Result of BossProneFinisherBegin; both animators receive it as
	/// FinisherCameraPlayerLeftRight, 0 when true and 1 when false.
	/// </summary>
	private bool m_isLeftCam = false;
    /// <summary>
    /// When set, Begin applies the hit at once, and OnAnimationExit and OnStageTransition do
    /// nothing.
    /// </summary>
    private bool m_isLastFinisher = false;

    private PlayerController Controller
    {
        // Fetched with GetComponent on every access, unlike m_controller, which is cached in
        // Start.
        get { return Actor.GetComponent<PlayerController>(); }
    }

    private AnimatorProxy Animator
    {
        get { return m_controller.Animator; }
    }

    private PlayerCombatAttack Attack
    {
        get { return m_attack.attack; }
    }

    private bool TargetIsDead
    {
        // Reports false when the target has no Destroyable component.
        get
        {
            Destroyable destroyable = m_target.GetComponent<Destroyable>();
            return destroyable != null && destroyable.IsDead;
        }
    }

    private delegate void SetStateDelegate();

    public enum State
    {
        Finisher
    }

    /// <summary>
    /// Caches the actor's agent, controller and targetable; Begin and every later callback rely on
    /// these being set.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
        m_controller = Actor.GetComponent<PlayerController>();
        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        BossBattleManager bossBattleManager = BossBattleManager.Instance;

        m_isLastFinisher = bossBattleManager.IsLastFinisher();

        m_isLeftCam = bossBattleManager.BossProneFinisherBegin();

        // Complete does not clear these flags, so each Begin resets them for the new run.
        m_hasReachedHit = false;
        m_transToLocoDone = false;
        m_attackAnimationDone = false;
        m_locomotionActive = false;

        PlayerCombat combat = m_controller.Combat;
        combat.Prone.Use();

        // Counters are raised once here and lowered once through ClearIgnoreHits, which the flag
        // keeps from running twice.
        m_ignoreHitsActive = true;
        m_controller.IgnoreHits += 1;
        m_controller.GetComponent<Destroyable>().Invulnerable += 1;

        Vector2 relativeAxis = InputManager.Instance.GetRelativeAxis(InputAxis.Move);
        this.m_direction = new Vector3(relativeAxis.x, 0.0f, relativeAxis.y).normalized;

        float additionalAngle = 0;
        // With no stick input the normalized vector is zero, so the search uses the actor's
        // forward and widens the cone by 360 degrees; a 90 degree prone angle becomes 450,
        // accepting any target in range.
        if (this.m_direction.magnitude == 0)
        {
            m_direction = Actor.transform.forward;
            additionalAngle = 360.0f;
        }

        m_target = TargetUtils.FindTarget(m_targetable, this.m_direction, combat.Prone.Range, combat.Prone.Angle + additionalAngle, true);
        // After the search, the direction is redone as the flattened line from the actor's aim
        // point to the target's aim point.
        this.m_direction = m_target.AimTransform.position - this.m_targetable.AimTransform.position;
        this.m_direction.y = 0;
        this.m_direction.Normalize();

        Controller target = m_target.GetComponent<Controller>();
        Disabled prone = target.Prone.Value;
        // Re-creates the target's prone state with Locked set, keeping its time and duration;
        // Complete writes it back unlocked.
        target.Prone = new Disabled { Time = prone.Time, Duration = prone.Duration, Locked = true };

        m_attack = m_controller.Combat.Prone.GetFinisherAttack(m_targetable, m_target, target.FinisherData, CreatureType.Player);

        this.m_origin = Actor.transform.position;
        Vector3 originTemp = m_origin;

        // Separation left after the animation's own travel. Example: distance 6, AnimMoveDistance
        // 2 and IdealSeparation 3 give 4, which exceeds 3, so the goal sits 3 units in front of
        // the target and about 3 units must be travelled; at 4 or less the travel is 0.
        float currentSeparation = Vector3.Distance(this.m_targetable.transform.position, this.m_target.transform.position) - this.m_attack.attack.AnimMoveDistance;
        this.m_idealSeparation = this.m_attack.attack.IdealSeparation;
        if (m_idealSeparation < currentSeparation)
        {
            originTemp = this.m_target.transform.position - this.m_direction * m_idealSeparation;
        }

        this.m_distanceToTravel = Vector3.Distance(m_origin, originTemp);

        // Parking the agent at its own position and stopping it keeps pathing from fighting the
        // scripted Move calls; the avoidance change is reversed in Complete.
        if (m_navMeshAgent.enabled)
        {
            m_navMeshAgent.SetDestination(m_origin);

            m_navMeshAgent.avoidancePriority -= 10;
            m_navMeshAgent.isStopped = true;
        }

        AnimatorProxy animator = Animator;

        // Root-motion deltas reach OnDeltaMove until DoLocomotion or Complete removes the
        // callback.
        m_animatorMoveCallRemoved = false;
        AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
        animatorMove.OnMove += OnDeltaMove;

        animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), 1f);

        // Out stays 0 during the attack; DoLocomotion sets it to 1 and OnAnimsComplete sets it
        // back.
        animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0f);
        animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0f);

        string machine = combat.Prone.AnimationStateMachine;
        // Exits of the attack state and of the optional out state route to OnAnimationExit and
        // OnOutAnimationExit.
        animator.SetStateExitedDelegate(m_attack.attack.Animation, OnAnimationExit);

        if (!string.IsNullOrEmpty(m_attack.attack.OutAnimation))
        {
            animator.SetStateExitedDelegate(m_attack.attack.OutAnimation, OnOutAnimationExit);
        }

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;

        // Start frames are converted at 30 per second, so MoveStartFrame 15 starts the approach
        // 0.5 seconds after Begin.
        this.m_moving = Time.time + m_attack.attack.MoveStartFrame / 30f;
        this.m_turning = Time.time + m_attack.attack.TurnStartFrame / 30f;
        this.m_turningAngle = Vector3.Angle(Actor.transform.forward, this.m_direction.normalized);
        this.m_turnFrom = Actor.transform.rotation;
        this.m_canTransition = false;
        this.m_hasReachedPointOfNoReturn = false;

        // These floats let the animator pick the finisher clip that matches the chosen attack.
        animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherFaction"), (float)this.m_attack.faction);
        animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherDirection"), (float)this.m_attack.direction);
        animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherDistance"), (float)this.m_attack.distance);
        animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherVariant"), this.m_attack.variant);
		float left = this.m_isLeftCam ? 0.0f : 1.0f;
        animator.SetFloat(UnityEngine.Animator.StringToHash("FinisherCameraPlayerLeftRight"), left);

        Attack.Use();
        animator.Trigger(m_attack.attack.Animation);

        // The last finisher applies its hit immediately with hit id 0 and hand 0; since 0 is above
        // -1, the main-hand effect plays.
        if (this.m_isLastFinisher)
        {
            this.OnHit(0, 0);
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        DoProcess();

        return true;
    }

    /// <summary>
    /// Called from a hit event outside apprentice mode, from OnAnimsComplete and from Complete; the
    /// flag makes only the first call lower the counters.
    /// </summary>
    private void ClearIgnoreHits()
    {
        if (m_ignoreHitsActive)
        {
            m_ignoreHitsActive = false;
            m_controller.IgnoreHits -= 1;
            m_controller.GetComponent<Destroyable>().Invulnerable -= 1;
        }
    }

    /// <summary>
    /// Runs when the out animation exits, clearing protection and the locomotion blend floats.
    /// </summary>
    private void OnAnimsComplete()
    {
        ClearIgnoreHits();
        Animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0f);
        Animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeed"), 0f);
        Animator.SetFloat(UnityEngine.Animator.StringToHash("MoveSpeedSpeed"), 0f);
    }

    /// <summary>
    /// Schedules Complete by name one second later, unless this is the last finisher; a pending
    /// call is dropped by CancelInvoke in Complete.
    /// </summary>
    public void OnStageTransition()
    {
        if (m_isLastFinisher)
        {
            return;
        }
        Invoke("Complete", 1.0f);
    }

    public override void Complete()
    {
        // Reverses the avoidance priority drop made in Begin.
        m_navMeshAgent.avoidancePriority += 10;

        // The prone state is unlocked only for a living target that still has one.
        if (m_target != null && !TargetIsDead)
        {
            Controller target = m_target.GetComponent<Controller>();
            if (target.Prone != null)
            {
                Disabled prone = target.Prone.Value;
                target.Prone = new Disabled { Time = prone.Time, Duration = prone.Duration, Locked = false };
            }
        }

        AnimatorProxy animator = Animator;

        RemoveAnimMoveCallback();

        // Restores the animator speed in case HitPause is cut short by StopAllCoroutines below.
        animator.SetGlobalSpeed(1f);

        PlayerCombat combat = m_controller.Combat;

        string machine = combat.Prone.AnimationStateMachine;
        // Passing null detaches the exit handlers registered in Begin.
        animator.SetStateExitedDelegate(m_attack.attack.Animation, null);
        animator.SetStateExitedDelegate(m_attack.attack.OutAnimation, null);

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;

        // Ends a trail whose trail_stop event never arrived.
        if (m_trail)
        {
            OnTrailStop();
        }

        PlayerCombatAttack attack = this.Attack;

        if (attack != null)
        {
            // Ends any time dilation started by a time_dilation event.
            TimeDilation timeDilation = attack.GetComponent<TimeDilation>();
            if (timeDilation != null)
            {
                timeDilation.Cancel();
            }
        }

        ClearIgnoreHits();

        m_lastDistance = 0.0f;
        m_canTransition = false;
        m_hasReachedPointOfNoReturn = false;

        StopAllCoroutines();
        CancelInvoke();

        base.Complete();
    }

    private void DoProcess()
    {
        PlayerCombatProne prone = m_controller.Combat.Prone;

        // Recomputed each frame so movement and turning follow a target that shifts; the y
        // component is kept here.
        m_direction = (m_target.transform.position - ActorTransform.position).normalized;

        // The approach stops at the first hit; before m_moving is reached the progress clamps to
        // 0, so nothing moves.
        if (!m_hasReachedHit)
        {
            float moveDuration = (float)prone.MoveFrames / 30f;
            float moveProgress = Mathf.Clamp01((Time.time - this.m_moving) / moveDuration);
            this.MoveToProgress(moveProgress);
        }

        // Turning keeps running after the hit; TurnFrames are converted at 30 per second.
        float turnDuration = (float)prone.TurnFrames / 30f;
        float progress = Mathf.Clamp01((Time.time - this.m_turning) / turnDuration);
        this.TurnToProgress(progress);

        // If the locomotion point passed with no stick input, the first later input starts
        // locomotion, but only until the attack animation exits.
        if (!m_attackAnimationDone && m_transToLocoDone && !m_locomotionActive)
        {
            if (InputManager.Instance.GetAxis(InputAxis.Move).sqrMagnitude > 0.0f)
            {
                this.DoLocomotion(true);
            }
        }
    }

    /// <summary>
    /// Runs once per Begin, from the locomotion event or the attack state exit; with no input held,
    /// DoProcess polls for it afterwards.
    /// </summary>
    private void OnLocomotion(bool a_fromEvent)
    {
        if (m_transToLocoDone)
        {
            return;
        }

        m_transToLocoDone = true;

        if (InputManager.Instance.GetAxis(InputAxis.Move).sqrMagnitude > 0.0f)
        {
            DoLocomotion(a_fromEvent);
        }
    }

    /// <summary>
    /// Drops the Locomotion category bit, sets the Out blend and stops root motion; the
    /// ExitToLocomotion trigger fires only for the event and polling paths, not for the state exit
    /// path.
    /// </summary>
    private void DoLocomotion(bool a_fromEvent)
    {
        m_locomotionActive = true;
        this.CurrentCategories &= ~(Action.Category.Locomotion);
        Animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 1);

        this.RemoveAnimMoveCallback();

        if (a_fromEvent)
        {
            Animator.Trigger("ExitToLocomotion");
        }
    }

    /// <summary>
    /// Called from DoLocomotion and Complete; the flag keeps the unsubscription to one per run.
    /// </summary>
    private void RemoveAnimMoveCallback()
    {
        if (!m_animatorMoveCallRemoved)
        {
            m_animatorMoveCallRemoved = true;

            AnimatorMove animatorMove = Animator.Animator.GetComponent<AnimatorMove>();
            animatorMove.OnMove -= OnDeltaMove;
        }
    }

    /// <summary>
    /// The curve value, clamped to 0..1, times m_distanceToTravel gives the total distance so far,
    /// and only the change is applied. Example: travel 3 with the curve rising from 0.4 to 0.6
    /// moves 0.6. If the target were 3.5 away with separation 3, the step is cut to 0.5; when
    /// already closer than the separation, the step turns negative and the actor backs off.
    /// </summary>
    private void MoveToProgress(float a_progress)
    {
        float currentDistance = Mathf.Clamp01(m_controller.Combat.Prone.LerpCurve.Evaluate(a_progress)) * m_distanceToTravel;
        float distanceTravelled = currentDistance - m_lastDistance;

        Transform transform = this.ActorTransform;

        float distanceToTarget = (this.m_target.transform.position - transform.position).magnitude;

        if (distanceToTarget - distanceTravelled < m_idealSeparation)
        {
            distanceTravelled = distanceToTarget - m_idealSeparation;
        }

        if (distanceTravelled != 0.0f)
        {
            if (m_target != null)
            {
                // Neutral targets in the path of this step receive this action's combat effects
                // before the actor moves.
                this.HitNeutralTarget(this.m_direction, distanceTravelled, true);
            }

            Vector3 move = m_direction * distanceTravelled;
            // NavMeshAgent.Move keeps the scripted step on the navmesh.
            m_navMeshAgent.Move(move);
        }

        // Stores the curve distance, not the clamped step, so the next difference still follows
        // the curve.
        m_lastDistance = currentDistance;
    }

    /// <summary>
    /// Turns wider than 60 degrees slerp from the Begin rotation over the TurnFrames window;
    /// smaller ones rotate up to 360 degrees per second each frame and ignore progress.
    /// </summary>
    private void TurnToProgress(float a_progress)
    {
        Transform transform = this.Actor.transform;

        Vector3 targetDir = new Vector3(m_direction.x, 0.0f, m_direction.z).normalized;
        Quaternion toLookRotation = Quaternion.LookRotation(targetDir);

        if (m_turningAngle > 60.0f)
        {
            transform.rotation = Quaternion.Slerp(m_turnFrom, toLookRotation, a_progress);
        }
        else
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, toLookRotation, 360.0f * Time.deltaTime);
        }
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // On the last finisher the exit sets no transition or locomotion flags.
        if (m_isLastFinisher)
        {
            return;
        }
        m_attackAnimationDone = true;
        m_canTransition = true;
        OnLocomotion(false);
    }

    private void OnOutAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        OnAnimsComplete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        PlayerCombatProne prone = m_controller.Combat.Prone;

        // Only events fired by the attack state or its out state are handled; the string parameter
        // picks the handler.
        if (!a_animatorEvents.IsEventFromState(m_attack.attack.Animation, a_animationEvent) &&
            !a_animatorEvents.IsEventFromState(m_attack.attack.OutAnimation, a_animationEvent))
        {
            return;
        }

        switch (a_animationEvent.stringParameter)
        {
            case "hit":
                // The event's int parameter is the hit id, and its float parameter selects the
                // weapon hand.
                OnHit(a_animationEvent.intParameter, a_animationEvent.floatParameter);
                
                // In apprentice mode protection lasts until the out animation exits or Complete
                // runs.
                if (!SettingsManager.Instance.GeneralSettings.ApprenticeMode)
                {
                    ClearIgnoreHits();
                }
                break;
            case "transition":
                OnTransition();
                break;
            case "locomotion":
                // The locomotion event also opens the transition window before trying locomotion.
                OnTransition();
                OnLocomotion(true);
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
                OnTimeDilation();
                break;
        }
    }

    private void OnHit(int a_hitId, float a_weaponHand)
    {
        PlayerCombatAttack attack = this.Attack;
        // True only when dual-wielding with a hand value of -1 or less; that case plays the effect
        // through TriggerOffhandWeaponEffect.
        bool mainHand = m_controller.WeaponHandedness == Handedness.DualWielding && a_weaponHand <= -1.0f;

        // Damage and target reactions happen on the first hit only, while every hit call plays a
        // weapon effect.
        if (!m_hasReachedHit)
        {
            m_hasReachedHit = true;

            if (m_target != null)
            {
                Controller controller = m_target.GetComponent<Controller>();
                if (controller != null)
                {
                    Animator animator = controller.Animator.Animator;
                    if (animator != null)
                    {
                        // Gives the target's animator the finisher parameters and the player's
                        // attack speed, so its reaction matches the player's clip.
                        animator.SetBool("LastHitWasFinisher", true);
                        animator.SetFloat("FinisherHandedness", GetHandednessAnimatorValue(m_controller.WeaponHandedness));
                        animator.SetFloat("FinisherDirection", (float)m_attack.direction);
                        animator.SetFloat("FinisherVariant", (float)m_attack.variant);
                        animator.SetFloat("FinisherAttackSpeed", Animator.GetFloat("AttackSpeed"));
						float left = this.m_isLeftCam ? 0.0f : 1.0f;
						animator.SetFloat("FinisherCameraPlayerLeftRight", left);
                    }
                }

                CombatEffect.Apply(attack, new CombatTarget(m_target), Actor.transform);

                attack.Hit(m_target, true);

                // After the hit, the target's AI prone, stunned, frozen and snared states are
                // cleared.
                AIController ai = m_target.AIController;
                if (ai != null)
                {
                    ai.Prone = null;
                    ai.Stunned = null;
                    ai.Frozen = null;
                    ai.Snared = null;
                }

                // Started after Hit, so HitPause sees whether this hit killed the target.
                this.StartCoroutine(HitPause());
            }
            else
            {
                // Without a target, the attack's effects apply at the actor's position.
                CombatEffect.Apply(attack, new CombatTarget(Actor.transform.position), Actor.transform);
            }
        }

        // MAIN HAND
        if (!mainHand)
        {
            TriggerMainHandWeaponEffect(attack.EffectHitEvent, attack.UseShieldForTrail);
        }
        // OFF HAND
        else
        {
            TriggerOffhandWeaponEffect(attack.EffectHitEvent);
        }
    }

    private void TriggerMainHandWeaponEffect(string a_effect, bool a_useShield = false)
    {
        if (string.IsNullOrEmpty(a_effect))
        {
            return;
        }

        if (a_useShield)
        {
            Shield shield = m_controller.Inventory.Shield;
            shield.EffectSet.Trigger(a_effect, shield.Model);
        }
        else
        {
            Weapon weapon = m_controller.Inventory.Weapon;
            List<Model> weaponModels = weapon.AllModels;
            // The first of AllModels is used when any exist; otherwise weapon.Model.
            weapon.EffectSet.Trigger(a_effect, weaponModels.Count < 1 ? weapon.Model : weaponModels[0]);
        }
    }

    private void TriggerOffhandWeaponEffect(string a_effect)
    {
        if (string.IsNullOrEmpty(a_effect))
        {
            return;
        }

        Weapon weapon = m_controller.Inventory.Weapon;
        List<Model> weaponModels = weapon.AllModels;
        // The second model is used when there are at least two; a single-model weapon plays the
        // effect on weapon.Model.
        weapon.EffectSet.Trigger(a_effect, weaponModels.Count < 2 ? weapon.Model : weaponModels[1]);
    }

    private void OnTransition()
    {
        m_canTransition = true;
    }

    private void OnPointOfNoReturn()
    {
        m_hasReachedPointOfNoReturn = true;
    }

    private void OnTrailStart()
    {
        // Set even when TrailStart is empty, so Complete still calls OnTrailStop.
        m_trail = true;

        PlayerCombatAttack attack = this.Attack;

        if (!string.IsNullOrEmpty(attack.TrailStart))
        {
            if (attack.UseShieldForTrail)
            {
                Shield shield = Controller.Inventory.Shield;
                shield.EffectSet.Trigger(attack.TrailStart, shield.Model);
            }
            else
            {
                Weapon weapon = Controller.Inventory.Weapon;
                weapon.EffectSet.Trigger(attack.TrailStart, weapon.Model);
            }
        }
    }

    private void OnTrailStop()
    {
        m_trail = false;

        PlayerCombatAttack attack = this.Attack;
        // The null checks cover calls from Complete, where the attack or equipment may be absent.
        if (attack != null && !string.IsNullOrEmpty(attack.TrailStop))
        {
            if (attack.UseShieldForTrail)
            {
                Shield shield = Controller.Inventory.Shield;

                if (shield != null && shield.EffectSet != null && shield.Model != null)
                {
                    shield.EffectSet.Trigger(attack.TrailStop, shield.Model);
                }
            }
            else
            {
                Weapon weapon = Controller.Inventory.Weapon;

                if (weapon != null && weapon.EffectSet != null && weapon.Model != null)
                {
                    weapon.EffectSet.Trigger(attack.TrailStop, weapon.Model);
                }
            }
        }
    }

    private void OnTimeDilation()
    {
        PlayerCombatAttack attack = this.Attack;
        if (attack != null)
        {
            TimeDilation timeDilation = attack.GetComponent<TimeDilation>();
            if (timeDilation != null)
            {
                // Advances the attack's time dilation; Complete cancels it.
                timeDilation.Process();
            }
        }
    }

    private void HitNeutralTarget(Vector3 a_direction, float a_distance, bool a_hitMultiple)
    {
        // Casts from the actor along the step with the agent's radius and height, collecting
        // Neutral team targets only.
        BetterList<Targetable> targets = m_targetable.EnumerateWithinCast(a_direction, a_distance, m_navMeshAgent.radius, m_navMeshAgent.height, TeamType.Neutral);

        // With a_hitMultiple, every attackable, non-ignored target gets this action's effects;
        // otherwise only the nearest one does.
        if (a_hitMultiple)
        {
            for (int i = 0; i < targets.size; ++i)
            {
                Targetable target = targets[i];

                if (!m_targetable.CanAttack(target) || target.IgnoreTargeting)
                {
                    continue;
                }

                CombatEffect.Apply(this, new CombatTarget(target), Actor.transform);
            }
        }
        else
        {
            Targetable thisTarget = null;
            float dist = float.MaxValue;

            for (int i = 0; i < targets.size; ++i)
            {
                Targetable target = targets[i];

                if (!m_targetable.CanAttack(target) || target.IgnoreTargeting)
                {
                    continue;
                }

                float distance = m_targetable.Distance(target);

                if (distance < dist)
                {
                    thisTarget = target;
                    dist = distance;
                }
            }

            if (thisTarget != null)
            {
                CombatEffect.Apply(this, new CombatTarget(thisTarget), Actor.transform);
            }
        }
    }

    /// <summary>
    /// Freezes the player's animator for a number of fixed-update steps, using the large pause when
    /// the target is already dead, then restores speed 1.
    /// </summary>
    private IEnumerator HitPause()
    {
        bool isTargetDead = false;
        Destroyable targetDestroyable = m_target.GetComponent<Destroyable>();
        if (targetDestroyable != null && targetDestroyable.IsDead)
        {
            isTargetDead = true;
        }

        Animator.SetGlobalSpeed(0.0f);

        CombatManager combatManager = CombatManager.Instance;
        int pauseFrames = isTargetDead ? combatManager.LargeHitPause : combatManager.SmallHitPause;
        for (int i = 0; i < pauseFrames; ++i)
        {
            yield return new WaitForFixedUpdate();
        }

        Animator.SetGlobalSpeed(1.0f);
    }

    /// <summary>
    /// Applies only the position delta; rotation comes from TurnToProgress instead.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        ActorTransform.position += a_deltaPosition;
    }

    /// <summary>
    /// TwoHanded maps to 0, DualWielding to 1, and OneHanded or any other value to 2.
    /// </summary>
    private int GetHandednessAnimatorValue(Handedness a_handedness)
    {
        switch (a_handedness)
        {
            case Handedness.TwoHanded:
                return 0;
            case Handedness.DualWielding:
                return 1;
            case Handedness.OneHanded:
                return 2;
        }
        return 2;
    }

    /// <summary>
    /// Becomes true on a transition or locomotion event or on the attack state exit, and is reset
    /// in Complete.
    /// </summary>
    public bool CanTransition
    {
        get { return m_canTransition; }
    }

    public bool HasReachedPointOfNoReturn
    {
        get { return m_hasReachedPointOfNoReturn; }
    }

    public Targetable Target
    {
        get { return m_target; }
    }

    public int CheckCost
    {
        get { return 1; }
    }

    /// <summary>
    /// The action is available only while a boss battle manager exists and is in the FinishBoss
    /// state.
    /// </summary>
    public bool Check()
    {
        BossBattleManager bossBattleManager = BossBattleManager.Instance;

        if (bossBattleManager == null)
        {
            return false;
        }

        return bossBattleManager.CurrentState == BossBattleManager.State.FinishBoss;
    }

    public bool Moving
    {
        get { return true; }
    }

    public Targetable Source
    {
        get { return m_targetable; }
    }

    public Model Model
    {
        get { return m_controller.Model; }
    }

    public EffectSet EffectSet
    {
        get { return m_controller.EffectSet; }
    }

    public CombatSourceInfo CombatSourceInfo
    {
        get { return CombatUtils.GetCombatSourceInfo(Source, CombatSource.Primary); }
    }

    /// <summary>
    /// These container values describe this action when it is passed to CombatEffect.Apply in
    /// HitNeutralTarget.
    /// </summary>
    CombatCategory ICombatEffectContainer.Category
    {
        get { return CombatCategory.LightMelee; }
    }

    public CombatStage Stage
    {
        get { return CombatStage.Start; }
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

    private CombatEffect[] m_cachedCombatEffects = null;
    /// <summary>
    /// Built on first access and never rebuilt, so child effects added later are ignored.
    /// </summary>
    public CombatEffect[] CombatEffects
    {
        get
        {
            if (m_cachedCombatEffects == null)
            {
                m_cachedCombatEffects = (m_neutralEffects != null ? m_neutralEffects : this.transform).GetChildren<CombatEffect>().ToArray();
            }

            return m_cachedCombatEffects;
        }
    }
}
