/*
 * Runs an enemy through a repeating cycle of spawn, idle, load, wait and attack, plus a hit state
 * that also leads back to idle. Idle, load and wait advance in Update by comparing Time.time with
 * the time the state began. Spawn, attack and hit end only through the animator exit callbacks
 * registered in Start, and each of those calls SetIdle. Attacking picks the proxy node that points
 * closest to the target and applies combat through it. A ranged effect indicator shows during
 * wait.
 */
using System;
using UnityEngine;

public class RatmanQueenObjectController : ObjectController
{
	private enum State
	{
		Spawn,
		Idle,
		Load,
		Wait,
		Attack,
		Hit
	}

	[SerializeField]
	private float m_idleTime = 1.0f;
	[SerializeField]
	private float m_loadTime = 3.0f;
	[SerializeField]
	private float m_waitTime = 1.0f;
	[SerializeField]
	private int m_attackProxyCount = 10;

	private State m_state;
	private float m_stateTime;
	private bool m_showingIndicator;

	protected override void Start()
	{
		base.Start();

		// Setup state transitions.
		AnimatorProxy animator = Animator;
		animator.SetStateExitedDelegate("Spawn", OnSpawnAnimationExit);
		animator.SetStateExitedDelegate("SpawnQueen", OnSpawnAnimationExit);
		animator.SetStateExitedDelegate("Attack", OnAttackAnimationExit);
		animator.SetStateExitedDelegate("Hit", OnHitAnimationExit);

		SetSpawn();
	}

	protected override void Update()
	{
		base.Update();

		// While the object is dead or outside level play the timers are not checked, so a timed
		// state may advance at once when checking resumes.
		if (GetComponent<Destroyable>().IsDead == true)
		{
			return;
		}

		if (Game.Instance.ActiveGameState as GameState_Level_Play == null)
		{
			return;
		}

		switch (m_state)
		{
			case State.Idle:
				ProcessIdle();
				break;

			case State.Load:
				ProcessLoad();
				break;

			case State.Wait:
				ProcessWait();
				break;

			// These states leave only through the animator exit callbacks, so no timer runs for
			// them here.
			case State.Spawn:
			case State.Attack:
			case State.Hit:
				break;

			default:
				throw new NotSupportedException();
		}
	}

	protected override void OnObjectReset()
	{
		// Reset plays the hit animation, and its exit callback returns the object to idle, which
		// restarts the timed cycle.
		SetHit();
		HideIndicator();
	}

	private void SetState(State a_state)
	{
		// Trigger names are the enum names in lowercase, e.g. moving from Load to Wait stops
		// "load" and starts "wait".
		TriggerStateStop(m_state.ToString().ToLower());
		TriggerStateStart(a_state.ToString().ToLower());

		m_state = a_state;
		// Idle, load and wait measure their elapsed time from this value.
		m_stateTime = Time.time;
		OnObjectStateChange();
	}

	private void SetSpawn()
	{
		SetState(State.Spawn);

		AI ai = GetComponent<AI>();
		// A spawner with a SpecialRef selects the SpawnQueen animation. Both spawn animations exit
		// through OnSpawnAnimationExit.
		string triggerName = (ai.Spawner != null && ai.Spawner.SpecialRef != null) ? "SpawnQueen" : "Spawn";

		AnimatorProxy animator = Animator;
		animator.Trigger(triggerName);
		animator.SetFloat(Animator.StringToHash("Load"), 0.0f);
	}

	private void SetIdle()
	{
		SetState(State.Idle);

		HideIndicator();
	}

	private void SetLoad()
	{
		SetState(State.Load);
	}

	private void SetWait()
	{
		SetState(State.Wait);

		ShowIndicator();
	}

	private void SetAttack()
	{
		SetState(State.Attack);

		AnimatorProxy animator = Animator;
		animator.Trigger("Attack");
		animator.SetFloat(Animator.StringToHash("Load"), 0.0f);

		// Find the target attach node.
		CombatApplicantManual combatApplicant = GetComponent<CombatApplicantManual>();
		if (combatApplicant != null)
		{
			CombatTarget combatTarget = combatApplicant.GetTarget();
			if (combatTarget.Targetable != null)
			{
				Transform instTransform = transform;
				Transform targetTransform = combatTarget.Targetable.transform;

				// The direction to the target is flattened onto the horizontal plane, so a
				// difference in height does not affect which node wins.
				Vector3 instForward = targetTransform.position - instTransform.position;
				instForward.y = 0.0f;
				instForward.Normalize();

				// Find the attach node that most closely matches our forward direction vector.
				Transform bestAttachNode = null;
				float bestAngle = float.MaxValue;
				for (int i = 0; i < m_attackProxyCount; ++i)
				{
					Transform attachNode = Model.FindAttachNode("proxy" + i);
					Vector3 fwd = attachNode.position - instTransform.position;
					fwd.y = 0.0f;
					fwd.Normalize();

					// A node directly above or below the object normalizes to a zero vector and is
					// skipped.
					if (fwd.magnitude > 0.1f)
					{
						// The node with the smallest QuickAngle wins. The nodes searched run from
						// proxy0 up to one below the count, e.g. proxy0 to proxy9 with the default
						// of 10.
						float angle = MathUtils.QuickAngle(fwd, instForward);
						if (angle < bestAngle)
						{
							bestAttachNode = attachNode;
							bestAngle = angle;
						}
					}
				}

				// Apply damage.
				if (bestAttachNode != null)
				{
					// Damage is applied only if at least one node passed the length check.
					combatApplicant.Apply(combatTarget, bestAttachNode);
				}
			}
		}

		HideIndicator();
	}

	private void SetHit()
	{
		SetState(State.Hit);

		AnimatorProxy animator = Animator;
		animator.Trigger("Hit");
		animator.SetFloat(Animator.StringToHash("Load"), 0.0f);
	}

	private void ProcessIdle()
	{
		if ((Time.time - m_stateTime) >= m_idleTime)
		{
			SetLoad();
		}
	}

	private void ProcessLoad()
	{
		// Load ramps from 0 to 1 over m_loadTime, e.g. 1.5 s into a 3 s load gives 0.5. Clamp01
		// makes sure the exact test against 1.0 below is eventually met.
		float load = Mathf.Clamp01((Time.time - m_stateTime) / m_loadTime);

		AnimatorProxy animator = Animator;
		animator.SetFloat(Animator.StringToHash("Load"), load);

		if (load == 1.0f)
		{
			SetWait();
		}
	}

	private void ProcessWait()
	{
		if ((Time.time - m_stateTime) >= m_waitTime)
		{
			SetAttack();
		}
	}

	private void OnSpawnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		SetIdle();
	}

	private void OnAttackAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		SetIdle();
	}

	private void OnHitAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		SetIdle();
	}

	private void ShowIndicator()
	{
		// The flag makes showing and hiding repeatable without side effects, so the ranged effect
		// starts or stops only once per change.
		if (m_showingIndicator == false)
		{
			m_showingIndicator = true;

			Model model = ModelUtils.GetModel(this);
			EffectSet effectSet = EffectUtils.GetEffectSet(this);
			CombatUtils.StartRangedEffect(effectSet, model, false);
		}
	}

	private void HideIndicator()
	{
		if (m_showingIndicator == true)
		{
			m_showingIndicator = false;

			Model model = ModelUtils.GetModel(this);
			EffectSet effectSet = EffectUtils.GetEffectSet(this);
			CombatUtils.StopRangedEffect(effectSet, model, false);
		}
	}
}
