/*
 * Unlocks when the configured challenge ends with a total run score of at least m_score. If
 * companion cards are listed, the player must also have one of them.
 */
using System.Linq;
using UnityEngine;

public class Achievement_EndlessPoints : Achievement
{
    [SerializeField]
    private int m_score;
    [SerializeField]
    private CardLink m_challengeCard;
    [SerializeField]
    private CardLink[] m_companionCards;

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
        ChallengeCard card = m_challengeCard.Resolve() as ChallengeCard;
        // The challenge matches when the resolved card's prefab id equals the completed
        // challenge's id. An empty m_companionCards array skips the companion test entirely. A
        // non-empty array requires a companion card whose asset id is in the list, so having no
        // companion fails.
        if (!((Object)card != (Object)null) || !(card.ChallengePrefab.Id == a_challenge.Id) || ScoreUtils.CalculateTotal(Player.Instance.RunScore) < m_score || (m_companionCards.Length != 0 && (!((Object)Player.Instance.CompanionCard != (Object)null) || !Enumerable.Any<CardLink>((System.Collections.Generic.IEnumerable<CardLink>)m_companionCards, 
        (CardLink c) => c.Id == Player.Instance.CompanionCard.AssetId))))
            return;
        AchievementManager.Instance.UnlockAchievement(this);
    }
}
