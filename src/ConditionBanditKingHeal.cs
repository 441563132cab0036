/*
 * True if any targetable on the context's team within m_range has a health ratio below
 * m_healthThreshold and is an Empire AI below Boss power.
 */
using UnityEngine;

public class ConditionBanditKingHeal : Condition
{
	[SerializeField] private BehaviourUtils.Context m_context;
	[SerializeField] private float m_range = 8.0f;
	[SerializeField] private float m_healthThreshold = 0.75f;

	/// <summary>
	/// Reports a high cost because each check runs a radius query over targetables.
	/// </summary>
	public override int CheckCost
	{
		get { return 50; }
	}

	public override bool Check()
	{
		Targetable bankditKing = BehaviourUtils.GetContextTargetable(this, m_context);
		if (ReferenceEquals(bankditKing, null))
		{
			return false;
		}

		BetterList<Targetable> targetables = bankditKing.EnumerateWithinRadius(m_range, bankditKing.Team);
		for (int i = 0; i < targetables.size; i++)
		{
			Targetable target = targetables[i];
			Destroyable destroyable = target.Destroyable;
			// Example: with a threshold of 0.75, an ally at 0.6 health passes this step, while one
			// at 0.8 is skipped.
			if (destroyable != null && destroyable.HealthRatio < m_healthThreshold)
			{
				AIController aiController = target.AIController;
				if (aiController != null && aiController.CreatureType == CreatureType.Empire && aiController.Power < AIController.PowerLevel.Boss)
				{
					return true;
				}
			}
		}

		return false;
	}
}
