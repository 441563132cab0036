/*
 * Unlocks when the challenge whose card matches m_challengeCard ends in Success or SuccessToken
 * while the player holds at least m_targetCount gold, 200 by default.
 */
using UnityEngine;

public class Achievement_MoneyBags : Achievement
{
	[SerializeField]
	private CardLink m_challengeCard;

	[SerializeField]
	private int m_targetCount = 200;

	public override void Load()
	{
		base.Load();

		ChallengeManager.OnChallengeCompleted += OnChallengeCompleted;
	}

	public override void Unload()
	{
		ChallengeManager.OnChallengeCompleted -= OnChallengeCompleted;

		base.Unload();
	}

	private void OnChallengeCompleted(Challenge a_challenge)
	{
		if (a_challenge.Status == Challenge.StatusType.Success || a_challenge.Status == Challenge.StatusType.SuccessToken)
		{
			if (a_challenge.Card.AssetId == m_challengeCard.Id)
			{
				// Gold is read only at completion time, so having held 200 earlier does not count.
				if (Player.Instance.Gold.Get() >= m_targetCount)
				{
					AchievementManager.Instance.UnlockAchievement(this);
				}
			}
		}
	}
}
