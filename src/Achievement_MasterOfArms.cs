/*
 * Unlocks when a combat encounter completes with TimeElapsed at most m_duration, 15 by default;
 * the bound is inclusive, so exactly 15 still counts.
 */
using UnityEngine;

public class Achievement_MasterOfArms : Achievement
{
	[SerializeField]
	private float m_duration = 15.0f;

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
		if (a_combatEncounter.TimeElapsed <= m_duration)
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}
}
