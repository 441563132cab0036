/*
 * Runs a multi-strike blink attack for an AI actor. Begin halts navigation, hooks animator events
 * and root motion, and sets the strike count. Each "next_attack" animation event hides the actor.
 * After a delay, the Teleport coroutine either places the actor beside a chosen target with an
 * attack trigger, or, once strikes run out, returns it to its starting pose with the out
 * animation. "hit" events apply combat effects once per strike, and leaving the out state calls
 * Complete, which restores the agent, unhooks the delegates and resets per-use state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class ActionMeleeThrall : Fentera.Action, IActionAICombat, ICombatEffectContainer
{
	[SerializeField]
	private float m_idealSeparation = 1f;

	[SerializeField]
	private string m_animationTag = "Blitz";

	[SerializeField]
	private string m_animationIn = "BlitzIn";

	[SerializeField]
	private string m_animationAttack = "BlitzAttack";

	[SerializeField]
	private string m_animationOut = "BlitzOut";

	[SerializeField]
	private string m_disappearEffect = "disappear";

	[SerializeField]
	private string m_reappearEffect = "reappear";

	[SerializeField]
	private string m_disappearAttackEffect = "disappear_attack";

	[SerializeField]
	private string m_reappearAttackEffect = "reappear_attack";

	[SerializeField]
	private int m_standardAttackCount = 3;

	[SerializeField]
	private int m_brimstoneAttackCount = 5;

	[SerializeField]
	private float m_teleportDelay = 0.5f;

	[SerializeField]
	private bool m_isBlockable = true;

	[SerializeField]
	private bool m_isInterceptable = true;

	[SerializeField]
	private CombatSource m_combatSource;

	[SerializeField]
	private Transform m_effects;

	[SerializeField]
	private Transform m_brimstoneEffects;

	/// <summary>
	/// Yaw offsets in degrees, measured from the camera's flattened forward. Teleport tries them in
	/// shuffled order to find a free spot beside the target.
	/// </summary>
	[SerializeField]
	private float[] m_potentialAttackAngles;

	private AIController m_controller;

	private NavMeshAgent m_navMeshAgent;

	private Targetable m_targetable;

	private Targetable m_target;

	/// <summary>
	/// Targets struck during this use, ordered from least to most recently struck. FindNextTarget
	/// moves these to the back so repeats are picked last. Complete clears the list.
	/// </summary>
	private List<Targetable> m_attackTargets = new List<Targetable>();

	private Vector3 m_originPosition;

	private Quaternion m_originRotation;

	private ObstacleAvoidanceType m_navObstacleAvoidanceType;

	/// <summary>
	/// Chooses which array CombatEffects returns during CombatEffect.Apply. It stays Hit except
	/// briefly inside Begin.
	/// </summary>
	private Effect m_appliedEffect;

	private int m_navAvoidancePriority;

	private int m_attacksRemaining;

	/// <summary>
	/// Holds the agent's real base offset while it is sunk to -1000 during a disappearance.
	/// </summary>
	private float m_navBaseOffset;

	/// <summary>
	/// Guards OnReappear so it restores state only once per disappearance, since both Teleport and
	/// Complete call it.
	/// </summary>
	private bool m_hasDisappeared;

	/// <summary>
	/// Limits combat application to one per strike even if several "hit" events fire. Teleport
	/// resets it for each new strike.
	/// </summary>
	private bool m_hasHit;

	private CombatEffect[] m_cachedBrimstoneCombatEffects;

	private CombatEffect[] m_cachedHitCombatEffects;

	private AIController Controller => m_controller;

	private AnimatorProxy Animator => Controller.Animator;

	private NavMeshAgent NavMeshAgent => m_navMeshAgent;

	private Targetable Targetable => m_targetable;

	private bool IsBrimstone
	{
		get
		{
			AI component = ((Component)m_controller).GetComponent<AI>();
			// Any missing link in the component, spawner or card chain yields a standard,
			// non-Brimstone attack.
			return (Object)component != (Object)null && (Object)component.Spawner != (Object)null && (Object)component.Spawner.Card != (Object)null && component.Spawner.Card.Rarity == CardRarity.Brimstone;
		}
	}

	protected override void Start()
	{
		base.Start();
		m_controller = ((Component)Actor).GetComponent<AIController>();
		m_navMeshAgent = ((Component)Actor).GetComponent<NavMeshAgent>();
		m_targetable = ((Component)Actor).GetComponent<Targetable>();
	}

	public override bool Begin()
	{
		if (!base.Begin())
		{
			return false;
		}
		// A counter rather than a flag, balanced by the decrement in Complete.
		m_controller.IgnoreHits++;
		NavMeshAgent navMeshAgent = NavMeshAgent;
		// Targeting the current position and stopping keeps the agent from walking while root
		// motion and teleports move the actor.
		navMeshAgent.SetDestination(((Component)base.Actor).transform.position);
		navMeshAgent.isStopped = true;
		// The original avoidance settings are saved before being overridden so Complete can put
		// them back.
		m_navObstacleAvoidanceType = navMeshAgent.obstacleAvoidanceType;
		m_navAvoidancePriority = navMeshAgent.avoidancePriority;
		navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		navMeshAgent.avoidancePriority = 99;
		AnimatorProxy animator = Animator;
		// Exiting the out state is what ends the action, through OnAnimationOutExit.
		animator.SetStateExitedDelegate(m_animationOut, OnAnimationOutExit);
		animator.Trigger(m_animationIn);
		AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)System.Delegate.Combine(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
		AnimatorMove component = ((Component)animator.Animator).GetComponent<AnimatorMove>();
		component.OnMove = (AnimatorMove.MoveDelegate)System.Delegate.Combine(component.OnMove, new AnimatorMove.MoveDelegate(OnDeltaMove));
		bool isBrimstone = IsBrimstone;
		// The number of teleports that end in an attack, e.g. 3 by default, or 5 for Brimstone
		// spawns.
		m_attacksRemaining = (isBrimstone ? m_brimstoneAttackCount : m_standardAttackCount);
		Transform actorTransform = ActorTransform;
		m_originPosition = actorTransform.position;
		m_originRotation = actorTransform.rotation;
		if (isBrimstone)
		{
			// Switch briefly to Brimstone so CombatEffects yields the brimstone set, applied to
			// this actor itself. Then switch back so later strikes use the hit set.
			m_appliedEffect = Effect.Brimstone;
			CombatEffect.Apply(this, new CombatTarget(m_controller.Targetable), ActorTransform);
			m_appliedEffect = Effect.Hit;
		}
		return true;
	}

	public override bool Process()
	{
		if (!base.Process())
		{
			return false;
		}
		// Sent every frame so animation pacing follows the current attack speed.
		Animator.SetFloat(UnityEngine.Animator.StringToHash("AttackSpeed"), m_controller.CalculateAttackSpeed());
		return true;
	}

	public override void Complete()
	{
		// Runs first so an action ending mid-disappearance leaves the actor visible, with its base
		// offset and indicators restored.
		OnReappear();
		m_controller.IgnoreHits--;
		NavMeshAgent navMeshAgent = NavMeshAgent;
		navMeshAgent.obstacleAvoidanceType = m_navObstacleAvoidanceType;
		navMeshAgent.avoidancePriority = m_navAvoidancePriority;
		AnimatorProxy animator = Animator;
		animator.SetStateExitedDelegate(m_animationOut, null);
		AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
		animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)System.Delegate.Remove(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
		AnimatorMove component = ((Component)animator.Animator).GetComponent<AnimatorMove>();
		component.OnMove = (AnimatorMove.MoveDelegate)System.Delegate.Remove(component.OnMove, new AnimatorMove.MoveDelegate(OnDeltaMove));
		m_attackTargets.Clear();
		m_target = null;
		m_hasHit = false;
		// Cancels a pending Teleport so it cannot move the actor after the action has ended.
		StopAllCoroutines();
		base.Complete();
	}

	private void OnAnimationOutExit(AnimatorStateInfo? a_stateInfo)
	{
		Complete();
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Events from animator states outside the tagged ability are ignored.
		if (!a_animatorEvents.IsEventFromState(m_animationTag, a_animationEvent))
		{
			return;
		}
		string stringParameter = a_animationEvent.stringParameter;
		if (stringParameter != null)
		{
			switch (stringParameter)
			{
			case "hit":
				OnHit();
				break;
			case "next_attack":
				// A "next_attack" raised from the in state counts as the first, which selects the
				// plain disappear effect instead of the attack variant.
				OnNextAttack(a_animatorEvents.IsEventFromState(m_animationIn, a_animationEvent));
				break;
			}
		}
	}

	private void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
	{
		// Only root-motion translation is applied; the rotation delta is discarded.
		ActorTransform.position += a_deltaPosition;
	}

	private void OnHit()
	{
		if (!m_hasHit)
		{
			m_hasHit = true;
			CombatEffect.Apply(this, new CombatTarget(m_target), ActorTransform);
		}
	}

	private void OnNextAttack(bool a_firstAttack)
	{
		OnDisappear(a_firstAttack);
		// StartCoroutine runs Teleport up to its first yield before the decrement below, so
		// Teleport reads the count before it drops. With 3 strikes it sees 3, 2 and 1 (attack),
		// then 0 (return).
		StartCoroutine(Teleport());
		m_attacksRemaining--;
	}

	private void OnDisappear(bool a_firstAttack)
	{
		m_hasDisappeared = true;
		string effect = (a_firstAttack ? m_disappearEffect : m_disappearAttackEffect);
		if (!string.IsNullOrEmpty(effect))
		{
			m_controller.EffectSet.Trigger(effect, m_controller.Model);
		}
		m_targetable.Hidden = true;
		m_navBaseOffset = m_navMeshAgent.baseOffset;
		// Sinks the agent's base offset far below its real value while the actor is hidden;
		// OnReappear restores the saved value.
		m_navMeshAgent.baseOffset = -1000f;
		m_controller.SetIndicatorsVisible(a_visible: false);
	}

	private void OnReappear()
	{
		if (m_hasDisappeared)
		{
			m_hasDisappeared = false;
			m_controller.Targetable.Hidden = false;
			m_navMeshAgent.baseOffset = m_navBaseOffset;
			m_controller.SetIndicatorsVisible(a_visible: true);
			// The attack variant plays when reappearing beside a target, the plain one when
			// returning to the origin.
			string effect = (((Object)m_target == (Object)null) ? m_reappearEffect : m_reappearAttackEffect);
			if (!string.IsNullOrEmpty(effect))
			{
				m_controller.EffectSet.Trigger(effect, m_controller.Model);
			}
		}
	}

	/// <summary>
	/// Narrows candidates in stages: attackable enemies not ignoring targeting, then those whose
	/// position is inside the camera frustum, then those without armor. Each stage falls back to
	/// the previous set when it would be empty. Returns null only when there are no candidates at
	/// all.
	/// </summary>
	private Targetable FindNextTarget()
	{
		List<Targetable> candidates = new List<Targetable>();
		Fentera.Cameras.PlayerCamera instance = Fentera.Cameras.PlayerCamera.Instance;
		Targetable targetable = Targetable;
		BetterList<Targetable> betterList = targetable.EnumerateAll(targetable.GetEnemyTeams());
		int count = betterList.size;
		for (int i = 0; i < count; i++)
		{
			Targetable item = betterList[i];
			if (targetable.CanAttack(item) && !item.IgnoreTargeting)
			{
				candidates.Add(item);
			}
		}
		List<Targetable> visible = new List<Targetable>();
		for (int j = 0; j < candidates.Count; j++)
		{
			Targetable targetable2 = candidates[j];
			// Zero-size bounds test only the target's pivot point against the frustum.
			Bounds bounds = new Bounds(((Component)targetable2).transform.position, Vector3.zero);
			if (instance.IsWithinFrustum(bounds))
			{
				visible.Add(targetable2);
			}
		}
		if (visible.Count == 0)
		{
			visible.AddRange(candidates);
		}
		List<Targetable> unarmoured = new List<Targetable>();
		for (int k = 0; k < visible.Count; k++)
		{
			Targetable targetable3 = visible[k];
			Controller controller = targetable3.Controller;
			if ((Object)controller == (Object)null || controller.Armor.Count == 0)
			{
				unarmoured.Add(targetable3);
			}
		}
		if (unarmoured.Count == 0)
		{
			unarmoured.AddRange(visible);
		}
		// Shuffle, then move each previously struck target to the end, in strike order. E.g.
		// shuffled [B,C,A] with struck [B,A] becomes [C,B,A], so the unstruck C is chosen. If all
		// were struck, the least recently struck comes first.
		if (unarmoured.Count > 1)
		{
			unarmoured.Shuffle();
			for (int l = 0; l < m_attackTargets.Count; l++)
			{
				Targetable targetable4 = m_attackTargets[l];
				int index = unarmoured.IndexOf(targetable4);
				if (index != -1)
				{
					unarmoured.RemoveAt(index);
					unarmoured.Add(targetable4);
				}
			}
		}
		return unarmoured.FirstOrDefault();
	}

	private IEnumerator Teleport()
	{
		// Captured before the delay, so the decrement in OnNextAttack does not affect this
		// strike's decision.
		bool tryAttack = m_attacksRemaining > 0;
		yield return new WaitForSeconds(m_teleportDelay);
		m_target = (tryAttack ? FindNextTarget() : null);
		m_hasHit = false;
		Vector3 teleportPosition;
		Quaternion teleportRotation;
		if ((Object)m_target != (Object)null)
		{
			// Remove then add moves the target to the end of the list, marking it as the most
			// recently struck.
			m_attackTargets.Remove(m_target);
			m_attackTargets.Add(m_target);
			Animator.Trigger(m_animationAttack);
			Transform camera = ((Component)Fentera.Cameras.PlayerCamera.Instance).transform;
			Transform transform = ((Component)m_target).transform;
			Vector3 position = transform.position;
			// If every angle is blocked, the actor lands on the target's own position and
			// rotation.
			teleportPosition = position;
			teleportRotation = transform.rotation;
			Vector3 forward = camera.forward;
			forward.y = 0f;
			forward.Normalize();
			// Flattening the camera forward measures the angles in the horizontal plane relative
			// to the player's view.
			Quaternion originRotation = Quaternion.LookRotation(forward);
			List<float> potentialAttackAngles = new List<float>(m_potentialAttackAngles);
			potentialAttackAngles.Shuffle();
			for (int i = 0; i < potentialAttackAngles.Count; i++)
			{
				float angle = potentialAttackAngles[i];
				Quaternion rotation = originRotation * Quaternion.Euler(0f, angle, 0f);
				Vector3 dir = rotation * Vector3.forward;
				Vector3 endPos = position + dir * m_idealSeparation;
				// NavMesh.Raycast returns true when the path is blocked. The first clear direction
				// wins, and the actor faces back toward the target.
				if (!NavMesh.Raycast(position, endPos, out var _, m_navMeshAgent.areaMask))
				{
					teleportPosition = endPos;
					teleportRotation = Quaternion.LookRotation(-dir);
					break;
				}
			}
		}
		else
		{
			// No strikes remain or no target was found: play the out animation and return to the
			// pose saved in Begin.
			Animator.Trigger(m_animationOut);
			teleportPosition = m_originPosition;
			teleportRotation = m_originRotation;
		}
		m_controller.Teleport(null, teleportPosition, teleportRotation);
		OnReappear();
	}

	public bool IsPolite => false;

	public Targetable Source => Targetable;

	public Model Model => Controller.Model;

	public EffectSet EffectSet => Controller.EffectSet;

	public CombatSourceInfo CombatSourceInfo => CombatUtils.GetCombatSourceInfo(Source, m_combatSource);

	CombatCategory ICombatEffectContainer.Category => CombatCategory.Ability;

	CombatStage ICombatEffectContainer.Stage => CombatStage.Start;

	public bool IsBlockable => m_isBlockable;

	public bool IsInterceptable => m_isInterceptable;

	public bool IgnoreBlock => false;

	/// <summary>
	/// Each array is built lazily from the children of its configured transform, or of this object
	/// when none is set, and cached after the first read.
	/// </summary>
	public CombatEffect[] CombatEffects => m_appliedEffect switch
	{
		Effect.Hit => m_cachedHitCombatEffects ?? (m_cachedHitCombatEffects = ObjectUtils.GetChildren<CombatEffect>(((Object)m_effects != (Object)null) ? m_effects : ((Component)this).transform).ToArray()), 
		Effect.Brimstone => m_cachedBrimstoneCombatEffects ?? (m_cachedBrimstoneCombatEffects = ObjectUtils.GetChildren<CombatEffect>(((Object)m_brimstoneEffects != (Object)null) ? m_brimstoneEffects : ((Component)this).transform).ToArray()), 
		_ => throw new System.NotSupportedException(), 
	};

	private enum Effect
	{
		Hit,
		Brimstone
	}
}
