/*
 * Progress achievement for completing a required number of challenges from a configured card list.
 * Completed challenge guids are held in a set and saved as a comma-separated string in global stat
 * data under the stat name. A full check merges in the saved set, re-evaluates each listed card
 * against the profile, saves and updates progress; a live completion only adds the card when its
 * status and card qualify. Subclasses override CheckCard and CheckStatus to narrow what counts.
 */
using Fentera.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Achievement_XChallengesSilver : Achievement
{
    [SerializeField] private int m_challengesRequired;
    [SerializeField] private CardLink[] m_cards = null;
    /// <summary>
    /// Unpacking adds to this set rather than replacing it.
    /// </summary>
    private HashSet<string> m_completeChallenges = new HashSet<string>();

    public override bool HasProgress
    {
        get { return true; }
    }

    private string PackedChallenges
    {
        get
        {
            return GlobalStatKeyData.GetString(StatName);
        }
        set
        {
            GlobalStatKeyData.SetString(StatName, value);
        }
    }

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

    protected override void CheckCompletion()
    {
        UnpackChallenges();
        ProfileData profile = ProfileManager.Instance.Profile;
        int cardCount = m_cards.Length;
        for (int i = 0; i < cardCount; i++)
        {
            CardLink card = m_cards[i];
            ChallengeCard challengeCard = card.Resolve() as ChallengeCard;
            if (challengeCard != null)
            {
                if (CheckCard(challengeCard, profile))
                {
                    // Cards that fail the check are removed even if they came from saved data;
                    // cards that do not resolve to a ChallengeCard are left as they are.
                    m_completeChallenges.Add(card.AssetGuid);
                }
                else
                {
                    m_completeChallenges.Remove(card.AssetGuid);
                }
            }
        }

        PackChallenges();
        CheckProgress();
    }

    protected virtual bool CheckCard(ChallengeCard a_challengeCard, ProfileData a_profile)
    {
        return a_challengeCard.TimesCompleted(a_profile) > 0;
    }

    protected virtual bool CheckStatus(Challenge a_challenge)
    {
        Challenge.StatusType status = a_challenge.Status;
        return (status == Challenge.StatusType.Success || status == Challenge.StatusType.SuccessToken);
    }

    private void CheckProgress()
    {
        // E.g. 3 completed guids with 4 required gives a progress of 75.
        Progress = Mathf.FloorToInt((m_completeChallenges.Count / (float)m_challengesRequired) * 100);
        if (m_completeChallenges.Count >= m_challengesRequired)
        {
            AchievementManager.Instance.UnlockAchievement(this);
        }
    }

    private void OnChallengeCompleted(Challenge a_challenge)
    {
        if (CheckStatus(a_challenge))
        {
            // Only challenges whose card is in the configured list count.
            if (m_cards.Any(c => c.AssetGuid == a_challenge.Card.AssetGuid))
            {
                m_completeChallenges.Add(a_challenge.Card.AssetGuid);
                PackChallenges();
                CheckProgress();
            }
        }
    }

    private void PackChallenges()
    {
        PackedChallenges = String.Join(",", m_completeChallenges.ToArray());
    }

    private void UnpackChallenges()
    {
        // An empty saved string splits into one empty entry, which the check below skips; "a,b"
        // adds a and b.
        string[] packedChallengeArray = PackedChallenges.Split(',');
        int packedChallengeCount = packedChallengeArray.Length;
        for (int i = 0; i < packedChallengeCount; i++)
        {
            string packedChallenge = packedChallengeArray[i];
            if (!String.IsNullOrEmpty(packedChallenge))
            {
                m_completeChallenges.Add(packedChallenge);
            }
        }
    }
}
