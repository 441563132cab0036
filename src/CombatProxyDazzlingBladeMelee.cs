/*
 * Chooses one melee-mode AI target, applies effects to it, then disengages at once. Candidates
 * from the combat manager's target list are shuffled and filtered by IsTarget. One the source can
 * attack beats one it cannot, and among equals the nearest wins. Shuffling breaks exact distance
 * ties. If none qualifies, nothing is applied.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatProxyDazzlingBladeMelee : CombatProxy
{
	protected override void OnEngage()
	{
		Targetable source = Effect.Source;
		List<Targetable> targets = new List<Targetable>(CombatManager.Instance.Targets);
		ListExtensions.Shuffle(targets);
		Targetable bestTarget = null;
		float bestDistance = float.MaxValue;
		bool bestCanAttack = false;
		for (int i = 0; i < targets.Count; i++)
		{
			Targetable candidate = targets[i];
			if (!IsTarget(candidate))
			{
				continue;
			}
			AIController aiController = candidate.GetComponent<AIController>();
			if (!(aiController == null) && aiController.Mode == AIMode.Melee)
			{
				float distance = source.Distance(candidate);
				// Polite combatants are never counted as attackable.
				bool canAttack = !aiController.PoliteCombat && AIManager.Instance.CanCombatantAttack(source, aiController);
				if (bestTarget == null || (!bestCanAttack && canAttack) || (bestCanAttack == canAttack && distance < bestDistance))
				{
					bestTarget = candidate;
					bestDistance = distance;
					bestCanAttack = canAttack;
				}
			}
		}
		if (bestTarget != null)
		{
			ApplyEffects(new CombatTarget(bestTarget), base.transform);
		}
		Disengage();
	}
}
