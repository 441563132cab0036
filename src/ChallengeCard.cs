/*
 * A card type that carries a Challenge prefab, a reward token, a localised description and a set
 * of voice clips. Completion status comes from the current profile: the challenge record whose id
 * matches the prefab's id gives the completion count. That count drives the silver-token flag and
 * whether rewards can still be given. CreateChallenge reuses that record when one exists, or
 * builds fresh data from the prefab, before creating the Challenge. The Enumerate overrides append
 * the prefab, and for proxies the reward token, after the base entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using Fentera.Data;
using Fentera.Platform.Models;

public class ChallengeCard : Card
{
    [SerializeField]
    private CardData m_cardData = null;

    [SerializeField]
    private Challenge m_challengePrefab = null;

    [SerializeField]
    private VariableString m_description = null;

    [SerializeField]
    private VoiceClip m_dealVoiceClip = null;

    [SerializeField]
    private VoiceClip m_completeVoiceClip = null;

    [SerializeField]
    private VoiceClip m_deathVoiceClip = null;

    [SerializeField]
    private VoiceClip m_rewardsVoiceClip = null;

    [SerializeField]
    private VoiceClip m_mapVoiceClip = null;

    [SerializeField]
    private VoiceClip[] m_dungeonLevelVoiceClips = null;

    [SerializeField]
    private VoiceClip m_lastDungeonLevelVoiceClip = null;

    [SerializeField]
    private VoiceClip m_anecdoteVoiceClip = null;

    [SerializeField]
    private VoiceClip m_challengeSplashClip = null;

    [SerializeField]
    private TokenOwner m_rewardsTokenOwner;

    [SerializeField]
    private PlatformPresence m_platformPresence = null;

    [SerializeField]
    private bool m_isScored = false;
    public bool IsScored { get { return m_isScored; } }

    public override CardData CardData { get { return m_cardData; } protected set { m_cardData = value; } }

    public Challenge ChallengePrefab { get { return m_challengePrefab; } set { m_challengePrefab = value; } }

    /// <summary>
    /// Localises by key on every read, so m_description must be assigned.
    /// </summary>
    public string Description { get { return StringLibrary.Localise(m_description.Key); } }

    public VariableString DescriptionVariableString { get { return m_description; } }
    
    public VoiceClip DealVoiceClip { get { return m_dealVoiceClip; } }

    public VoiceClip CompleteVoiceClip { get { return m_completeVoiceClip; } }

    public VoiceClip DeathVoiceClip { get { return m_deathVoiceClip; } }

    public VoiceClip RewardsVoiceClip { get { return m_rewardsVoiceClip; } }

    public VoiceClip MapVoiceClip { get { return m_mapVoiceClip; } }

    public VoiceClip[] DungeonLevelVoiceClips { get { return m_dungeonLevelVoiceClips; } }
    
    public VoiceClip LastDungeonLevelVoiceClip { get { return m_lastDungeonLevelVoiceClip; } }

    public VoiceClip AnecdoteVoiceClip { get { return m_anecdoteVoiceClip; } }

    public VoiceClip ChallengeSplashClip { get { return m_challengeSplashClip; } }
    
    public PlatformPresence PlatformPresence { get { return m_platformPresence; } }

    
    public TokenOwner ChallengeRewardToken { get { return m_rewardsTokenOwner; } set { m_rewardsTokenOwner = value; } }

    public override string Sting
    {
        get
        {
            // A non-empty sting from the base wins. Otherwise the result is "sting_challenge", or
            // "sting_challenge_brimstone" for Brimstone rarity.
            var sting = base.Sting;
            if (!string.IsNullOrEmpty(sting)) return sting;
            var str = "sting_challenge";
            if (Rarity == CardRarity.Brimstone) str += "_brimstone";
            return str;
        }
    }

    public bool CanGiveRewards
    {
        get
        {
            // Rewards need a reward token, permission from TokenOwner.CanGiveTokens for the
            // current profile, and zero completions. A completion count of 1, for example, returns
            // false.
            if (ChallengeRewardToken == null) return false;
            if (!global::TokenOwner.CanGiveTokens(ChallengeRewardToken, ProfileManager.Instance.Profile)) return false;
            if (GetTimesCompleted() != 0) return false;
            return true;
        }
    }

    public override CardType CardType
    {
        get { return global::CardType.Challenge; }
    } 

    protected override IEnumerable<ITaskHolderProxy> EnumerateTaskHolderProxies()
    {
        foreach (var taskHolderProxy in base.EnumerateTaskHolderProxies())
        {
            yield return taskHolderProxy;
        }
        // The prefab is yielded only when assigned and after every base entry, so the base order
        // is kept.
        if (m_challengePrefab != null)
            yield return m_challengePrefab;
    }

    protected override IEnumerable<ICardHolder> EnumerateCardHolders()
    {
        foreach (var cardHolder in base.EnumerateCardHolders())
        {
            yield return cardHolder;
        }
        if (m_challengePrefab != null)
            yield return m_challengePrefab;
    }

    protected override IEnumerable<ICardHolderProxy> EnumerateCardHolderProxies()
    {
        foreach (var proxy in base.EnumerateCardHolderProxies())
        {
            yield return proxy;
        }

        if (m_challengePrefab != null)
            yield return m_challengePrefab;

        // Only the card holder proxy enumeration adds the reward token owner; the other
        // enumerations add just the prefab.
        if (m_rewardsTokenOwner != null)
            yield return m_rewardsTokenOwner;
    }

    protected override IEnumerable<ICardSetHolder> EnumerateCardSetHolders()
    {
        foreach (var cardSetHolder in base.EnumerateCardSetHolders())
        {
            yield return cardSetHolder;
        }
        if (m_challengePrefab != null)
            yield return m_challengePrefab;
    }


    /// <summary>
    /// Does the player have a silver token for this challenge?
    /// </summary>
    public bool PlayerHasSilverToken
    {
        get
        {
            // Any completion at all counts as holding the silver token.
            return GetTimesCompleted() > 0;
        }
    }

    /// <summary>
    /// Does the player have a gold token for this challenge?
    /// </summary>
    public bool PlayerHasGoldToken
    {
        get
        {
            var profileManager = ProfileManager.Instance;
            if (profileManager != null)
            {
                var profileData = profileManager.Profile;
                if (profileData != null)
                    return HasGoldToken(profileData);
            }
            return false;
        }
    }

    public bool HasGoldToken(ProfileData a_profile)
    {
        // Uses the TokenOwner member rather than ChallengeRewardToken. a_profile must not be null,
        // and the profile's list must contain that owner's id.
        return TokenOwner != null && a_profile.TokenOwners.Contains(TokenOwner.Id);
    }

    public Challenge CreateChallenge()
    {
        ChallengeData challengeData = null;
        if (ProfileManager.Instance != null)
        {
            // Matches the saved record on the prefab's id. This needs m_challengePrefab assigned
            // and a profile present whenever the manager exists.
            challengeData = ProfileManager.Instance.Profile.ChallengeData.FirstOrDefault(c => c.Id == m_challengePrefab.Id);
        }
        if (challengeData == null)
        {
            // With no saved record, or no profile manager, a fresh ChallengeData is built from the
            // prefab's data.
            challengeData = new ChallengeData(m_challengePrefab.Data);
        }

        Challenge challenge = Challenge.Create(m_challengePrefab, this, challengeData);
        return challenge;
    }

    public int GetTimesCompleted()
    {
        // Returns 0 when there is no profile manager or no profile, so the silver-token and reward
        // checks treat that case as never completed.
        if (ProfileManager.Instance != null)
        {
            ProfileData profileData = ProfileManager.Instance.Profile;
            if (profileData != null)
                return TimesCompleted(profileData);
        }
        return 0;
    }

    public int TimesCompleted(ProfileData a_profile)
    {
        ChallengeData cd = a_profile.ChallengeData.FirstOrDefault(c => c.Id == m_challengePrefab.Id);

        // No matching record counts as 0 completions.
        return cd == null ? 0 : cd.TimesCompleted;
    }

    public override IEnumerable<IVoiceClip> VoiceClips
    {
        get
        {
            foreach (var vc in base.VoiceClips)
                yield return vc;

            // Unassigned clips are yielded as null entries. ChallengeSplashClip is not part of
            // this list.
            yield return DealVoiceClip;
            yield return CompleteVoiceClip;
            yield return DeathVoiceClip;
            yield return RewardsVoiceClip;
            yield return MapVoiceClip;
            yield return AnecdoteVoiceClip;
                
            // DungeonLevelVoiceClips must be assigned, since a foreach over a null array throws.
            foreach (var vc in DungeonLevelVoiceClips)
                yield return vc;

            yield return LastDungeonLevelVoiceClip;
        }
    }

    public override IEnumerable<IValidatable> Validatables
    {
        get
        {
            // Base validatables are not included, only these two, and either may be null.
            yield return ChallengeRewardToken;
            yield return ChallengePrefab;
        }
    }
}
