/*
 * Development helper that jumps straight into one configured challenge. Awake publishes the
 * component as the static instance and excludes it from builds. ModifyProfile swaps the configured
 * challenge data into a profile. The CreateChallenge coroutine creates the card, loads its table
 * scene and then runs the dungeon setup silently, in that order.
 */
using Fentera.Data;
using System.Collections;
using System.Linq;
using UnityEngine;

public class DevChallengeSettings : MonoBehaviour
{
    [SerializeField]
    private ChallengeSet m_challengeSetPrefab;
    [SerializeField]
    private ChallengeCard m_challengeCardPrefab;
    [SerializeField]
    private int m_profileSlotIndex;
    [SerializeField]
    private ChallengeData m_challengeData;
    [SerializeField]
    private Challenge.DungeonType m_dungeonType;

    private static DevChallengeSettings m_instance;

    public static DevChallengeSettings Instance
    {
        get { return m_instance; }
    }

    public ChallengeData ChallengeData
    {
        get { return m_challengeData; }
        set { m_challengeData = value; }
    }

    public int ProfileSlotIndex
    {
        get { return m_profileSlotIndex; }
    }

    public Challenge.DungeonType DungeonType
    {
        get { return m_dungeonType; }
    }

    private void Awake()
    {
        m_instance = this;
        // DontSaveInBuild keeps this object out of player builds.
        hideFlags = HideFlags.DontSaveInBuild;
    }

    public void ModifyProfile(ProfileData a_profileData)
    {
        // null this out so we can always guarantee that the new challenge will be started
        // from scratch. (doesn't wipe our cached save data for other challenges)
        a_profileData.SaveData = null;

        // Removes the first entry with the same id, then adds the configured data, so the profile
        // carries these settings for that challenge.
        ChallengeData oldData = a_profileData.ChallengeData.FirstOrDefault(c => c.Id == ChallengeData.Id);
        if (oldData != null)
        {
            a_profileData.ChallengeData.Remove(oldData);
        }
        a_profileData.ChallengeData.Add(ChallengeData);
    }

    public IEnumerator CreateChallenge()
    {
        var card = Card.Create(m_challengeCardPrefab, DeckManager.Instance.PlayerChallengeHand) as ChallengeCard;
        var challenge = card.CreateChallenge();
        // Each step waits for the coroutine before it, so the silent setup runs only after the
        // scene has loaded.
        yield return StartCoroutine(CardTableLoader.Instance.SetScene(challenge.ChallengeSetup.CardTableScene));
        yield return StartCoroutine(CardTableManager.Instance.SilentDungeonSetup());
        CardTableManager.Instance.CompleteSilentDungeon();
        DeckManager.Instance.ShowPlayerHand(false);
    }
}
