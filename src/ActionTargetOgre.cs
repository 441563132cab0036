/*
 * Chooses a target for an AI actor each time it is processed. While the level is in play, it
 * prefers a reachable dead combatant within feast range if the feast action allows it, and
 * otherwise the nearest attackable enemy within sight. The result, and whether attacking is
 * allowed, go to the actor's AIController; Complete clears the target.
 */
using Fentera;
using Fentera.Cameras;
using UnityEngine;
using UnityEngine.AI;

public class ActionTargetOgre : Action
{
	private AIController Controller => Actor.GetComponent<AIController>();
	private Targetable Targetable => Actor.GetComponent<Targetable>();
	private NavMeshAgent NavMeshAgent => Actor.GetComponent<NavMeshAgent>();

	[SerializeField]
	private ActionFeastOgre m_feastAction;
	[SerializeField]
	private float m_feastRange = 10f;
	private NavMeshPath m_path;

	protected override void Awake()
	{
		base.Awake();

		m_path = new NavMeshPath();
	}

	public override bool Process()
	{
		if (!base.Process())
			return false;

		// Stays null outside the play state, so the controller's target is cleared there.
		Targetable target = null;

		if (Game.Instance.ActiveGameState is GameState_Level_Play)
		{
			bool feastCheck = m_feastAction.Check();
			if (feastCheck)
				target = FindFeastTarget();

			// Falls back to a combat target both when feasting is not allowed and when no feast
			// target qualifies.
			if (!feastCheck || target == null)
				target = FindCombatTarget();
		}

		AIController controller = Controller;
		controller.Target = target;
		// Attacking is held off while an ActionHit is running on the actor.
		controller.CanAttackTarget = Actor.GetRunningAction<ActionHit>() == null;

		return true;
	}

	public override void Complete()
	{
		Controller.Target = null;
		base.Complete();
	}

	private Targetable FindFeastTarget()
	{
		Targetable targetable = Targetable;
		AIController aiController = Controller;
		NavMeshAgent navMeshAgent = NavMeshAgent;

		Targetable bestTarget = null;
		float bestDistance = float.MaxValue;

		// Only dead combatants with a Controller, closer than m_feastRange and attackable per
		// AIManager, are kept; the fixed 100 radius caps the search whatever m_feastRange is.
		BetterList<Targetable> targets = targetable.EnumerateWithinRadius(100f, TeamType.All);
		for (int i = 0; i < targets.size; ++i)
		{
			Targetable checkTargetable = targets[i];

			Destroyable destroyable = checkTargetable.GetComponent<Destroyable>();
			if (destroyable == null || destroyable.IsDead == false)
				continue;

			Controller controller = checkTargetable.GetComponent<Controller>();
			if (controller == null)
				continue;

			float distance = targetable.Distance(checkTargetable);
			if (distance >= m_feastRange)
				continue;

			if (AIManager.Instance.CanCombatantAttack(checkTargetable, aiController) == false)
				continue;

			// A path is computed only for candidates closer than the current best, and one without
			// a complete path leaves the best unchanged, so a farther reachable one can still win.
			if (bestTarget == null || distance < bestDistance)
			{
				if (navMeshAgent.CalculatePath(checkTargetable.transform.position, m_path))
				{
					if (m_path.status == NavMeshPathStatus.PathComplete)
					{
						bestTarget = checkTargetable;
						bestDistance = distance;
					}
				}
			}
		}

		return bestTarget;
	}

	private Targetable FindCombatTarget()
	{
		Targetable targetable = Targetable;
		AIController aiController = Controller;
		Targetable currentTarget = aiController.Target;

		Targetable bestTarget = null;
		float bestDistance = float.MaxValue;

		BetterList<Targetable> targets = targetable.EnumerateWithinRadius(aiController.SightRange + aiController.SightRangeHysteresis, targetable.GetOppositeTeam());
		for (int i = 0; i < targets.size; ++i)
		{
			Targetable checkTargetable = targets[i];
			if (targetable.CanAttack(checkTargetable) == false)
				continue;

			if (checkTargetable.IgnoreTargeting)
				continue;

			float distance = targetable.Distance(checkTargetable);
			// New targets must be inside SightRange, but the current one stays eligible out to
			// SightRange plus SightRangeHysteresis; with 10 and 2, a new enemy at 11 is skipped
			// while the current one at 11 is kept.
			if (distance >= aiController.SightRange && checkTargetable != currentTarget)
				continue;

			// The first candidate is always taken; a later one replaces it only if closer and its
			// Team value is not lower, so the result can depend on enumeration order.
			if (bestTarget == null || (distance < bestDistance && checkTargetable.Team >= bestTarget.Team))
			{
				bestTarget = checkTargetable;
				bestDistance = distance;
			}
		}

		return bestTarget;
	}
}
