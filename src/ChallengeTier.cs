/*
 * Describes one tier of a challenge set. It holds the number of completed challenges that unlocks
 * the tier, the tier's cards as serialized links, and presentation data for the tier's unlock on
 * the challenge map. Cards are resolved from their links on every read, and unlocking is computed
 * fresh against whatever saved data is passed in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeTier : MonoBehaviour, IVoiceClipOwner
{
    [SerializeField]
    private int m_requisite;
    [AssetBundleLink(typeof(Texture2D))]
    [SerializeField]
    private string m_mapLightingCookie;
    [SerializeField]
    private string m_challengeMapUnlockEffect;
    [SerializeField]
    private VoiceClip m_challengeMapUnlockVoiceClip;
    [SerializeField]
    [AssetLinkType(typeof(ChallengeCard))]
    private List<CardLink> m_challengeCardLinks = new List<CardLink>();

    private Texture2D m_cachedMapLightingCookie;

    public int Requisite
    {
        get { return m_requisite; }
    }

    public string ChallengeMapUnlockEffect
    {
        get { return m_challengeMapUnlockEffect; }
    }

    public VoiceClip ChallengeMapUnlockVoiceClip
    {
        get { return m_challengeMapUnlockVoiceClip; }
    }

    public bool HasLightingMap
    {
        get
        {
            return !string.IsNullOrEmpty(m_mapLightingCookie);
        }
    }

    public Texture2D MapLightingCookie
    {
        get
        {
            // Loads through the asset bundle manager on each read.
            return AssetBundleManager.Instance.LoadAsset<Texture2D>(m_mapLightingCookie);
        }
    }

    public IEnumerable<ChallengeCard> ChallengeCardPrefabs
    {
        get
        {
            // Resolves each link and casts it to ChallengeCard; a link to any other card type
            // throws during enumeration.
            return m_challengeCardLinks.Resolve<CardLink, Card>().Cast<ChallengeCard>();
        }
    }

    public int ChallengeCardPrefabCount
    {
        get
        {
            // Counts the links without resolving them.
            return m_challengeCardLinks.Count;
        }
    }

    public bool IsUnlocked(ChallengeSet a_challengeSet, List<Fentera.Data.ChallengeData> a_challengeData)
    {
        // For example, requisite 3 with 2 completed challenges in the set stays locked, while 3
        // completed unlocks it.
        int completedCampaignChallengesCount = Challenge.GetCompletedCount(a_challengeSet, a_challengeData);
        return completedCampaignChallengesCount >= m_requisite;
    }

    public void SetChallenges(List<CardLink> a_challenges)
    {
        // Copies the list, so later changes to the caller's list leave the tier unaffected.
        m_challengeCardLinks = new List<CardLink>(a_challenges);
    }

    public bool ContainsChallenge(Challenge a_challenge)
    {
        for (int i = 0; i < m_challengeCardLinks.Count; ++i)
        {
            CardLink challengeCardLink = m_challengeCardLinks[i];
            // Resolves one link at a time and stops at the first id match.
            if (challengeCardLink.Resolve().CardData.Id == a_challenge.Id)
            {
                return true;
            }
        }
        return false;
    }

    public IEnumerable<IVoiceClip> VoiceClips
    {
        get
        {
            yield return m_challengeMapUnlockVoiceClip;
        }
    }
}
