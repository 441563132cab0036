using System.Collections.Generic;

// A challenge can be played once a tier that holds it is unlocked.
public class TierChallengeRequirement : IChallengeRequirement
{
    public bool Check(ChallengeSet a_challengeSet, Challenge a_challenge, List<Fentera.Data.ChallengeData> a_challengeData)
    {
        // The unlock rule belongs to the challenge set; this only forwards to it.
        return a_challengeSet.IsChallengeUnlocked(a_challenge, a_challengeData);
    }

    public IStringLibraryReader RequirementText
    {
        get { return UIStrings.Instance.ChallengeTierRequirement; }
    }

    public StringLibrary RequirementTextStringLibrary
    {
        get
        {
            return UIManager.StringLibrary;
        }
    }

    /// <summary>
    /// Never assigned here, so it stays null and the requirement text gets no parameters.
    /// </summary>
    public object[] RequirementParams { get; private set; }
}
