using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// checks how many times the player has completed a certain challenge
/// </summary>
[Name("Challenge Times Completed")]
[Category("Card")]
public class ConditionTaskChallengeTimesCompleted : ConditionTaskCard
{
    /// <summary>
    /// number of times the challenge must have been completed
    /// </summary>
    [UnityEngine.SerializeField, UnityEngine.HideInInspector] public BBParameter<int> m_numTimes = 1;

    #region Protected Methods

    /// <summary>
    /// called to test whether condition is met
    /// </summary>
    protected override bool OnCheck()
    {
		// An active challenge is required, even though the count itself comes from the profile.
		if (Challenge.Instance == null)
			return false;

        ChallengeCard challengecard = Card as ChallengeCard;
        if (challengecard == null)
            return false;

        if (challengecard.ChallengePrefab == null)
            return false;

        System.Collections.Generic.List<Fentera.Data.ChallengeData> challenges = ProfileManager.Instance.Profile.ChallengeData;
        for (int i = 0; i < challenges.Count; ++i)
        {
            Fentera.Data.ChallengeData data = challenges[i];
            // The first profile entry with a matching id decides. A challenge with no entry fails,
            // even when m_numTimes is 0.
            if (data.Id == challengecard.ChallengePrefab.Data.Id)
            {
                // Inclusive. With m_numTimes 1, a single completion is enough.
                return data.TimesCompleted >= m_numTimes.value;
            }
        }
        return false;
    }

    /// <summary>
    /// info
    /// </summary>
    protected override string info
    {
        get
        {
            ChallengeCard challengecard = Card as ChallengeCard;
            if (challengecard == null)
                return "<b>*SPECIFY CHALLENGE CARD*</b>";

            return "Player has completed " + challengecard.CardData.Id + " at least " + m_numTimes + " times";
        }
    }

    #endregion
}
