/*
 * Unlocks when the challenge whose card matches m_challengeCard ends in Success or SuccessToken
 * while the player's companion is at full health.
 */
using UnityEngine;

public class Achievement_StuffedPotato : Achievement
{
	[SerializeField]
	private CardLink m_challengeCard;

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
				CompanionCard companionCard = Player.Instance.CompanionCard;
				// Health must equal the max health value exactly, so even a fraction below max
				// fails; no companion means no unlock.
				if (companionCard != null && companionCard.Stats.Health.Get() == companionCard.Stats.MaxHealth.Get().Value)
				{
					AchievementManager.Instance.UnlockAchievement(this);
				}
			}
		}
	}
}
