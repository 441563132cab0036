using System.Collections.Generic;

// A condition a challenge must meet before it can be played, and the text that says what is missing.
public interface IChallengeRequirement
{
    bool Check(ChallengeSet a_challengeSet, Challenge a_challenge, List<Fentera.Data.ChallengeData> a_challengeData);

    IStringLibraryReader RequirementText { get; }

    StringLibrary RequirementTextStringLibrary { get; }

    object[] RequirementParams { get; }
}
