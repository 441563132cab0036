/*
 * Unlocks when the configured card's challenge ends in either success status while the player
 * carries no curses, checked on each completed challenge while loaded.
 */
using UnityEngine;

public class Achievement_Unburdened : Achievement
{
    [SerializeField] CardLink m_challengeCard = null;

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

    private void OnChallengeCompleted(Challenge challenge)
    {
        Challenge.StatusType status = challenge.Status;
        if (status == Challenge.StatusType.Success || status == Challenge.StatusType.SuccessToken)
        {
            // Compares the challenge card's asset id with the link's id.
            if (challenge.Card.AssetId == m_challengeCard.Id)
            {
                if (Player.Instance.ModifiersData.Curses.Count == 0)
                {
                    AchievementManager.Instance.UnlockAchievement(this);
                }
            }
        }
    }
}
