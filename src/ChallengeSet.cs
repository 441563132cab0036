/*
 * Groups the ChallengeTier components on the same object into a challenge set that is registered
 * as an asset and identified by its object name. The tier array is filled in Awake or rebuilt on
 * demand. The flattened list of all tiers' cards is cached until ClearChallengeCardCache marks it
 * stale. To judge unlocking, GetNextLockedTier, GetHighestAvailableTier and IsChallengeUnlocked
 * walk the tiers in array order and compare each tier's requisite with the completed count. Static
 * helpers search every registered set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeSet : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{
    [SerializeField, HideInInspector]
    private string m_assetGuid; //Do not serialize asset ids, but do it for guids.
    [SerializeField]
    private bool m_assetVisible;

    private ChallengeTier[] m_challengeTiers;

    private bool m_recacheChallengeCards = false;
    private List<ChallengeCard> m_challengeCards;

    public ChallengeTier[] ChallengeTiers
    {
        get 
        {
            // A null or empty array is refetched from the components, so a set with no tiers
            // repeats the lookup on every read.
            if (m_challengeTiers == null || m_challengeTiers.Length == 0)
            {
                Init();
            }
            return m_challengeTiers; 
        }
    }

    public IEnumerable<ChallengeCard> ChallengeCardPrefabs
    {
        get
        {
            // The cache is rebuilt in tier order when flagged or missing, and the flag is then
            // cleared, so the same list is returned until the next ClearChallengeCardCache.
            if (m_recacheChallengeCards || m_challengeCards == null)
            {
                m_challengeCards = new List<ChallengeCard>();
                foreach (var tier in ChallengeTiers)
                {
                    foreach (var card in tier.ChallengeCardPrefabs)
                    {
                        m_challengeCards.Add(card);
                    }
                }
                m_recacheChallengeCards = false;
            }
            return m_challengeCards;
        }
    }

    public static IEnumerable<ChallengeSet> AllChallengeSets
    {
        get
        {
            return AssetManager.Instance.ChallengeSets.Assets;
        }
    }

    public static IEnumerable<ChallengeTier> AllChallengeTiers
    {
        get
        {
            return AssetManager.Instance.ChallengeSets.Assets.SelectMany(s => s.ChallengeTiers);
        }
    }

    public static ChallengeSet CampaignChallengeSet
    {
        get
        {
            // Single throws if no registered set, or more than one, is named after the campaign
            // id.
            return AllChallengeSets.Single(c => c.AssetId == ChallengeManager.ChallengeSetNames.ChallengeSet_Game.ToString());
        }
    }

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Matches tiers by reference and returns the first hit across all sets; when nothing matches,
    /// the outputs stay null and -1.
    /// </summary>
    public static bool FindChallengeSetAndTierIndex(ChallengeTier a_challengeTier, out ChallengeSet a_challengeSet, out int a_challengeTierIndex)
    {
        a_challengeSet = null;
        a_challengeTierIndex = -1;

        foreach (var set in AllChallengeSets)
        {
            for (int i = 0; i < set.ChallengeTiers.Length; ++i)
            {
                var tier = set.ChallengeTiers[i];
                if (tier == a_challengeTier)
                {
                    a_challengeSet = set;
                    a_challengeTierIndex = i;
                    return true;
                }
            }
        }
        return false;
    }

    public void Init()
    {
        m_challengeTiers = gameObject.GetComponents<ChallengeTier>();
        // Marks the card cache stale, since the tiers may have changed.
        ClearChallengeCardCache();
    }

    public void ClearChallengeCardCache()
    {
        m_recacheChallengeCards = true;
    }

    public void SetTierlessChallenges(List<CardLink> a_challengeCards)
    {
        // Each call issues a fresh guid, so AssetGuid changes whenever the challenges are
        // replaced.
        m_assetGuid = Guid.NewGuid().ToString();
        m_challengeTiers = new ChallengeTier[1];
        {
            // Adds a new tier component without removing the existing ones; the array holds only
            // the new tier, but a later Init would collect every tier component on the object.
            ChallengeTier tier = this.gameObject.AddComponent<ChallengeTier>();
            tier.SetChallenges(a_challengeCards);
            m_challengeTiers[0] = tier;
            ClearChallengeCardCache();
        }
    }

    public ChallengeTier GetNextLockedTier(List<Fentera.Data.ChallengeData> a_challengeData)
    {
        for (int i = 0; i < ChallengeTiers.Length; ++i)
        {
            ChallengeTier tier = ChallengeTiers[i];
            // Returns the first tier whose requisite exceeds the completed count, or null when
            // every tier is unlocked.
            if (tier.IsUnlocked(this, a_challengeData) == false)
            {
                return tier;
            }
        }
        return null;
    }

    public ChallengeTier GetHighestAvailableTier(List<Fentera.Data.ChallengeData> a_challengeData)
    {
        ChallengeTier tier = null;
        for (int i = 0; i < ChallengeTiers.Length; ++i)
        {
            ChallengeTier t = ChallengeTiers[i];
            // Keeps the last unlocked tier in array order instead of stopping at the first;
            // returns null if none is unlocked.
            if (t.IsUnlocked(this, a_challengeData))
            {
                tier = t;
            }
        }
        return tier;
    }

    public bool IsChallengeUnlocked(Challenge a_challenge, List<Fentera.Data.ChallengeData> a_challengeData)
    {
        foreach (ChallengeTier tier in ChallengeTiers)
        {
            // Returns true only when an unlocked tier holds the challenge.
            if (tier.IsUnlocked(this, a_challengeData) && tier.ContainsChallenge(a_challenge))
            {
                return true;
            }
        }
        return false;
    }

    #region IAsset

    public string AssetId
    {
        // The object's name serves as the asset id.
        get { return name; }
    }
    public string AssetGuid
    {
        get { return m_assetGuid; }
    }

    #endregion

    #region ISerializationCallbackReceiver

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }

    #endregion
}
