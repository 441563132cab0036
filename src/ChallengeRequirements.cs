/*
 * Defines challenge requirements that share one shape. Check decides whether a challenge may be
 * played, given its set and the saved challenge data. RequirementText and RequirementParams supply
 * the message shown when it may not. The four kinds test add-on unlock state, the challenge's
 * story flag, the companion types in the player's deck, and a count of completed challenges. The
 * add-on requirement keeps state from its last Check call, so its text and parameters describe the
 * most recently checked challenge and should be read after Check.
 */
using Fentera.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AddonRequirement : MonoBehaviour, IChallengeRequirement
{
    /// <summary>
    /// Both fields are assigned only inside Check and keep the values from the last challenge
    /// checked.
    /// </summary>
    private AddonSet m_addonSet;
    private Addon m_challengeAddon;

    public AddonSet Addon
    {
        get { return m_addonSet; }
    }

    private void GetAddonSet()
    {
    }

    public bool HasPurchased()
    {
        return m_addonSet != null && m_addonSet.IsUnlocked;
    }

    public bool Check(ChallengeSet a_challengeSet, Challenge a_challenge, List<ChallengeData> a_challengeData)
    {
        // Finds the card by comparing challenge ids across the whole set's flattened card list.
        ChallengeCard challengeCard = a_challengeSet.ChallengeCardPrefabs.FirstOrDefault(c => c.ChallengePrefab.Id == a_challenge.Id);
        if (challengeCard != null)
        {
            AddonContent addon = challengeCard.GetComponent<AddonContent>();
            // Only cards that carry add-on content with at least one parent set can pass; any
            // other card fails.
            if (addon != null && addon.Parent != null && addon.Parent.ParentSets.Count > 0)
            {
                m_challengeAddon = addon.Parent;

                // Only the first parent set is used, and it supplies the name shown in the
                // message.
                AddonSetLink set = addon.Parent.ParentSets.First();
                if (set.IsNull == false)
                {
                    m_addonSet = set.Resolve();
                }
                // To pass, the content must be unlocked and the current profile must meet the
                // add-on's own requirements.
                return addon.IsUnlocked() && addon.HasMetRequirements(ProfileManager.Instance.Profile);
            }
        }
        return false;
    }
    public object[] RequirementParams
    {
        get
        {
            if (m_addonSet != null)
            {
                // If the add-on set is owned but its unlock rule is unmet, the parameter names
                // that rule, either the specific challenge's title or the required count;
                // otherwise it names the add-on set.
                if (m_addonSet.IsUnlocked && m_challengeAddon.HasMetRequirements(ProfileManager.Instance.Profile) == false)
                {
                    switch (m_challengeAddon.RequirementType)
                    {
                        case global::Addon.UnlockRequirement.SpecificChallenge:
                            Card card = m_challengeAddon.SpecificChallenge;
                            return new object[] {
                                new StringReaderParam(card.Title, card.StringLibrary)
                            };
                        case global::Addon.UnlockRequirement.NumberOfChallenges:
                            return new object[] {
                                new StringParam(m_challengeAddon.NumberOfChallengesRequirement.ToString())
                            };
                    }
                }
                return new object[] {
                    new StringReaderParam(m_addonSet.Title, m_addonSet.StringLibrary)
                };
            }
            return null;
        }
    }

    public IStringLibraryReader RequirementText
    {
        get
        {
            // Chooses among the same cases as RequirementParams; before any successful Check it
            // falls back to the DLC message.
            if (m_addonSet != null && m_challengeAddon != null)
            {
                if (m_addonSet.IsUnlocked && m_challengeAddon.HasMetRequirements(ProfileManager.Instance.Profile) == false)
                {
                    switch (m_challengeAddon.RequirementType)
                    {
                        case global::Addon.UnlockRequirement.SpecificChallenge:
                            return UIStrings.Instance.SpecificChallengeRequirement;
                        case global::Addon.UnlockRequirement.NumberOfChallenges:
                            return UIStrings.Instance.EndlessModeChallengeRequirement;
                    }
                }
            }
            return UIStrings.Instance.DLCRequirement;
        }
    }

    public StringLibrary RequirementTextStringLibrary
    {
        get
        {
            return UIManager.StringLibrary;
        }
    }
}

public class ChallengeStoryRequirement : IChallengeRequirement
{
    public bool Check(ChallengeSet a_challengeSet, Challenge a_challenge, List<ChallengeData> a_challengeData)
    {
        // Fails for any challenge whose data is not flagged as story.
        if (a_challenge.Data.Story == false)
        {
            return false;
        }
        return true;
    }

    public IStringLibraryReader RequirementText
    {
        get { return UIStrings.Instance.ChallengeNonStoryRequirement; }
    }

    public StringLibrary RequirementTextStringLibrary
    {
        get
        {
            return UIManager.StringLibrary;
        }
    }

    /// <summary>
    /// Never assigned in this class, so it reads as null.
    /// </summary>
    public object[] RequirementParams { get; private set; }
}

public class CompanionTypeChallengeRequirement : MonoBehaviour, IChallengeRequirement
{
    [SerializeField]
    private CompanionType m_companionTypes;
    [SerializeField]
    private StringLink m_requirementText;

    public bool Check(ChallengeSet a_challengeSet, Challenge a_challenge, List<ChallengeData> a_challengeData)
    {
        // Combines the type masks of every companion card in the player's deck with bitwise OR;
        // other cards are skipped.
        CompanionType companionTypes = CompanionType.None;
        var cards = Player.Instance.DeckCardSet.Cards;
        for (int i = 0; i < cards.Count; ++i)
        {
            CompanionCard companionCard = cards[i] as CompanionCard;
            if (companionCard != null)
            {
                companionTypes |= companionCard.CompanionTypeMask;
            }
        }

        // Every required flag must be present: for example, required A|B with deck A|C gives
        // (A|C)&(A|B) = A, which is not A|B, so the check fails. An empty required mask always
        // passes.
        return (companionTypes & m_companionTypes) == m_companionTypes;
    }

    public IStringLibraryReader RequirementText
    {
        get { return m_requirementText; }
    }

    public StringLibrary RequirementTextStringLibrary
    {
        get
        {
            return UIManager.StringLibrary;
        }
    }

    public object[] RequirementParams { get; private set; }
}

public class CompletedCampaignChallengeRequirement : MonoBehaviour, IChallengeRequirement
{
    [SerializeField]
    private int m_numberOfChallengesReq;

    public bool Check(ChallengeSet a_challengeSet, Challenge a_challenge, List<ChallengeData> a_challengeData)
    {
        // Counts every saved entry with at least one completion, and the set argument plays no
        // part. For example, a requirement of 3 with entries completed 2, 0 and 1 times counts 2
        // and fails.
        int count = a_challengeData.Count(c => c.TimesCompleted > 0);
        return count >= m_numberOfChallengesReq;
    }

    public IStringLibraryReader RequirementText
    {
        get { return UIStrings.Instance.EndlessModeChallengeRequirement; }
    }

    public StringLibrary RequirementTextStringLibrary
    {
        get
        {
            return UIManager.StringLibrary;
        }
    }

    public object[] RequirementParams
    {
        get
        {
            // Supplies the required count as text for the message.
            return new object[]
            {
                                new StringParam(m_numberOfChallengesReq.ToString())
            };
        }
    }
}
