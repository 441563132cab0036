/*
 * Keeps one scene-wide challenge manager that picks the current challenge set, answers progress
 * queries against the player's saved challenge data and builds the add-on challenge sets. Awake
 * publishes the component through the static Instance, and OnDestroy clears it only if it is still
 * the published one. The current set is fetched lazily and defaults to the campaign set. Whenever
 * a set becomes current, its card cache is flagged so its card list is rebuilt on the next read.
 * PopulateChallengeSets builds mod and DLC sets from available challenge add-ons, then either
 * registers them or copies their cards into sets already registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeManager : MonoBehaviour
{
    [SerializeField]
    private CardSetLink m_defaultFallbackCardSet;

    /// <summary>
    /// Holds the last instance to run Awake, so Instance is null before any Awake and after that
    /// instance is destroyed.
    /// </summary>
    private static ChallengeManager m_instance;
    private ChallengeSet m_currentChallengeSet;

    internal static Action<Challenge> OnChallengeCompleted;

    [SerializeField]
    private float m_idleTime = 60.0f;

    [SerializeField]
    private int m_mapCustomisationRequisites = 2;

    public static ChallengeManager Instance
    {
        get { return m_instance; }
    }

    public CardSet DefaultFallbackCardSet
    {
        get { return m_defaultFallbackCardSet.Resolve(); }
    }

    public float IdleTime
    {
        get { return m_idleTime; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        // This guard keeps a later-woken manager published when an older one is destroyed.
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public ChallengeSet ChallengeSet
    {
        get
        {
            // The first read falls back to the campaign set, and the GetById result is used
            // without a null check, so the campaign set must already be registered.
            if (m_currentChallengeSet == null)
            {
                m_currentChallengeSet = AssetManager.Instance.ChallengeSets.GetById(ChallengeSetNames.ChallengeSet_Game.ToString());
                m_currentChallengeSet.ClearChallengeCardCache();
            }
            return m_currentChallengeSet;
        }
    }
    public IEnumerable<ChallengeCard> ChallengeCardPrefabs
    {
        get
        {
            ChallengeSet set = ChallengeSet;
            // Because this is an iterator, the current set is resolved when enumeration starts,
            // not when the property is read.
            foreach (var card in set.ChallengeCardPrefabs)
            {
                yield return card;
            }
        }
    }
    public ChallengeSet CampaignChallengeSet()
    {
        return AssetManager.Instance.ChallengeSets.GetById(ChallengeSetNames.ChallengeSet_Game.ToString());
    }
    public ChallengeCard FirstCampaignChallengeCard
    {
        get
        {
            ChallengeSet campaignChallengeSet = AssetManager.Instance.ChallengeSets.GetById(ChallengeSetNames.ChallengeSet_Game.ToString());
            var tier = campaignChallengeSet.ChallengeTiers.First();
            var firstCard = tier.ChallengeCardPrefabs.First();
            return firstCard;
        }
    }
    public int NumChallenges(string a_setID, bool a_validateRequirements = false)
    {
        ChallengeSet set = AssetManager.Instance.ChallengeSets.GetById(a_setID);
        if (set != null)
        {
            if (a_validateRequirements)
            {
                // A card counts only when CheckRequirements returns null for its challenge against
                // the profile's saved challenge data.
                return set.ChallengeCardPrefabs.Count(c => Challenge.CheckRequirements(set, c.ChallengePrefab, ProfileManager.Instance.Profile.ChallengeData) == null);
            }
            return set.ChallengeCardPrefabs.Count();
        }
        return 0;
    }

    public bool CanCustomiseOnMap()
    {
        if (ProfileManager.Instance != null)
        {
            ChallengeSet set = AssetManager.Instance.ChallengeSets.GetById(ChallengeSetNames.ChallengeSet_Game.ToString());
            int completedCampaignChallengesCount = Challenge.GetCompletedCount(set, ProfileManager.Instance.Profile.ChallengeData);
            return completedCampaignChallengesCount >= m_mapCustomisationRequisites;
        }
        return false;
    }

    public int GetTimesCompleted(ChallengeCard a_ChallengeCard)
    {
        Fentera.Data.ChallengeData savedChallengeData = null;
        if (ProfileManager.Instance != null)
        {
            // Saved entries are matched by challenge data id; a challenge with no entry reports 0
            // completions.
            savedChallengeData = ProfileManager.Instance.Profile.ChallengeData.FirstOrDefault(c => c.Id == a_ChallengeCard.ChallengePrefab.Data.Id);
        }
        return savedChallengeData == null ? 0 : savedChallengeData.TimesCompleted;
    }

    public void SetChallengeSet(string a_setID)
    {
        // A null or empty id selects the campaign set.
        if (string.IsNullOrEmpty(a_setID))
        {
            a_setID = ChallengeSetNames.ChallengeSet_Game.ToString();
        }

        ChallengeSet set = AssetManager.Instance.ChallengeSets.GetById(a_setID);
        if (set != null)
        {
            m_currentChallengeSet = set;
            m_currentChallengeSet.ClearChallengeCardCache();
            // Runs only when the id resolves, so an unknown id leaves both the current set and the
            // map untouched; ChallengeMap.Instance must exist otherwise.
            ChallengeMap.Instance.ResetChallengeMap();
        }
    }

    public void PopulateChallengeSets()
    {
        AssetManager.AssetLibrary<Card> cardAssets = AssetManager.Instance.Cards;

        // The mod set takes add-on cards that are not bookmarked and the DLC set those that are;
        // both calls pass false for ignoring the add-on lock.
        ChallengeSet modChallengeSet = InitAddonChallengeSet(cardAssets, ChallengeSetNames.ChallengeSet_Mod, false, false);
        ChallengeSet dlcChallengeSet = InitAddonChallengeSet(cardAssets, ChallengeSetNames.ChallengeSet_DLC, true, false);

        AssetManager.AssetLibrary<ChallengeSet> challengeSetAssets = AssetManager.Instance.ChallengeSets;

        ChallengeSet existingModChallengeSet = challengeSetAssets.GetById(ChallengeSetNames.ChallengeSet_Mod.ToString());
        // On the first run the freshly built set is registered; on later runs the registered set
        // object is kept and its tiers are replaced by one tier holding the new cards.
        if (existingModChallengeSet == null)
        {
            challengeSetAssets.Add(modChallengeSet);
        }
        else
        {
            existingModChallengeSet.SetTierlessChallenges(modChallengeSet.ChallengeCardPrefabs.Select(a_card => new CardLink(a_card)).ToList());
        }

        ChallengeSet existingDLCChallengeSet = challengeSetAssets.GetById(ChallengeSetNames.ChallengeSet_DLC.ToString());
        if (existingDLCChallengeSet == null)
        {
            challengeSetAssets.Add(dlcChallengeSet);
        }
        else
        {
            existingDLCChallengeSet.SetTierlessChallenges(dlcChallengeSet.ChallengeCardPrefabs.Select(a_card => new CardLink(a_card)).ToList());
        }

        modChallengeSet.ClearChallengeCardCache();
        dlcChallengeSet.ClearChallengeCardCache();
    }

    public void ClearChallengeSetCaches()
    {
        AssetManager.AssetLibrary<ChallengeSet> challengeSetAssets = AssetManager.Instance.ChallengeSets;
        foreach (ChallengeSet set in challengeSetAssets.Assets)
        {
            set.ClearChallengeCardCache();
        }
    }

    public static ChallengeSet InitAddonChallengeSet(IAssetQuery<Card> a_cardAssets, ChallengeSetNames a_name, bool a_isBookmark, bool a_ignoreAddonLock)
    {
        GameObject go = new GameObject();
        go.name = a_name.ToString();

        ChallengeSet set = go.AddComponent<ChallengeSet>();

#pragma warning disable 612
        List<CardLink> challangeCards = new List<CardLink>();
#pragma warning restore 612

        IEnumerable<ChallengeAddon> availableAddons = AddonManager.GetAvailableAddonsOfType<ChallengeAddon>(a_ignoreAddonLock);

        foreach (var addon in availableAddons)
        {
            // A card is kept only when its bookmark state equals a_isBookmark, so the true and
            // false calls split the add-ons into two disjoint groups.
            if (a_cardAssets.IsBookmarked(addon.ChallengeCard) == a_isBookmark)
            {
                challangeCards.Add(new CardLink(addon.ChallengeCard));
            }
        }

        set.SetTierlessChallenges(challangeCards);
        return set;
    }

    /// <summary>
    /// Set ids come from these member names through ToString, so renaming a member changes the id
    /// looked up in the asset library.
    /// </summary>
    public enum ChallengeSetNames
    {
        ChallengeSet_Game,
        ChallengeSet_DLC,
        ChallengeSet_Mod,
        ChallengeSet_Endless,
        ChallengeSet_Customisation,
        None,
    }
}
