/*
 * Unlocks when the current challenge has at least m_adventuresComplete completed adventures and at
 * most m_refusedTrials refused optional trials, rechecked at the end of every adventure.
 */
using UnityEngine;

public class Achievement_RefusedTrials : Achievement {

	[SerializeField]
	private int m_refusedTrials = 0;

	[SerializeField]
	private int m_adventuresComplete = 0;

	public override void Load()
	{
		base.Load();

		Adventure.OnAdventureEnd += OnAdventureEnd;
	}

	public override void Unload()
	{
		base.Unload();

		Adventure.OnAdventureEnd -= OnAdventureEnd;
	}

	protected override void CheckCompletion()
	{
		Challenge challenge = Challenge.Instance;

		if(challenge != null)
		{
			var data = challenge.AdventuresTrackingData;
			// With both fields at their default of 0, any challenge with no refused optional
			// trials qualifies.
			if (challenge.AdventuresTrackingData.CompletedAdventures.Count >= m_adventuresComplete &&
				data.RefusedOptionalTrials <= m_refusedTrials)
			{
				AchievementManager.Instance.UnlockAchievement(this);
			}
		}

	}

	private void OnAdventureEnd(Adventure adventure)
	{
		CheckCompletion();
	}
}
