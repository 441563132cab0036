/*
 * Contributes a single challenge card to a profile. Adding it appends a ChallengeData record,
 * reusing a previously removed record when one matches so its earlier attempt and completion
 * counts return.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fentera.Data;

public class ChallengeAddon : Addon 
{
    [SerializeField] [AssetLinkType(typeof(ChallengeCard))]
    private CardLink m_challengeCard;

    public ChallengeAddon()
    {

    }

    public override IEnumerable<Card> StartingCards
    {
        // Yields exactly one element, the resolved card.
        get { yield return m_challengeCard.Resolve(); }
    }

    public ChallengeCard ChallengeCard
    {
        get { return m_challengeCard.Resolve() as ChallengeCard;  }
    }

    public override bool HasBeenAdded(ProfileData a_data)
    {
        // An empty challenge list always means not added.
        if (a_data.ChallengeData.Count > 0)
        {
            ChallengeData challengeData = a_data.ChallengeData.FirstOrDefault(c => c.Id == m_challengeCard.Id);
            return challengeData != null;
        }

        return false;
    }

    public override bool AddToProfile(ProfileData a_data)
    {
        if(HasMetRequirements(a_data))
        {
            ChallengeCard challengeCard = m_challengeCard.Resolve() as ChallengeCard;
            ChallengeData challengeData = FindChallengeData(a_data, challengeCard);
            a_data.ChallengeData.Add(challengeData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A removed record is returned as is and is not taken out of RemovedChallengeData; otherwise a
    /// fresh record is built from the prefab data with zero attempts and completions.
    /// </summary>
    private static ChallengeData FindChallengeData(ProfileData a_data, ChallengeCard a_card)
    {
        foreach(ChallengeData removedChallenge in a_data.RemovedChallengeData)
        {
            if (removedChallenge.Id == a_card.ChallengePrefab.Data.Id) return removedChallenge;
        }
        ChallengeData result = new ChallengeData(a_card.ChallengePrefab.Data);
        result.TimesAttempted = 0;
        result.TimesCompleted = 0;
        return result;
    }
}
