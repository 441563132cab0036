/*
 * Adds one to the inherited Count whenever a combat encounter completes while CombatStats reports
 * PlayerTotalDamage at zero or below.
 */
using UnityEngine;

public class Achievement_Ninja : Achievement_TransientCount
{
	public override void Load()
	{
		base.Load();

		CombatEncounter.OnComplete += OnCombatCompleted;
	}

	public override void Unload()
	{
		CombatEncounter.OnComplete -= OnCombatCompleted;

		base.Unload();
	}

	private void OnCombatCompleted(CombatEncounter a_combatEncounter)
	{
		if (CombatStats.Instance.PlayerTotalDamage <= 0.0f)
		{
			Count++;
		}
	}
}
