/*
 * Unlocks when the challenge card m_card is completed successfully. CheckCompletion uses the
 * card's recorded completion count, so a completion made before loading still counts.
 */
using UnityEngine;

public class Achievement_ChallengeComplete : Achievement
{
    [SerializeField]
    private CardLink m_card;

    public override void Load()
    {
        base.Load();
        ChallengeManager.OnChallengeCompleted += OnChallengeComplete;
    }

    public override void Unload()
    {
        ChallengeManager.OnChallengeCompleted -= OnChallengeComplete;
        base.Unload();
    }

    protected override void CheckCompletion()
    {
        ChallengeCard card = m_card.Resolve() as ChallengeCard;
        if (!((Object)card != (Object)null) || card.GetTimesCompleted() <= 0)
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }

    private void OnChallengeComplete(Challenge a_challenge)
    {
        // Both Success and SuccessToken count as a successful finish.
        bool succeeded = a_challenge.Status == Challenge.StatusType.Success || a_challenge.Status == Challenge.StatusType.SuccessToken;
        if (!(succeeded && a_challenge.Card.AssetGuid == m_card.AssetGuid))
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
