/*
 * Unlocks once a chance card, a pendulum and a dice roll have each succeeded during an encounter
 * whose card matches m_card. Each task's completion event sets its own flag, and each newly set
 * flag runs CheckCompletion, which needs all three. The flags live only in fields and are cleared
 * whenever an encounter ends, so all three successes must fall within one encounter.
 */
using UnityEngine;

public class Achievement_Gamester : Achievement
{
	[SerializeField]
	private CardLink m_card;

	private bool m_chance;
	private bool m_pendulum;
	private bool m_dice;

	public override void Load()
	{
		base.Load();

		ChanceCardTask.OnCompleted += OnChanceCompleted;
		PendulumTask.OnCompleted += OnPendulumCompleted;
		DiceRollTask.OnCompleted += OnDiceCompleted;

		Encounter.OnEncounterEnd += OnEncounterCompleted;
	}

	public override void Unload()
	{
		ChanceCardTask.OnCompleted -= OnChanceCompleted;
		PendulumTask.OnCompleted -= OnPendulumCompleted;
		DiceRollTask.OnCompleted -= OnDiceCompleted;

		Encounter.OnEncounterEnd -= OnEncounterCompleted;

		base.Unload();
	}

	protected override void CheckCompletion()
	{
		if (m_chance && m_pendulum && m_dice)
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}

	private bool CheckEncounterCard()
	{
		Encounter encounter = Encounter.Instance;
		// False when no encounter is active or it has no card, so tasks outside a matching
		// encounter never count.
		return encounter != null && encounter.Card != null && encounter.Card.AssetGuid == m_card.AssetGuid;
	}

	private void OnChanceCompleted(ChanceCardTask a_task)
	{
		var result = a_task.Result as ChanceCard;
		if (m_chance == false && result != null)
		{
			if (result.ChanceType == ChanceType.Unknown || result.ChanceType == ChanceType.Success)
			{
				if (CheckEncounterCard())
				{
					m_chance = true;
					CheckCompletion();
				}
			}
		}
	}

	private void OnPendulumCompleted(PendulumTask a_task)
	{
		if (m_pendulum == false)
		{
			if (a_task.Result == ChanceType.Unknown || a_task.Result == ChanceType.Success)
			{
				if (CheckEncounterCard())
				{
					m_pendulum = true;
					CheckCompletion();
				}
			}
		}
	}

	private void OnDiceCompleted(DiceRollTask a_task)
	{
		if (m_dice == false)
		{
			if (a_task.ReachedTarget && CheckEncounterCard())
			{
				m_dice = true;
				CheckCompletion();
			}
		}
	}

	/// <summary>
	/// Ending any encounter, matching or not, wipes partial progress.
	/// </summary>
	private void OnEncounterCompleted(Encounter a_encounter)
	{
		m_chance = false;
		m_pendulum = false;
		m_dice = false;
	}
}
