/*
 * Unlocks once the optional trials completed across the challenge reach m_num. The total adds the
 * count of each finished adventure in the current challenge's tracking data. When a trial has just
 * succeeded, it also adds the count of the adventure still in progress.
 */
using Fentera;
using Fentera.Data;
using UnityEngine;

public class Achievement_OptionalTrialsCompleted : Achievement
{
	[SerializeField]
	private int m_num;

	public override void Load()
	{
		base.Load();

		Adventure.OnOptionalTrialProgressUpdated += OnOptionalTrialProgressUpdated;
	}

	public override void Unload()
	{
		Adventure.OnOptionalTrialProgressUpdated -= OnOptionalTrialProgressUpdated;

		base.Unload();
	}

	protected override void CheckCompletion()
	{
		// No adventure is passed here, so only adventures already recorded as completed
		// contribute.
		CheckTrialCompletion(null);
	}

	private void OnOptionalTrialProgressUpdated(Adventure a_adventure, Trial a_trial)
	{
		if (a_trial.Status == Trial.StatusType.Success)
		{
			CheckTrialCompletion(a_adventure);
		}
	}

	private void CheckTrialCompletion(Adventure a_adventure)
	{
		int optionalTrialsCompleted = 0;

		Challenge challenge = Challenge.Instance;
		if (challenge != null)
		{
			for (int i = 0; i < challenge.AdventuresTrackingData.CompletedAdventures.Count; i++)
			{
				AdventureTrackingData adventureTrackingData = challenge.AdventuresTrackingData.CompletedAdventures[i];
				optionalTrialsCompleted += adventureTrackingData.CompletedOptionalTrialsCount;
			}
		}

		// Example: finished adventures with 2 and 1 plus a current one with 1 give 4, enough for
		// an m_num of 4.
		if (a_adventure != null)
		{
			optionalTrialsCompleted += a_adventure.TrackingData.CompletedOptionalTrialsCount;
		}

		if (optionalTrialsCompleted >= m_num)
		{
			AchievementManager.Instance.UnlockAchievement(this);
		}
	}
}
