using ParadoxNotion.Design;

/// <summary>
/// checks whether player is playing a certain challenge
/// </summary>
[Name("Challenge")]
[Category("Card")]
public class ConditionTaskChallengeCard : ConditionTaskCard
{
    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
        // With no active challenge there is nothing being attempted.
        if (Challenge.Instance == null)
            return false;

        ChallengeCard challengecard = Card as ChallengeCard;
        if (challengecard == null)
            return false;

        if (challengecard.ChallengePrefab == null)
            return false;

        // Compares ids with the running challenge, so a card for a different challenge fails even
        // while a challenge is active.
        if (Challenge.Instance.Id != challengecard.ChallengePrefab.Id)
            return false;

        return true;
    }

    /// <summary>
    /// info
    /// </summary>
    protected override string info
    {
        get
        {
            ChallengeCard challengecard = Card as ChallengeCard;
            // The editor label flags an agent that is not a challenge card.
            if (challengecard == null)
                return "<b>*SPECIFY CHALLENGE CARD*</b>";

            return "Player is attempting " + challengecard.CardData.Id;
        }
    }

    #endregion
}
