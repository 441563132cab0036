/*
 * Unlocks the first time a chance card task yields a chance card of type Unknown while the current
 * encounter's card matches m_card; no progress is kept between attempts.
 */
using UnityEngine;

public class Achievement_Miracle : Achievement
{
	[SerializeField]
	private CardLink m_card;

	public override void Load()
	{
		base.Load();

		ChanceCardTask.OnCompleted += OnChanceCompleted;
	}

	public override void Unload()
	{
		ChanceCardTask.OnCompleted -= OnChanceCompleted;

		base.Unload();
	}

	private bool CheckEncounterCard()
	{
		Encounter encounter = Encounter.Instance;
		// False when there is no encounter or the encounter has no card.
		return encounter != null && encounter.Card != null && encounter.Card.AssetGuid == m_card.AssetGuid;
	}

	private void OnChanceCompleted(ChanceCardTask a_task)
	{
		var result = a_task.Result as ChanceCard;
		if (result != null && result.ChanceType == ChanceType.Unknown && CheckEncounterCard())
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}
}
