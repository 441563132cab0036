/*
 * Narrows the silver count to gold: a card counts only with a gold token in the profile, and a
 * live completion only with the token success status.
 */
using Fentera.Data;
using UnityEngine;

public class Achievement_XChallengesGold : Achievement_XChallengesSilver
{
    protected override bool CheckCard(ChallengeCard a_challengeCard, ProfileData a_profile)
    {
        return a_challengeCard.HasGoldToken(a_profile);
    }

    protected override bool CheckStatus(Challenge a_challenge)
    {
        Challenge.StatusType status = a_challenge.Status;
        return (status == Challenge.StatusType.SuccessToken);
    }
}
