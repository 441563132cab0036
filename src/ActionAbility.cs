/*
 * Runs one use of an equipped weapon or artifact ability as a player action. Begin resets per-use
 * state, aims ranged abilities at a found target, halts the nav agent, starts the ability
 * animation and subscribes to animator events and root motion. While the throw helper exists,
 * Process keeps the actor facing its target, drives the throw-targeting helper and releases the
 * throw on input. Named animator events then apply hits and open transition, locomotion and
 * point-of-no-return windows, toggle effects and teleport. Complete runs when the out animation
 * exits; it lowers the hit-ignore and invulnerability counters Begin raised, applies cancel
 * cooldown penalties and removes every subscription.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;

using Fentera;
using Fentera.Cameras;

public class ActionAbility : Fentera.Action, IActionMove, IActionTransition, IActionResult, IActionTarget, IActionRepel
{
	// Members

	[SerializeField]
	private AbilitySource m_abilitySource;
	[SerializeField]
	private ConditionAND m_inputCondition;

	/// <summary>
	/// Set in Begin only for ranged abilities; Process snaps rotation toward it and OnHit aims at
	/// it.
	/// </summary>
	private Targetable m_target;
	/// <summary>
	/// Target picked by the throw helper; recorded on release and used by OnHit and the teleport
	/// search.
	/// </summary>
	private Targetable m_throwTarget;
	/// <summary>
	/// Throw landing point, set when the throw is released and read by OnHit for thrown abilities.
	/// </summary>
	private Vector3? m_targetPosition;
	private bool m_canTransition;
	private bool m_transToLocoDone;
	/// <summary>
	/// True once the action has handed off to locomotion, so Process stops polling move input.
	/// </summary>
	private bool m_locomotionActive;
	private bool m_result;
	private bool m_hasReachedPointOfNoReturn;
	/// <summary>
	/// Guards against starting the helper twice, since both Begin and the "throw_helper_start"
	/// event can start it.
	/// </summary>
	private bool m_throwHelperStarted;
	private PlayerController m_controller;
	private NavMeshAgent m_navMeshAgent;
	private Destroyable m_destroyable;
	private PlayerCombatHelper m_throwHelper;
	private TemporaryCameraTarget m_throwCameraTarget;
	/// <summary>
	/// Tracks the OnMove subscription so registering and deregistering stay balanced however often
	/// they are called.
	/// </summary>
	private bool m_animMoveCallbackRegistered;
	private bool m_abilityCharge;
	private bool m_trail;
	private bool m_artifactHandVisible;
	private bool m_canThrow;
	private bool m_singleTargetMode;
	/// <summary>
	/// Seconds handed to TriggerRemoval for the temporary camera target after a throw.
	/// </summary>
	private const float TEMP_CAMERA_TARGET_LIFETIME = 2f;
	/// <summary>
	/// Degrees per second; at a 60 fps deltaTime of about 0.0167 this allows roughly 50 degrees per
	/// frame.
	/// </summary>
	private const float ROTATION_RATE = 3000f;
	private InputHintsUI.HintType m_hintType;
	private bool m_isThrow;
	public bool IsThrow => m_isThrow;
	private bool m_hasHit;

	// Get methods

	private PlayerController Controller => Actor.GetComponent<PlayerController>();
	private AnimatorProxy Animator => Controller.Animator;
	private NavMeshAgent NavMeshAgent => Actor.GetComponent<NavMeshAgent>();
	private Targetable Targetable => Actor.GetComponent<Targetable>();
	/// <summary>
	/// Uses the cached controller, so it is only valid after Start.
	/// </summary>
	private Model Model => m_controller.Model;

	private InputHintsUI.HintType HintType
	{
		get
		{
			switch (m_abilitySource)
			{
			case AbilitySource.Weapon:
				return InputHintsUI.HintType.WeaponAbility;

			case AbilitySource.Artifact:
				return InputHintsUI.HintType.ArtifactThrow;

			default:
				throw new System.NotSupportedException();
			}
		}
	}

	/// <summary>
	/// Fetched from the currently equipped item on every access rather than cached for the action.
	/// </summary>
	private Ability Ability
	{
		get
		{
			switch (m_abilitySource)
			{
			case AbilitySource.Weapon:
				return m_controller.Inventory.Weapon.GetComponent<Ability>();

			case AbilitySource.Artifact:
				return m_controller.Inventory.Artifact.GetComponent<Ability>();

			default:
				throw new System.NotSupportedException();
			}
		}
	}

	private Equipment AbilityEquipment
	{
		get
		{
			switch (m_abilitySource)
			{
			case AbilitySource.Weapon:
				return m_controller.Inventory.Weapon;

			case AbilitySource.Artifact:
				return m_controller.Inventory.Artifact;

			default:
				throw new System.NotSupportedException();
			}
		}
	}

	private InputButton AbilityButton
	{
		get
		{
			switch (m_abilitySource)
			{
			case AbilitySource.Weapon:
				return InputButton.Weapon;

			case AbilitySource.Artifact:
				return InputButton.Artifact;

			default:
				throw new System.NotSupportedException();
			}
		}
	}

	// MonoBehaviour implementation

	protected override void Start()
	{
		base.Start();

		m_controller = Actor.GetComponent<PlayerController>();
		m_navMeshAgent = Actor.GetComponent<NavMeshAgent>();
		m_destroyable = Actor.GetComponent<Destroyable>();
	}

	// Action implementation

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}

		// The action object is reused, so per-use state from the previous run is cleared before
		// anything reads it.
		m_target = null;
		m_targetPosition = null;
		m_throwTarget = null;
		m_throwHelperStarted = false;
		m_artifactHandVisible = false;
		m_canThrow = false;
		m_singleTargetMode = false;

		m_hintType = HintType;

		Ability ability = Ability;
		Vector3 direction = Actor.transform.forward;
		AbilityRanged rangedAbility = ability as AbilityRanged;
		if (rangedAbility != null)
		{
			// Aims by move input relative to the camera; with no input the actor's forward is used
			// and 360 degrees are added to the search cone, e.g. a 60 degree ability searches 420
			// degrees, so the search covers every direction.
			Vector2 inputDirection = InputManager.Instance.GetRelativeAxis(InputAxis.Move);
			direction = new Vector3(inputDirection.x, 0.0f, inputDirection.y).normalized;
			float extraAngle = 0.0f;
			if (direction.magnitude == 0.0f)
			{
				direction = Actor.transform.forward;
				extraAngle = 360.0f;
			}

			Targetable targetable = Targetable;
			m_target = TargetUtils.FindTarget(targetable, direction, rangedAbility.Range, rangedAbility.Angle + extraAngle, /* a_orthogonalCheck = */ false, /* a_prefer =*/ null, ActionMelee.Mode.Attack);
			if (m_target != null)
			{
				// Turns to face the found target, measured between aim transforms rather than
				// roots.
				Vector3 dirToTarget = m_target.AimTransform.position - targetable.AimTransform.position;
				direction = dirToTarget.normalized;
			}
		}

		AbilityThrown throwAbility = ability as AbilityThrown;
		// Thrown abilities start targeting now unless they defer it to the "throw_helper_start"
		// animation event.
		if (throwAbility != null && !throwAbility.ThrowHelperStartOnAnimEvent)
		{
			StartThrowHelper();
		}

		// Flattened to the ground plane so the actor only yaws.
		Vector3 forward = new Vector3(direction.x, 0.0f, direction.z).normalized;
		Actor.transform.rotation = Quaternion.LookRotation(forward);

		// Stops the agent in place so OnDeltaMove's root motion is what moves the actor.
		NavMeshAgent.SetDestination(Actor.transform.position);
		NavMeshAgent.isStopped = true;

		AnimatorProxy animator = Animator;
		animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());
		// Out is reset here; DoLocomotion sets it to 1 when leaving early into locomotion.
		animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 0.0f);
		animator.SetFloat(UnityEngine.Animator.StringToHash("OutWalkRun"), 0.0f);
		animator.Trigger(ability.Animation);
		// Primary-state exit ends root motion and the transition window; out-state exit ends the
		// action through Complete.
		animator.SetStateExitedDelegate(ability.PrimaryAnimation, OnAnimationExit);
		animator.SetStateExitedDelegate(ability.OutAnimation, OnOutAnimationExit);

		TriggerAbilityAnimation(ability.Animation);
		RegisterAnimMoveCallback();

		AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent += OnAnimationEvent;

		// Counters, not flags, so overlapping sources stack; Complete decrements both, so Begin
		// and Complete must stay paired.
		++m_controller.IgnoreHits;
		++m_destroyable.Invulnerable;

		ability.Begin(m_target);
		m_result = false;
		m_hasHit = false;

		m_controller.Combat.ResetLastAttack();
		return true;
	}

	/// <summary>
	/// No model means no hint; the hint lasts float.MaxValue, so it stays until StopHint is called.
	/// </summary>
	private void DoUIHint(InputHintsUI.HintType a_hintType, Model a_model, string a_attachNode)
	{
		if (a_model == null)
		{
			return;
		}

		Transform hint = a_model.FindAttachNode(a_attachNode);
		InputHintsUI.Hint(a_hintType, hint, hint, float.MaxValue);
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}

		if (m_target != null)
		{
			// Snaps instantly each frame, unlike the gradual turn toward m_targetPosition below.
			Vector3 dirToTarget = m_target.AimTransform.position - Targetable.AimTransform.position;
			Vector3 dirToTargetFlat = new Vector3(dirToTarget.x, 0.0f, dirToTarget.z).normalized;
			Actor.transform.rotation = Quaternion.LookRotation(dirToTargetFlat);
		}

		if (m_targetPosition.HasValue)
		{
			Transform actorTransform = ActorTransform;
			Vector3 dirToTargetPos = m_targetPosition.Value - Targetable.AimTransform.position;
			Vector3 dirToTargetPosFlat = new Vector3(dirToTargetPos.x, 0.0f, dirToTargetPos.z).normalized;
			// A normalized vector has length 1 or 0, so this only catches a target straight above
			// or below and falls back to forward.
			if (dirToTargetPosFlat.sqrMagnitude < 0.1f)
			{
				dirToTargetPosFlat = ActorTransform.forward;
			}

			// Guards LookRotation against a zero vector.
			if (dirToTargetPosFlat.sqrMagnitude > 0.0f)
			{
				Quaternion targetRotation = Quaternion.LookRotation(dirToTargetPosFlat);
				float maxDegreesDelta = ROTATION_RATE * Time.deltaTime;
				// Zero while time is paused, so no rotation is attempted.
				if (maxDegreesDelta != 0.0f)
				{
					actorTransform.rotation = Quaternion.RotateTowards(actorTransform.rotation, targetRotation, maxDegreesDelta);
				}
			}
		}

		if (m_throwHelper != null)
		{
			// In single-target mode the hint follows the helper's current target at its "parry"
			// node, is moved when the target changes and stops when no target is held; area and
			// direction modes already showed theirs in StartThrowHelper.
			if (m_singleTargetMode)
			{
				bool wasDisplayed = m_canThrow;
				m_canThrow = m_throwHelper.Target != null;
				if (wasDisplayed != m_canThrow)
				{
					if (m_canThrow)
					{
						m_throwTarget = m_throwHelper.Target;
						DoUIHint(m_hintType, m_throwHelper.Target.Controller.Model, "parry");
					}
					else
					{
						InputHintsUI.StopHint(m_hintType);
					}
				}
				else if (m_canThrow && m_throwTarget != m_throwHelper.Target)
				{
					m_throwTarget = m_throwHelper.Target;
					DoUIHint(m_hintType, m_throwHelper.Target.Controller.Model, "parry");
				}
			}
			bool releaseThrow = false;
			// A helper that finishes in single-target mode with no target does not release; the
			// action keeps waiting for input instead.
			if (!m_throwHelper.Process())
			{
				if (m_singleTargetMode && m_throwHelper.Target == null)
				{
					m_throwTarget = null;
				}
				else
				{
					releaseThrow = true;
				}
			}

			// Input consumes the button; single-target mode also needs a target before it
			// releases.
			if (CheckInputConditions())
			{
				InputManager.Instance.ButtonConsumer.Process(this);
				if (!m_singleTargetMode || m_throwHelper.Target != null)
				{
					releaseThrow = true;
				}
			}

			if (m_throwHelper.ShowCameraBeforeThrow)
			{
				m_throwCameraTarget.transform.position = m_throwHelper.CameraPosition;
				m_throwCameraTarget.gameObject.SetActive(true);
			}

			// Release fires the throw animation, records target and landing point for OnHit, and
			// shows the camera target at the helper's camera position.
			if (releaseThrow)
			{
				AbilityThrown ability = Ability as AbilityThrown;
				Animator.Trigger(ability.ThrowAnimation);
				TriggerAbilityAnimation(ability.ThrowAnimation);
				m_throwTarget = m_throwHelper.Target;
				m_targetPosition = m_throwHelper.TargetPosition;

				m_throwCameraTarget.transform.position = m_throwHelper.CameraPosition;
				m_throwCameraTarget.gameObject.SetActive(true);

				// Unless the camera stays locked, the camera target is removed after the lifetime
				// and the player's own camera target is re-enabled.
				if(!ability.LockCameraOnThrowTarget)
				{
					m_throwCameraTarget.TriggerRemoval(TEMP_CAMERA_TARGET_LIFETIME);
					if (m_singleTargetMode)
					{
						PlayerController.Instance.GetComponentInChildren<CameraTarget>().enabled = true;
					}
				}
								
				TriggerAbilityEffect("ability_throw_targeting_stop");
				m_throwHelper.Done();
				// Clearing the helper stops this block on later frames and tells Complete the
				// throw was released.
				m_throwHelper = null;
				InputHintsUI.StopHint(m_hintType);
			}
		}

		// The locomotion event came while there was no move input; start locomotion as soon as the
		// stick moves.
		if (m_transToLocoDone && !m_locomotionActive)
		{
			if (InputManager.Instance.GetAxis(InputAxis.Move).sqrMagnitude > 0.0f)
			{
				DoLocomotion(/* a_triggerLocomotionState = */ true);
			}
		}

		return true;
	}

	public override void Complete()
	{
		// The camera target is pooled but destroyed here; it exists only if a throw helper was
		// started.
		if (m_throwCameraTarget != null && m_throwCameraTarget.gameObject != null)
		{
			m_throwCameraTarget.Reset();
			ObjectUtils.Destroy(m_throwCameraTarget.gameObject);
		}
		if (m_singleTargetMode)
		{
			// Undoes the camera-target disable done by StartThrowHelper for single-target modes.
			PlayerController.Instance.GetComponentInChildren<CameraTarget>().enabled = true;
		}

		Ability ability = Ability;
		// A helper still present means the action ended before the throw was released, which
		// counts as a cancel.
		bool throwUnreleased = m_throwHelper != null;
		if (throwUnreleased)
		{
			TriggerAbilityEffect("ability_throw_targeting_stop");
			m_throwHelper.Done();
			m_throwHelper = null;
			InputHintsUI.StopHint(m_hintType);
		}

		// A cancelled throw, or a hit-conditioned ability that never hit, gets the cancel
		// cooldown; weapons also reset their attack hit counter.
		if (throwUnreleased || (ability.UseCondition == AbilityUseCondition.Hit && !m_hasHit))
		{
			switch (m_abilitySource)
			{
				case AbilitySource.Weapon:
					ability.CooldownTime = CombatManager.Instance.WeaponCancelCooldownPenalty;
					ability.ResetAttackHitCounter(CombatManager.Instance.WeaponCancelCounterReset);
					break;
				case AbilitySource.Artifact:
					ability.CooldownTime = CombatManager.Instance.ArtifactCancelCooldownPenalty;
					break;
			}
		}

		--m_controller.IgnoreHits;
		--m_destroyable.Invulnerable;

		ability.Complete(m_target);

		m_canTransition = false;
		m_transToLocoDone = false;
		m_locomotionActive = false;
		m_hasReachedPointOfNoReturn = false;

		AnimatorProxy animator = Animator;
		// Clears the exit delegates so later exits of these states no longer call back into this
		// action.
		animator.SetStateExitedDelegate(ability.PrimaryAnimation, null);
		animator.SetStateExitedDelegate(ability.OutAnimation, null);
		animator.ResetTrigger(ability.Animation);
		DeregisterAnimMoveCallback();

		AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent -= OnAnimationEvent;

		TimeDilation timeDilation = ability.GetComponent<TimeDilation>();
		if (timeDilation != null)
		{
			timeDilation.Cancel();
		}

		// Stops charge and trail effects whose stop events never fired before the action ended.
		if (m_abilityCharge)
		{
			OnAbilityChargeStop();
		}

		if (m_trail)
		{
			OnTrailStop();
		}

		OnAttachAimStop();

		// Restores the belt or hand visibility that hand events may have changed.
		SetArtifactHandVisible(false);

		StopAllCoroutines();
		base.Complete();
	}

	/// <summary>
	/// End of the primary animation: root motion stops, the transition window closes and locomotion
	/// is handled without triggering the ExitToLocomotion state.
	/// </summary>
	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		DeregisterAnimMoveCallback();

		m_canTransition = false;
		OnLocomotion(false);
	}

	private void OnOutAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	/// <summary>
	/// The ability filters events first; the event's string parameter selects the handler and
	/// unknown names are ignored.
	/// </summary>
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		Ability ability = Ability;
		if (!ability.CheckAnimationEvent(a_animatorEvents, a_animationEvent))
		{
			return;
		}

		string eventName = a_animationEvent.stringParameter;
		switch (eventName)
		{
		case "hit":
			OnHit();
			break;

		case "transition":
			OnTransition();
			break;

		case "locomotion":
			OnLocomotion(true);
			break;

		case "ponr":
			OnPointOfNoReturn();
			break;

		case "time_dilation":
			OnTimeDilation();
			break;

		case "ac_start":
			OnAbilityChargeStart();
			break;

		case "ac_stop":
			OnAbilityChargeStop();
			break;

		case "trail_start":
			OnTrailStart();
			break;

		case "trail_stop":
			OnTrailStop();
			break;

		case "hand_on":
			SetArtifactHandVisible(true);
			break;

		case "hand_hide":
			SetArtifactHandHide();
			break;

		case "hand_off":
			SetArtifactHandVisible(false);
			break;

		case "attach_aim_start":
			OnAttachAimStart();
			break;

		case "attach_aim_stop":
			OnAttachAimStop();
			break;

		case "throw_helper_start":
			StartThrowHelper();
			break;

		case "teleport":
			OnTeleport();
			break;
		}
	}

	/// <summary>
	/// Moves the actor to i_destination facing i_lookAt on the ground plane; avoidance is disabled
	/// and priority raised to 99 during the move, then low-quality avoidance and the saved priority
	/// are set.
	/// </summary>
	private void Teleport(Vector3 i_destination, Vector3 i_lookAt)
	{
		Vector3 dirToTarget = i_lookAt - i_destination;
		dirToTarget.y = 0.0f;
		dirToTarget.Normalize();

		m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		int prevAgentAvoidanceProirity = m_navMeshAgent.avoidancePriority;
		m_navMeshAgent.avoidancePriority = 99;

		m_controller.Teleport(null, i_destination, Quaternion.LookRotation(dirToTarget));

		m_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
		m_navMeshAgent.avoidancePriority = prevAgentAvoidanceProirity;
	}

	/// <summary>
	/// The candidate is a_offsetDir times the radius from the target; it is valid when a nav mesh
	/// raycast from the target's agent reaches it unblocked. On failure the destination stays at
	/// the target's position.
	/// </summary>
	private bool FindValidTeleportPosition(NavMeshAgent a_throwTargetNavMeshAgent, Vector3 a_throwTargetPos, Vector3 a_offsetDir, float a_obstructionSearchRadius, BetterList<Targetable> a_obstructions, out Vector3 a_destination)
	{
		a_destination = a_throwTargetPos;

		NavMeshHit navMeshHit;
		if (a_throwTargetNavMeshAgent.Raycast(a_throwTargetPos + a_offsetDir * a_obstructionSearchRadius, out navMeshHit))
		{
			return false;
		}

		a_destination = a_throwTargetPos + a_offsetDir * a_obstructionSearchRadius;
		return true;
	}

	/// <summary>
	/// Teleports next to the throw target on the actor's side, at the target radius plus ideal
	/// separation (e.g. 1 + 1.5 = 2.5 units away).
	/// </summary>
	private void Teleport()
	{
		Vector3 throwTargetPos = m_throwTarget.transform.position;

		Vector3 offsetDir = Actor.transform.position - throwTargetPos;
		offsetDir.y = 0.0f;
		offsetDir.Normalize();

		Ability ability = Ability;
		float obstructionSearchRadius = m_throwTarget.Radius + ability.IdealSeparationForTeleport;
		BetterList<Targetable> obstructions = m_throwTarget.EnumerateWithinRadius(obstructionSearchRadius, TeamType.All);

		Vector3 destination;
		bool teleportValid = false;

		NavMeshAgent throwTargetNavMeshAgent = m_throwTarget.GetComponent<NavMeshAgent>();

		teleportValid = FindValidTeleportPosition(throwTargetNavMeshAgent, throwTargetPos, offsetDir, obstructionSearchRadius, obstructions, out destination);

		// Fans out alternately by +18 and -18 degrees per step, up to ±162 at i = 9, before trying
		// directly opposite and finally the target's own position.
		for (int i = 1; !teleportValid && i < 10L; ++i)
		{
			Vector3 testOffsetDir1 = Quaternion.Euler(0.0f, (float)i * 18.0f, 0.0f) * offsetDir;
			if (FindValidTeleportPosition(throwTargetNavMeshAgent, throwTargetPos, testOffsetDir1, obstructionSearchRadius, obstructions, out destination))
			{
				teleportValid = true;
				break;
			}

			Vector3 testOffsetDir2 = Quaternion.Euler(0.0f, -(float)i * 18.0f, 0.0f) * offsetDir;
			if (FindValidTeleportPosition(throwTargetNavMeshAgent, throwTargetPos, testOffsetDir2, obstructionSearchRadius, obstructions, out destination))
			{
				teleportValid = true;
				break;
			}
		}
		
		if(!teleportValid)
		{
			teleportValid = FindValidTeleportPosition(throwTargetNavMeshAgent, throwTargetPos, -offsetDir, obstructionSearchRadius, obstructions, out destination);
		}

		if(!teleportValid)
		{
			destination = throwTargetPos;
		}
		
		Teleport(destination, throwTargetPos);
	}

	private void OnTeleport()
	{
		Teleport();
	}

	/// <summary>
	/// Starts throw targeting once per Begin, and only for thrown abilities; m_isThrow records
	/// whether the ability was a thrown one.
	/// </summary>
	private void StartThrowHelper()
	{
		if (m_throwHelperStarted)
		{
			return;
		}

		m_throwHelperStarted = true;

		AbilityThrown ability = Ability as AbilityThrown;
		m_isThrow = ability != null;
		if (m_isThrow)
		{

			Transform actorTransform = ActorTransform;
			Vector3 position = actorTransform.position;
			PlayerCombatHelper helperPrefab = ability.ThrowHelper;
			// With no prefab on the ability, single-target modes use the target helper, direction
			// mode the direction helper and any other mode the area throw helper.
			if (helperPrefab == null)
			{
				switch (ability.Mode)
				{
				case AbilityThrown.TargetMode.Single:
				case AbilityThrown.TargetMode.SingleProjectile:
					helperPrefab = m_controller.Combat.TargetHelperPrefab;
					break;

				case AbilityThrown.TargetMode.Area:
				default:
					helperPrefab = m_controller.Combat.ThrowHelperPrefab;
					break;

				case AbilityThrown.TargetMode.Direction:
					helperPrefab = m_controller.Combat.DirectionHelperPrefab;
					break;
				}
			}
			m_throwHelper = PoolManager.Instance[helperPrefab].Get(position, Quaternion.identity) as PlayerCombatHelper;
			m_throwHelper.Init(ability.Mode, ability.Range, ability.Radius, NavMeshAgent.areaMask);
			// Places the helper InitialDistance ahead; the second argument is half of Range minus
			// Radius, e.g. range 10 and radius 2 give 4.
			m_throwHelper.MoveTo(position + actorTransform.forward * ability.InitialDistance, (ability.Range - ability.Radius) * 0.5f);

			TriggerAbilityEffect("ability_throw_targeting_start");

			// Kept inactive until Process positions it before or at release.
			m_throwCameraTarget = PoolManager.Instance[m_controller.Combat.TemporaryCameraTargetPrefab].Get(position, Quaternion.identity) as TemporaryCameraTarget;
			m_throwCameraTarget.gameObject.SetActive(false);

			m_singleTargetMode = ability.Mode == AbilityThrown.TargetMode.Single || ability.Mode == AbilityThrown.TargetMode.SingleProjectile;
			// Single-target modes disable the player's camera target until release or Complete;
			// other modes may release immediately and show the hint on the helper's "indicator"
			// node.
			if (m_singleTargetMode)
			{
				PlayerController.Instance.GetComponentInChildren<CameraTarget>().enabled = false;
			}
			else
			{
				m_canThrow = true;
				DoUIHint(m_hintType, m_throwHelper.GetComponent<Model>(), "indicator");
			}
		}
	}

	/// <summary>
	/// The combat target is the locked target, else a point Range ahead for ranged abilities, else
	/// the throw target and landing point, else the actor itself; SingleProjectile lifts the
	/// landing point to the actor's aim height.
	/// </summary>
	private void OnHit()
	{
		Ability ability = Ability;
		if (m_target != null)
		{
			CombatEffect.Apply(ability, new CombatTarget(m_target), ActorTransform);
		}
		else if (ability is AbilityRanged)
		{
			AbilityRanged rangedAbility = ability as AbilityRanged;
			Vector3 attackPos = Targetable.AimTransform.position + ActorTransform.forward * rangedAbility.Range;
			CombatEffect.Apply(ability, new CombatTarget(attackPos), ActorTransform);
		}
		else if (ability is AbilityThrown)
		{
			AbilityThrown thrownAbility = ability as AbilityThrown;
			Vector3 targetPos = m_targetPosition.Value;
			if(thrownAbility.Mode == AbilityThrown.TargetMode.SingleProjectile)
			{
				targetPos.y = Targetable.AimTransform.position.y;
			}
			
			CombatEffect.Apply(ability, new CombatTarget(m_throwTarget, targetPos), ActorTransform);
		}
		else
		{
			CombatEffect.Apply(ability, new CombatTarget(Targetable), ActorTransform);
		}

		ability.Hit(m_target);

		// Read by Complete to decide the cancel penalty for hit-conditioned abilities.
		m_hasHit = true;
	}

	private void OnTransition()
	{
		m_canTransition = true;
	}

	/// <summary>
	/// Runs once per use; without move input now, Process performs the exit later.
	/// </summary>
	private void OnLocomotion(bool a_triggerLocomotionState)
	{
		if (m_transToLocoDone)
		{
			return;
		}

		m_transToLocoDone = true;

		if (InputManager.Instance.GetAxis(InputAxis.Move).sqrMagnitude > 0.0f)
		{
			DoLocomotion(a_triggerLocomotionState);
		}
	}

	private void DoLocomotion(bool a_triggerLocomotionState)
	{
		m_locomotionActive = true;

		// Clears Movement and Locomotion from the action's current categories.
		CurrentCategories &= ~(Action.Category.Movement | Action.Category.Locomotion);

		Animator.SetFloat(UnityEngine.Animator.StringToHash("Out"), 1.0f);
		// From here the animator's locomotion drives the actor instead of this action's root
		// motion.
		DeregisterAnimMoveCallback();

		if (a_triggerLocomotionState)
		{
			Animator.Trigger("ExitToLocomotion");
		}
	}

	private void OnPointOfNoReturn()
	{
		m_hasReachedPointOfNoReturn = true;
	}

	private void OnTimeDilation()
	{
		Ability ability = Ability;
		TimeDilation timeDilation = ability.GetComponent<TimeDilation>();
		if (timeDilation != null)
		{
			timeDilation.Process();
		}
	}

	private void OnAbilityChargeStart()
	{
		m_abilityCharge = true;
		TriggerAbilityEffect(Ability.ChargeStart);
	}

	private void OnAbilityChargeStop()
	{
		m_abilityCharge = false;
		TriggerAbilityEffect(Ability.ChargeStop);
	}

	private void OnTrailStart()
	{
		m_trail = true;
		m_controller.EffectSet.Trigger(Ability.TrailStart, Model);
	}

	private void OnTrailStop()
	{
		m_trail = false;
		m_controller.EffectSet.Trigger(Ability.TrailStop, Model);
	}

	private void OnAttachAimStart()
	{
		SetAttachAim(/* a_on = */ true);
	}

	private void OnAttachAimStop()
	{
		SetAttachAim(/* a_on = */ false);
	}

	private void SetAttachAim(bool a_on)
	{
		switch (m_abilitySource)
		{
		case AbilitySource.Artifact:
			{
				Artifact artifact = m_controller.Inventory.Artifact;
				// Prefers the artifact's hand model over its regular model.
				Model equipmentModel = artifact.HandModel ?? artifact.Model;
				SetAttachAim(equipmentModel, a_on);
			}
			break;

		case AbilitySource.Weapon:
			{
				List<Model> equipmentModels = m_controller.Inventory.Weapon.AllModels;
				for (int index = 0; index < equipmentModels.Count; ++index)
				{
					Model equipmentModel = equipmentModels[index];
					SetAttachAim(equipmentModel, a_on);
				}
			}
			break;

		default:
			throw new System.NotSupportedException();
		}
	}

	private void SetAttachAim(Model a_equipmentModel, bool a_on)
	{
		Transform aim = a_equipmentModel.FindAttachNode("aim");
		// When FindAttachNode returns the model's own transform there is no "aim" node, and the
		// model itself must not be toggled.
		if (aim != a_equipmentModel.transform)
		{
			aim.gameObject.SetActive(a_on);
		}
	}

	/// <summary>
	/// Null or empty effect names are ignored; effects play from the ability equipment's effect set
	/// on the player model.
	/// </summary>
	private void TriggerAbilityEffect(string a_effect)
	{
		if (string.IsNullOrEmpty(a_effect))
		{
			return;
		}

		Equipment abilityEquipment = AbilityEquipment;
		abilityEquipment.EffectSet.Trigger(a_effect, Model);
	}

	private void TriggerAbilityAnimation(string a_animation)
	{
		if (string.IsNullOrEmpty(a_animation))
		{
			return;
		}

		// Equipment animations only play for abilities that request them, and prefer an artifact's
		// hand model.
		if (!Ability.AnimateEquipment)
		{
			return;
		}

		Equipment abilityEquipment = AbilityEquipment;
		Model abilityModel = abilityEquipment.Model;
		Artifact artifact = abilityEquipment as Artifact;
		if (artifact != null && artifact.HandModel != null)
		{
			abilityModel = artifact.HandModel;
		}
		if (abilityModel != null && abilityModel.AnimatorProxy != null)
		{
			abilityModel.AnimatorProxy.Trigger(a_animation);
		}
	}

	/// <summary>
	/// Idempotent; shows the hand node on the player and shows the belt node on the equipment model
	/// when the hand node is hidden, and hides it when the hand node is shown.
	/// </summary>
	private void SetArtifactHandVisible(bool a_visible)
	{
		if (m_artifactHandVisible == a_visible)
		{
			return;
		}

		m_artifactHandVisible = a_visible;

		Transform artifactHand = m_controller.Model.FindAttachNode("artefact_hand");
		if (artifactHand != null)
		{
			artifactHand.gameObject.SetActive(m_artifactHandVisible);
		}

		Equipment artifact = AbilityEquipment;
		// The belt is toggled for non-artifact equipment and for artifacts with a hand model only.
		if (artifact as Artifact == null || (artifact as Artifact).HandModel != null)
		{
			Transform artifactBelt = artifact.Model.FindAttachNode("artefact_belt");
			artifactBelt.gameObject.SetActive(!m_artifactHandVisible);
		}

	}

	/// <summary>
	/// Hides the hand without touching m_artifactHandVisible, so a later "hand_off" or Complete
	/// still restores the belt.
	/// </summary>
	private void SetArtifactHandHide()
	{
		Transform artifactHand = m_controller.Model.FindAttachNode("artefact_hand");
		if (artifactHand != null)
		{
			artifactHand.gameObject.SetActive(false);
		}
	}

	private void RegisterAnimMoveCallback()
	{
		if (!m_animMoveCallbackRegistered)
		{
			m_animMoveCallbackRegistered = true;
			AnimatorMove animatorMove = Animator.Animator.GetComponent<AnimatorMove>();
			animatorMove.OnMove += OnDeltaMove;
		}
	}

	private void DeregisterAnimMoveCallback()
	{
		if (m_animMoveCallbackRegistered)
		{
			m_animMoveCallbackRegistered = false;
			AnimatorMove animatorMove = Animator.Animator.GetComponent<AnimatorMove>();
			animatorMove.OnMove -= OnDeltaMove;
		}
	}

	/// <summary>
	/// Applies root-motion translation only; the rotation delta is ignored because rotation is set
	/// in Begin and Process.
	/// </summary>
	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		ActorTransform.position += a_deltaPosition;
	}

	// Utils

	private bool CheckInputConditions()
	{
		return m_inputCondition == null || m_inputCondition.Check();
	}

	// IActionTransition implementation

	public bool CanTransition
	{
		get { return m_canTransition; }
	}

	// IActionResult implementation

	public bool HasReachedPointOfNoReturn
	{
		get { return m_hasReachedPointOfNoReturn; }
	}

	/// <summary>
	/// Set to false in Begin and not assigned anywhere else in this class.
	/// </summary>
	public bool Result
	{
		get { return m_result; }
	}

	// IActionTarget implementation

	public Targetable Target
	{
		get { return m_target; }
	}

	// IActionRepel implementation

	public int Repellent
	{
		get { return 2; }
	}

	// IActionMove implementation

	public bool Moving
	{
		// Reported as moving for the whole action.
		get { return true; }
	}
}
