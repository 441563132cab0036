/*
 * Drives an AI melee combo as a timed action. Begin checks the owner is alive, starts the
 * cooldown, takes the controller's current target and fires the combo animator trigger. It also
 * hooks animator state-exit, animation-event and root-motion callbacks. Each Process call checks
 * whether the target is gone, turns the actor toward it and pushes it forward along authored
 * movement curves, while named animation events drive hits, the parry window, the slowed antic,
 * weapon trails, prop visibility and facing. Complete unhooks what Begin registered, restores
 * animator speed, reports the attack to the AI manager and resets per-run counters, so Begin and
 * Complete must stay paired.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections;
using System.Collections.Generic;
public class ActionMeleeComboAI : Fentera.Action, IActionParry, IActionTarget, IActionAICombat, IActionCondition
{
    public ActionMeleeComboAI()
    {
    }

    /// <summary>
    /// Animator and Model are read through the AIController cached in Start, so they are only
    /// usable after Start has run.
    /// </summary>
    private AnimatorProxy Animator
    {
        get
        {
            return this.m_controller.Animator;
        }
    }

    private Model Model
    {
        get
        {
            return this.m_controller.Model;
        }
    }

    /// <summary>
    /// True while the time stamped in Begin is still in the future; Check returns its negation, so
    /// the AI cannot restart the combo during cooldown.
    /// </summary>
    private bool IsCoolingDown
    {
        get
        {
            return this.m_nextAvailableTime > UnityEngine.Time.time;
        }
    }

    /// <summary>
    /// Scales the serialized cooldown by the controller's multiplier; e.g. 4 seconds with a
    /// multiplier of 0.5 gives 2 seconds between combos.
    /// </summary>
    private float Cooldown
    {
        get
        {
            return this.m_cooldown * (float)this.m_controller.CooldownMultiplier;
        }
    }

    /// <summary>
    /// Decides whether the current hit lands. ForceHit skips every test. Otherwise a zero
    /// MaximumSeparation or MaximumAngle turns that test off, and separation is scaled by AIScale,
    /// so 2.5 at scale 2 accepts targets closer than 5 units.
    /// </summary>
    private bool CanHit(ActionMeleeComboAI.AttackContainer a_attack)
    {
        if (a_attack.ForceHit)
        {
            return true;
        }

        float distance = this.m_targetable.Distance(this.m_target);
        float angle = this.m_targetable.Angle(this.m_target);
        bool isInRange = (a_attack.MaximumSeparation == 0.0 || distance < a_attack.MaximumSeparation * m_controller.AIScale) && (a_attack.MaximumAngle == 0.0 || angle < a_attack.MaximumAngle);

        if (isInRange)
        {
            // An in-range target that is running a dodge and ducking is missed; a target without
            // an Actor or without a running dodge keeps the range result.
            Actor actor = m_target.GetComponent<Actor>();
            if (actor != null)
            {
                ActionDodge actionDodge = actor.GetRunningAction<ActionDodge>();
                if (actionDodge != null)
                {
                    isInRange &= !actionDodge.IsDucking;
                }
            }
        }
        return isInRange;
    }

    /// <summary>
    /// Caches the sibling components the other methods use. When m_hasAnimationOuts is set, builds
    /// one "&lt;state&gt;_Out" name per entry of m_animationStates, index for index, so Begin and
    /// Complete can address the matching out states.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        this.m_controller = this.Actor.GetComponent<AIController>();
        this.m_navMeshAgent = this.Actor.GetComponent<NavMeshAgent>();
        this.m_targetable = this.Actor.GetComponent<Targetable>();
        this.m_destroyable = this.Actor.GetComponent<Destroyable>();

        if (this.m_hasAnimationOuts)
        {
            this.m_animationOuts = new string[this.m_animationStates.Length];
            for (int i = 0; i < this.m_animationStates.Length; i++)
            {
                this.m_animationOuts[i] = m_animationStates[i] + "_Out";
            }
        }
    }

    /// <summary>
    /// Refuses to start when the base action refuses or the actor is dead. Otherwise the cooldown
    /// is counted from the start of the combo, not from its end.
    /// </summary>
    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }
        if (this.m_destroyable.IsDead)
        {
            return false;
        }
        this.m_finalPONR = false;
        this.m_lostTarget = false;
        this.m_time = UnityEngine.Time.time;
        this.m_nextAvailableTime = UnityEngine.Time.time + this.Cooldown;
        // IgnoreHits is a counter, raised here and lowered once in Complete.
        this.m_controller.IgnoreHits += 1;
        this.m_target = this.m_controller.Target;
        // Turning during the combo starts enabled only when m_startTurning is set; the turn_start
        // and turn_stop events toggle it later.
        this.m_updateFacing = this.m_startTurning;
        this.m_hasHit = false;
        // Clears a stop flag left raised by a previous run so the new combo can play through its
        // chain.
        if (!string.IsNullOrEmpty(this.m_stopComboBool))
        {
            this.Animator.SetBool(this.m_stopComboBool, false);
        }
        // Snaps straight to the target on the horizontal plane before the first swing; later
        // turning in ProcessMove is rate-limited instead.
        if (this.m_startTurning)
        {
            Transform actorTransform = this.ActorTransform;

            Vector3 vector = this.m_target.transform.position - actorTransform.position;
            vector.y = 0.0f;
            vector.Normalize();
            Quaternion quaternion = Quaternion.LookRotation(vector);
            actorTransform.rotation = quaternion;
        }
        AnimatorProxy animator = this.Animator;
        if (animator != null)
        {
            animator.Trigger(this.m_animation);
            // AttackSpeed is pushed here and again on every Process, so changes to the
            // controller's attack speed take effect mid-combo.
            animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());

            // With a stop bool that does not blend to idle, each listed state gets an exit
            // callback. Intermediate states may end the combo early and the last state ends it,
            // unless out states exist, in which case their exits complete the action. Otherwise
            // only the exit of the m_animation state ends it.
            if (!string.IsNullOrEmpty(this.m_stopComboBool) && !this.m_stopComboBlendsToIdle)
            {
                for (int i = 0; i < this.m_animationStates.Length; i++)
                {
                    if (i == this.m_animationStates.Length - 1)
                    {
                        animator.SetStateExitedDelegate(this.m_animationStates[i], OnFinalAnimationExit);
                        if (this.m_hasAnimationOuts)
                        {
                            animator.SetStateExitedDelegate(m_animationOuts[i], OnFinalAnimationOutExit);
                        }
                    }
                    else
                    {
                        animator.SetStateExitedDelegate(this.m_animationStates[i], OnAnimationExit);
                        if (this.m_hasAnimationOuts)
                        {
                            animator.SetStateExitedDelegate(m_animationOuts[i], OnAnimationOutExit);
                        }
                    }
                }
            }
            else
            {
                animator.SetStateExitedDelegate(this.m_animation, OnAnimationExit);
            }

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            // Delegate.Combine keeps any existing subscribers; Complete takes the same method off
            // again with Delegate.Remove, which matches by target and method.
            animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)Delegate.Combine(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(this.OnAnimationEvent));
            AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
            // While root motion is routed through AnimatorMove, the agent's destination is set to
            // its own position and it is stopped, so path following does not fight the
            // animation-driven movement.
            if (animatorMove != null)
            {
                animatorMove.OnMove = (AnimatorMove.MoveDelegate)Delegate.Combine(animatorMove.OnMove, new AnimatorMove.MoveDelegate(this.OnDeltaMove));
                this.m_navMeshAgent.SetDestination(this.ActorTransform.position);
                this.m_navMeshAgent.isStopped = true;
            }
        }

        return true;
    }

    /// <summary>
    /// Until a final_ponr event arrives, a missing target, one without a Destroyable, or a dead one
    /// marks the target as lost and raises the stop bool so the animator can leave the chain. After
    /// the point of no return the combo keeps playing even if the target dies.
    /// </summary>
    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        if (!this.m_finalPONR && !this.m_lostTarget)
        {
            if (this.m_target == null || this.m_target.Destroyable == null || this.m_target.Destroyable.IsDead)
            {
                this.m_lostTarget = true;
                if (!string.IsNullOrEmpty(this.m_stopComboBool))
                {
                    this.Animator.SetBool(this.m_stopComboBool, true);
                }
            }
        }

        // Turning and curve movement stop once the target is lost, leaving any remaining motion to
        // the animation.
        if (!this.m_lostTarget && this.m_target != null)
        {
            this.ProcessMove();
        }
        this.Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());
        return true;
    }

    /// <summary>
    /// Turns toward the target only while the needed turn is smaller than m_rotationAngle, at
    /// m_rotationRate degrees per second. For example, 90 at 60 fps allows 1.5 degrees per frame,
    /// while a target 70 degrees off is not followed with the default 60-degree limit.
    /// </summary>
    private void ProcessMove()
    {
        if (this.m_updateFacing)
        {
            Transform actorTransform = this.ActorTransform;

            Vector3 vector = this.m_target.transform.position - actorTransform.position;
            vector.y = 0.0f;
            vector.Normalize();
            // This check skips LookRotation when the target stands directly above or below, where
            // the flattened vector normalises to zero.
            if (vector.sqrMagnitude > 0.0)
            {
                Quaternion quaternion = Quaternion.LookRotation(vector);

                Quaternion rotation = actorTransform.rotation;
                float angle = Quaternion.Angle(quaternion, rotation);
                if (angle < this.m_rotationAngle)
                {
                    float maxDegreesDelta = this.m_rotationRate * UnityEngine.Time.deltaTime;
                    if (maxDegreesDelta != 0.0)
                    {
                        actorTransform.rotation = Quaternion.RotateTowards(rotation, quaternion, maxDegreesDelta);
                    }
                }
            }
        }
        // Picks the last move whose start frame has passed, counting 30 frames per second from
        // Begin; e.g. start frames 0 and 15 switch to the second move 0.5 seconds in. Before any
        // start has passed, index 0 is used.
        if (this.m_moves.Length > 0)
        {
            int moveIndex = 0;
            for (int i = 0; i < this.m_moves.Length; i++)
            {
                ActionMeleeComboAI.Move move = this.m_moves[i];
                float startTime = this.m_time + (float)move.StartFrame / 30f;

                if (UnityEngine.Time.time > startTime)
                {
                    moveIndex = i;
                }
            }
            // Switching moves resets the distance already travelled, because each move's curve
            // measures from that move's own start.
            if (moveIndex != this.m_moveIndex)
            {
                this.m_moveIndex = moveIndex;
                this.m_lastDistance = 0f;
            }
            ActionMeleeComboAI.Move move2 = this.m_moves[this.m_moveIndex];
            float duration = (float)move2.Frames / 30f;

            // A move with zero frames does not push the actor. Progress runs from 0 to 1 across
            // the move's frame span and is clamped, so a finished move holds its full distance.
            if (duration > 0.0)
            {
                float startTime = this.m_time + (float)move2.StartFrame / 30f;
                float progress = Mathf.Clamp01((UnityEngine.Time.time - startTime) / duration);
                this.MoveToProgress(progress);
            }
        }
    }

    /// <summary>
    /// Undoes Begin: clears each exit callback it set, resets the trigger, restores normal animator
    /// speed and unsubscribes the event and root-motion handlers. It is reached from the exit
    /// callbacks or from outside.
    /// </summary>
    public override void Complete()
    {
        AnimatorProxy animator = this.Animator;
        if (animator != null)
        {
            if (!string.IsNullOrEmpty(this.m_stopComboBool) && !this.m_stopComboBlendsToIdle)
            {
                for (int i = 0; i < this.m_animationStates.Length; i++)
                {
                    animator.SetStateExitedDelegate(this.m_animationStates[i], null);
                    if (this.m_hasAnimationOuts)
                    {
                        animator.SetStateExitedDelegate(m_animationOuts[i], null);
                    }
                }
            }
            else
            {
                animator.SetStateExitedDelegate(this.m_animation, null);
            }
            animator.ResetTrigger(this.m_animation);
            animator.SetGlobalSpeed(1f);

            AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
            animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)Delegate.Remove(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(this.OnAnimationEvent));
            AnimatorMove animatorMove = animator.Animator.GetComponent<AnimatorMove>();
            if (animatorMove != null)
            {
                animatorMove.OnMove = (AnimatorMove.MoveDelegate)Delegate.Remove(animatorMove.OnMove, new AnimatorMove.MoveDelegate(this.OnDeltaMove));
            }
        }
        this.m_controller.IgnoreHits -= 1;
        // A trail still marked as running when the combo ends gets both stop effects triggered,
        // since which trail was started is not recorded.
        if (this.m_trail)
        {
            this.OnTrailStop(this.m_trailStop);
            this.OnTrailStop(this.m_trailAltStop);
        }
        // The AI manager is told of the attack and schedules the next one only when this action is
        // not handing over into combat.
        if (!CombatUtils.IsTransitioningToCombat(this))
        {
            AIManager.Instance.OnCombatantMeleeAttack(this.m_target, this.m_controller, true);
            AIManager.Instance.TriggerNextAttackTime(this.m_target, this.m_controller, false);
        }

        this.OnParryWindowClose();

        // Leaves the props in the configured end state whatever prop events fired during the
        // combo.
        if (this.m_onEndHeldPropAttachVisible)
        {
            this.OnHeldPropAttachOn();
        }
        else
        {
            this.OnHeldPropAttachOff();
        }

        // Per-run counters return to zero so the next Begin starts from the first hit and move.
        // Stopping coroutines also ends a running antic, whose speed was restored above.
        this.m_lastDistance = 0f;
        this.m_isPlayingAntic = false;
        this.m_hitIndex = 0;
        this.m_moveIndex = 0;
        base.StopAllCoroutines();
        base.CancelInvoke();
        base.Complete();
    }

    /// <summary>
    /// Curve output is clamped to 0..1 and scaled by the move's Distance, and only the change since
    /// the last call is applied. E.g. distance 2 with curve values 0.25 then 0.5 gives positions
    /// 0.5 then 1.0, a step of 0.5 along the actor's forward.
    /// </summary>
    private void MoveToProgress(float a_progress)
    {
        ActionMeleeComboAI.Move move = this.m_moves[this.m_moveIndex];
        float distance = Mathf.Clamp01(move.Curve.Evaluate(a_progress)) * move.Distance;
        float step = distance - this.m_lastDistance;
        if (step != 0f)
        {
            Vector3 motion = this.ActorTransform.forward * step;
            // Moving through the NavMeshAgent keeps each step on the navmesh.
            this.m_navMeshAgent.Move(motion);
        }
        this.m_lastDistance = distance;
    }

    /// <summary>
    /// When out states exist this returns at once and the out-state callbacks complete instead.
    /// With a stop bool, an intermediate state ends the combo only once a hit has landed and hits
    /// may stop it, or once the target is lost. Without one, the single combo state's exit ends it.
    /// </summary>
    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (this.m_hasAnimationOuts)
        {
            return;
        }

        if (!string.IsNullOrEmpty(this.m_stopComboBool) && !this.m_stopComboBlendsToIdle)
        {
            if (this.m_hasHit && !this.m_dontStopOnHit || this.m_lostTarget)
            {
                this.Complete();
            }
        }
        else
        {
            this.Complete();
        }
    }

    /// <summary>
    /// The last state of the chain finishes the action unless an out state is expected to follow
    /// it.
    /// </summary>
    private void OnFinalAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (this.m_hasAnimationOuts)
        {
            return;
        }

        this.Complete();
    }

    private void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
    {
        this.Complete();
    }

    private void OnFinalAnimationOutExit(AnimatorStateInfo? a_stateInfo)
    {
        this.Complete();
    }

    /// <summary>
    /// Only events from one of the listed combo states or from the m_animation state are handled,
    /// so events from other clips on the same animator are ignored.
    /// </summary>
    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        bool ignore = true;
        if (this.m_animationStates.Length > 0)
        {
            for (int i = 0; i < this.m_animationStates.Length; i++)
            {
                if (a_animatorEvents.IsEventFromState(this.m_animationStates[i], a_animationEvent))
                {
                    ignore = false;
                    break;
                }
            }
        }
        if (a_animatorEvents.IsEventFromState(this.m_animation, a_animationEvent))
        {
            ignore = false;
        }

        if (ignore)
        {
            return;
        }

        // Event names are mapped to indices through a static dictionary built on first use and
        // shared by all instances; unknown names and events without a string are ignored.
        string stringParameter = a_animationEvent.stringParameter;

        if (stringParameter != null)
        {
            Dictionary<string, int> dictionary = ActionMeleeComboAI.s_animationEventMap;
            if (dictionary == null)
            {
                dictionary = new Dictionary<string, int>(13)
                {
                    {
                        "hit",
                        0
                    },
                    {
                        "parry_open",
                        1
                    },
                    {
                        "antic_start",
                        2
                    },
                    {
                        "antic_stop",
                        3
                    },
                    {
                        "trail_start",
                        4
                    },
                    {
                        "trail_stop",
                        5
                    },
                    {
                        "trail_alt_start",
                        6
                    },
                    {
                        "trail_alt_stop",
                        7
                    },
                    {
                        "prop_attach_on",
                        8
                    },
                    {
                        "prop_attach_off",
                        9
                    },
                    {
                        "turn_start",
                        10
                    },
                    {
                        "turn_stop",
                        11
                    },
                    {
                        "final_ponr",
                        12
                    }
                };
                ActionMeleeComboAI.s_animationEventMap = dictionary;
            }
            int eventIndex;
            if (dictionary.TryGetValue(stringParameter, out eventIndex))
            {
                switch (eventIndex)
                {
                    case 0:
                        {
                            this.OnHit();
                            break;
                        }
                    case 1:
                        {
                            this.OnParryWindowOpen();
                            break;
                        }
                    case 2:
                        {
                            this.OnStartAntic();
                            break;
                        }
                    case 3:
                        {
                            this.OnStopAntic();
                            break;
                        }
                    case 4:
                        {
                            this.OnTrailStart(this.m_trailStart);
                            break;
                        }
                    case 5:
                        {
                            this.OnTrailStop(this.m_trailStop);
                            break;
                        }
                    case 6:
                        {
                            this.OnTrailStart(this.m_trailAltStart);
                            break;
                        }
                    case 7:
                        {
                            this.OnTrailStop(this.m_trailAltStop);
                            break;
                        }
                    case 8:
                        {
                            this.OnHeldPropAttachOn();
                            break;
                        }
                    case 9:
                        {
                            this.OnHeldPropAttachOff();
                            break;
                        }
                    case 10:
                        {
                            this.m_updateFacing = true;
                            break;
                        }
                    case 11:
                        {
                            this.m_updateFacing = false;
                            break;
                        }
                    case 12:
                        {
                            this.m_finalPONR = true;
                            break;
                        }
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the held prop and hides the other attachment. Each configured name must match an
    /// attach node on the model, because the found node's game object is toggled directly.
    /// </summary>
    private void OnHeldPropAttachOn()
    {
        if (!string.IsNullOrEmpty(this.m_heldPropAttachment))
        {
            Transform transform = this.Model.FindAttachNode(this.m_heldPropAttachment);
            transform.gameObject.SetActive(true);
        }
        if (!string.IsNullOrEmpty(this.m_propAttachment))
        {
            Transform transform2 = this.Model.FindAttachNode(this.m_propAttachment);
            transform2.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reverses OnHeldPropAttachOn: hides the held prop and shows the other attachment again.
    /// </summary>
    private void OnHeldPropAttachOff()
    {
        if (!string.IsNullOrEmpty(this.m_heldPropAttachment))
        {
            Transform transform = this.Model.FindAttachNode(this.m_heldPropAttachment);
            transform.gameObject.SetActive(false);
        }
        if (!string.IsNullOrEmpty(this.m_propAttachment))
        {
            Transform transform2 = this.Model.FindAttachNode(this.m_propAttachment);
            transform2.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each hit event uses the next entry of m_attacks, and the index stops at the last entry, so
    /// extra hit events reuse it; e.g. three attacks and five hits use indices 0, 1, 2, 2, 2. A
    /// landed hit raises the stop bool unless m_dontStopOnHit is set, and the parry window closes
    /// whether or not the hit lands.
    /// </summary>
    private void OnHit()
    {
        ActionMeleeComboAI.AttackContainer attackContainer = this.m_attacks[this.m_hitIndex];
        if (this.CanHit(attackContainer))
        {
            if (!string.IsNullOrEmpty(this.m_stopComboBool) && !this.m_dontStopOnHit)
            {
                this.Animator.SetBool(this.m_stopComboBool, true);
            }
            this.m_hasHit = true;
            CombatEffectContainer effects = attackContainer.Effects;
            CombatEffect.Apply(effects, new CombatTarget(this.m_target), this.ActorTransform);
        }
        this.OnParryWindowClose();
        this.m_hitIndex = Mathf.Min(this.m_hitIndex + 1, this.m_attacks.Length - 1);
    }

    /// <summary>
    /// The parry window opens only when the target is the player's targetable and no window is
    /// already open; ParryTime then holds the moment it opened.
    /// </summary>
    private void OnParryWindowOpen()
    {
        if (this.m_target != Player.Instance.PlayerController.Targetable || this.m_parryTime != null)
        {
            return;
        }
        this.m_parryTime = new float?(UnityEngine.Time.time);
        CombatUtils.StartMeleeEffect(this.m_controller.EffectSet, this.m_controller.Model, false);
        this.DoUIHint(InputHintsUI.HintType.Evade);
    }

    /// <summary>
    /// Does nothing when no window is open, so OnHit and Complete can both call it.
    /// </summary>
    private void OnParryWindowClose()
    {
        if (this.m_parryTime != null)
        {
            CombatUtils.StopMeleeEffect(this.m_controller.EffectSet, this.m_controller.Model, false);
            this.m_parryTime = null;
            InputHintsUI.StopHint(InputHintsUI.HintType.Evade);
        }
    }

    /// <summary>
    /// Anchors the hint at the model's "parry" attach node and is skipped when there is no model.
    /// </summary>
    private void DoUIHint(InputHintsUI.HintType a_hintType)
    {
        Model model = this.Model;
        if (model == null)
        {
            return;
        }
        Transform transform = model.FindAttachNode("parry");
        Transform transform2 = model.transform;
        InputHintsUI.Hint(a_hintType, transform, transform2, 3f);
    }

    /// <summary>
    /// The antic slows the whole animator to m_anticSpeed until antic_stop arrives, or until
    /// Complete stops the coroutine and restores speed 1.
    /// </summary>
    private void OnStartAntic()
    {
        this.m_isPlayingAntic = true;
        base.StartCoroutine(this.PlayAntic());
    }

    private void OnStopAntic()
    {
        this.m_isPlayingAntic = false;
    }

    /// <summary>
    /// Trail start and stop each trigger a named effect; m_trail only records whether a start came
    /// last.
    /// </summary>
    private void OnTrailStart(string a_trail)
    {
        this.m_trail = true;
        this.m_controller.EffectSet.Trigger(a_trail, this.m_controller.Model, null, EffectController.EffectChannel.None);
    }

    private void OnTrailStop(string a_trail)
    {
        this.m_trail = false;
        this.m_controller.EffectSet.Trigger(a_trail, this.m_controller.Model, null, EffectController.EffectChannel.None);
    }

    private IEnumerator PlayAntic()
    {
        this.Animator.SetGlobalSpeed(this.m_anticSpeed);
        while (this.m_isPlayingAntic)
        {
            yield return null;
        }
        this.Animator.SetGlobalSpeed(1f);
        yield break;
    }

    /// <summary>
    /// Applies the animator's root motion to the actor transform, adding the position delta and
    /// composing the rotation delta.
    /// </summary>
    private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        Transform actorTransform = this.ActorTransform;
        actorTransform.SetPositionAndRotation(actorTransform.position + a_deltaPosition, actorTransform.rotation * a_deltaRotation);
    }

    /// <summary>
    /// Returns the effects of the attack the next hit will use. After OnHit this has already
    /// advanced past the hit that landed, except at the last entry.
    /// </summary>
    public ICombatEffectContainer Container
    {
        get
        {
            return this.m_attacks[this.m_hitIndex].Effects;
        }
    }

    public float? ParryTime
    {
        get
        {
            return this.m_parryTime;
        }
    }

    /// <summary>
    /// These members give fixed interface answers: no counter, no pausing and no push-back, and
    /// Counter and CounterCancel throw.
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
        throw new NotSupportedException();
    }

    public void CounterCancel()
    {
        throw new NotSupportedException();
    }

    public Targetable Target
    {
        get
        {
            return this.m_target;
        }
    }

    public bool IsPolite
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Reports a cost of 1 for Check, which passes whenever the cooldown has elapsed.
    /// </summary>
    public int CheckCost
    {
        get
        {
            return 1;
        }
    }

    public bool Check()
    {
        return !this.IsCoolingDown;
    }

    private AIController m_controller;

    private Destroyable m_destroyable;

    private NavMeshAgent m_navMeshAgent;

    private Targetable m_targetable;

    private Targetable m_target;

    private float? m_parryTime;

    /// <summary>
    /// Time the combo began; move start frames are measured from it.
    /// </summary>
    private float m_time;

    /// <summary>
    /// Distance already applied for the current move, used to turn absolute curve positions into
    /// per-frame steps.
    /// </summary>
    private float m_lastDistance;

    private float m_nextAvailableTime;

    /// <summary>
    /// Index into m_attacks for the next hit, never past the last entry.
    /// </summary>
    private int m_hitIndex;

    private int m_moveIndex;

    private bool m_isPlayingAntic;

    private bool m_trail;

    private bool m_updateFacing;

    private bool m_hasHit;

    private bool m_lostTarget;

    /// <summary>
    /// Set by the final_ponr event; after it, losing the target no longer stops the combo.
    /// </summary>
    private bool m_finalPONR;

    [SerializeField]
    private float m_cooldown;

    /// <summary>
    /// Largest angle to the target that ProcessMove still turns toward, in degrees.
    /// </summary>
    [SerializeField]
    private float m_rotationAngle = 60f;

    [SerializeField]
    private float m_rotationRate = 90f;

    [SerializeField]
    private bool m_startTurning = true;

    [SerializeField]
    private ActionMeleeComboAI.AttackContainer[] m_attacks;

    [SerializeField]
    private string[] m_animationStates;

    [SerializeField]
    private bool m_hasAnimationOuts = false;

    [SerializeField]
    private string m_stopComboBool;

    [SerializeField]
    private bool m_stopComboBlendsToIdle;

    [SerializeField]
    private bool m_dontStopOnHit;

    [SerializeField]
    private string m_animation = "Combo";

    [SerializeField]
    private float m_anticSpeed = 0.15f;

    /// <summary>
    /// Forward-travel segments applied over time from Begin; an empty array means no curve
    /// movement.
    /// </summary>
    [SerializeField]
    private ActionMeleeComboAI.Move[] m_moves;

    [SerializeField]
    private string m_trailStart;

    [SerializeField]
    private string m_trailStop;

    [SerializeField]
    private string m_trailAltStart;

    [SerializeField]
    private string m_trailAltStop;

    [SerializeField]
    private string m_propAttachment;

    [SerializeField]
    private string m_heldPropAttachment;

    [SerializeField]
    private bool m_onEndHeldPropAttachVisible;

    /// <summary>
    /// Built in Start only when m_hasAnimationOuts is set, with one entry per animation state.
    /// </summary>
    private string[] m_animationOuts;

    private static Dictionary<string, int> s_animationEventMap;

    /// <summary>
    /// Segment of forward travel: Distance units along a curve clamped to 0..1, over Frames frames
    /// starting at StartFrame, both counted at 30 per second.
    /// </summary>
    [Serializable]
    public class Move
    {
        public float Distance;

        public AnimationCurve Curve;

        public int StartFrame;

        public int Frames;
    }

    /// <summary>
    /// Per-hit effects and reach; a zero MaximumSeparation or MaximumAngle turns that limit off,
    /// and ForceHit skips both.
    /// </summary>
    [Serializable]
    public class AttackContainer
    {
        public CombatEffectContainer Effects;

        public bool ForceHit;

        public float MaximumSeparation = 2.5f;

        public float MaximumAngle = 60f;
    }
}
