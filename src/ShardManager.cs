/*
 * Tracks shard collection per shard type and drives the animations for betting a card's shard.
 * Claimed card ids go into a pending dictionary keyed by shard type id, and OnChallengeEnd appends
 * them to the profile's saved lists. A bet runs in order: PlaceBet or PlaceAndWaitForBet stores
 * the card, builds a Shard and animates it out. WinBet or LoseBet then waits for that placement to
 * finish and plays the matching animation; a win that completes a group converts it into a token
 * through TokenManager. The static helpers read the singleton set in Awake, and LoadShards must
 * run before shard types or groups can be looked up.
 */
using Fentera.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShardManager : MonoBehaviour
{
    /// <summary>
    /// Signature of OnTokenOwnerCreated, which PlayWinBetAnimation raises after it has built a
    /// token for the completed reward.
    /// </summary>
    public delegate void TokenOwnerDelegate(TokenOwner a_tokenOwner);

    [HeaderAttribute("Spawn Times")]
    [SerializeField] private float m_spawnDuration = 0.3f;
    [SerializeField] private float m_returnDuration = 0.3f;

    /// <summary>
    /// Components registered through Add and Remove; they are told when a card is bet, won or
    /// returned, and asked to refresh during TransferShard.
    /// </summary>
    private List<ShardCardTemplateComponent> m_cardTemplateComponents = new List<ShardCardTemplateComponent>();
    /// <summary>
    /// Singleton set in Awake and cleared in OnDestroy. CanGiveShard, IsShardPending, ClaimShard
    /// and CurrentReward read Instance without checking it, so they need a live manager;
    /// CurrentProgress checks it and falls back to save data.
    /// </summary>
    private static ShardManager m_instance;

    /// <summary>
    /// When true, CanGiveShard returns false and both PlaceBet and PlaceAndWaitForBet do nothing.
    /// </summary>
    public static bool DISABLE_SHARDS = false;

    public static ShardManager Instance
    {
        get { return m_instance; }
    }
    public Card CardBet
    {
        get { return m_cardBet; }
    }
    public bool HasBet
    {
        // True from the moment a bet is placed until WinBet resets it or ClearBet drops it at the
        // end of a lost bet.
        get { return m_cardBet != null; }
    }

    /// <summary>
    /// Shard type id to the card ids claimed this run but not yet saved to the profile. After
    /// LoadShards with save data, this is the save data's own dictionary, so claims land there too.
    /// </summary>
    public Dictionary<string, List<string>> PendingShards
    {
        get { return m_pendingShardTypes; }
    }

    /// <summary>
    /// Cards queued per shard type by SetPendingActivations and consumed one by one in
    /// ActivatePending.
    /// </summary>
    public Dictionary<string, List<Card>> PendingShardActivations
    {
        get { return m_pendingActivationShardTypes; }
    }

    public Transform GroupHidePosition
    {
        get { return m_groupHideTarget.transform; }
    }

    public Transform GroupCombinePosition
    {
        get { return m_groupCombineTarget.transform; }
    }

    /// <summary>
    /// Keys whose lists are empty do not count, so a dictionary holding only empty lists reports
    /// false.
    /// </summary>
    public bool AnyPendingActivations
    {
        get
        {
            foreach (var kvp in m_pendingActivationShardTypes)
            {
                if (kvp.Value.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Joins the asset id and the reward index with an underscore; an AssetId of Gem and index 2
    /// give Gem_2. GetOwnerForId reverses this.
    /// </summary>
    public static string GenerateTokenName(ShardType a_shardType, int a_rewardIndex)
    {
        return a_shardType.AssetId + "_" + a_rewardIndex;
    }

    /// <summary>
    /// The index comes from the shard type's FindRewardIndex for this owner and is used as given.
    /// </summary>
    public static string GetTokenID(ShardType a_shardType, TokenOwner a_owner)
    {
        int rewardIndex = a_shardType.FindRewardIndex(a_owner);
        return GenerateTokenName(a_shardType, rewardIndex);
    }

    /// <summary>
    /// Splits at the last underscore, so asset ids that contain underscores still round-trip. Gem_2
    /// gives prefix Gem and index 2, so Rewards[2] is returned. A missing underscore, a prefix that
    /// differs from this type's AssetId, a non-numeric suffix or an index outside Rewards all give
    /// null.
    /// </summary>
    public static TokenOwner GetOwnerForId(ShardType a_shardType, string a_id)
    {
        int owner_index = a_id.LastIndexOf('_');
        if (owner_index != -1)
        {
            string shardType = a_id.Substring(0, owner_index);
            string shardIndex = a_id.Substring(owner_index + 1);
            if (shardType == a_shardType.AssetId)
            {
                int index = -1;
                if (int.TryParse(shardIndex, out index))
                {
                    if (index < a_shardType.Rewards.Length && index >= 0)
                    {
                        return a_shardType.Rewards[index];
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Lists the names of the tokens that the shards in the save data's pending lists would
    /// complete on top of current progress. With ShardsPerToken 3, progress 4 and 5 pending,
    /// currentToken is 1 and newToken is 3, so reward indices 1 and 2 are returned. SaveData must
    /// be set and ShardsPerToken must be non-zero.
    /// </summary>
    public static List<string> GetPendingTokens(ShardType a_shardType, ProfileData a_profileData)
    {
        List<string> tokens = new List<string>();

        int progress = CurrentProgress(a_shardType.Id, a_profileData);
        int pendingCount = GetShardList(a_shardType.Id, a_profileData.SaveData.PlayerData.ShardTypeData).Count;

        int currentToken = progress / a_shardType.ShardsPerToken;
        int newToken = (progress + pendingCount) / a_shardType.ShardsPerToken;
        for (int i = currentToken + 1; i <= newToken; i++)
        {
            tokens.Add(GenerateTokenName(a_shardType, i - 1));
        }

        return tokens;
    }
    /// <summary>
    /// Never returns null: a missing key or a null entry yields a new empty list. That list is
    /// stored only when a_addToCollection is true; otherwise anything added to it is lost.
    /// </summary>
    public static List<string> GetShardList(string a_key, Dictionary<string, List<string>> a_list, bool a_addToCollection = false)
    {
        List<string> list = null;
        if (!a_list.TryGetValue(a_key, out list) || list == null)
        {
            list = new List<string>();
            if (a_addToCollection)
            {
                a_list[a_key] = list;
            }
        }
        return list;
    }
    /// <summary>
    /// Divides each type's count by its own ShardsPerToken, so remainders are not pooled across
    /// types. Five shards and two shards of two types at 3 per token give 1 + 0 = 1. Types that
    /// AssetManager does not know, and null or empty lists, add nothing.
    /// </summary>
    public static int TotalShardTokensWon(Dictionary<string, List<string>> a_list)
    {
        int totalEarnt = 0;

        foreach (var kvp in a_list)
        {
            var wonList = kvp.Value;
            if (wonList != null)
            {
                int count = wonList.Count;
                if (count > 0)
                {
                    ShardType shardType = null;
                    shardType = AssetManager.Instance.ShardTypes.GetById(kvp.Key);

                    if (shardType != null)
                    {
                        int earnt = count / shardType.ShardsPerToken;
                        totalEarnt += earnt;
                    }
                }
            }
        }

        return totalEarnt;
    }
    /// <summary>
    /// Adds up every list's length, with no conversion to tokens; null lists are skipped.
    /// </summary>
    public static int TotalShardsWon(Dictionary<string, List<string>> a_list)
    {
        int total = 0;
        foreach (var kvp in a_list)
        {
            var list = kvp.Value;
            if (list != null)
            {
                total += list.Count;
            }
        }
        return total;
    }
    /// <summary>
    /// Looks the card's data id up in the list for the card's own shard type.
    /// </summary>
    public static bool ShardWon(Dictionary<string, List<string>> a_list, Card a_card)
    {
        List<string> wonShards = GetShardList(a_card.ShardType.Id, a_list);
        return wonShards != null && wonShards.Contains(a_card.CardData.Id);
    }
    /// <summary>
    /// A card can give a shard only once per shard type. It is refused when shards are disabled,
    /// when it has no shard type, when that type is hidden in game, or when its id is already in
    /// the run's pending list or in the profile's saved list.
    /// </summary>
    public static bool CanGiveShard(Card a_card, ProfileData a_profileData)
    {
        if ((!DISABLE_SHARDS) && (a_card.ShardType != null))
        {
            if (a_card.ShardType.HideInGame)
            {
                return false;
            }
            string id = a_card.ShardType.Id;
            string cardId = a_card.CardData.Id;
            if ((!GetShardList(id, Instance.PendingShards).Contains(cardId)) && (!GetShardList(id, a_profileData.ShardTypeData).Contains(cardId)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks only at the run's pending dictionary; shards already saved to the profile report
    /// false.
    /// </summary>
    public static bool IsShardPending(Card a_card, ProfileData a_profileData)
    {
        if (a_card.ShardType != null)
        {
            string id = a_card.ShardType.Id;
            string cardId = a_card.CardData.Id;
            return GetShardList(id, Instance.PendingShards).Contains(cardId);
        }

        return false;
    }

    /// <summary>
    /// Appends the card id to its type's pending list, creating the list if needed. Because
    /// CanGiveShard rejects ids already held, repeated claims for the same card add nothing.
    /// </summary>
    public static void ClaimShard(Card a_card, ProfileData a_profileData)
    {
        if (CanGiveShard(a_card, a_profileData))
        {
            string id = a_card.ShardType.Id;
            string cardId = a_card.CardData.Id;

            GetShardList(id, Instance.PendingShards, true).Add(cardId);
            Debug.Log("[ShardManager] Claimed " + cardId);
        }
    }
    /// <summary>
    /// Progress is saved shards plus pending shards minus cards still queued for activation. For
    /// example, 4 saved, 2 pending and 1 queued give 5. Pending comes from the live manager when
    /// there is one, otherwise from the save data's player lists. Queued cards count only after
    /// ActivatePending removes them from the queue.
    /// </summary>
    public static int CurrentProgress(string a_shardType, ProfileData a_profileData)
    {
        int currentSavedProgress = GetShardList(a_shardType, a_profileData.ShardTypeData).Count;

        int pendingProgress = 0;
        if (Instance != null && Instance.PendingShards != null)
        {
            pendingProgress = GetShardList(a_shardType, Instance.PendingShards).Count;
        }
        else if (a_profileData.SaveData != null)
        {
            pendingProgress = GetShardList(a_shardType, a_profileData.SaveData.PlayerData.ShardTypeData).Count;
        }
        if (Instance != null)
        {
            pendingProgress -= Instance.GetPendingActivationCount(a_shardType);
        }
        return currentSavedProgress + pendingProgress;
    }

    /// <summary>
    /// Reward index is progress / ShardsPerToken - 1, so 6 shards at 3 per token give index 1. An
    /// index at or past the reward count logs an error and returns null. The type is looked up
    /// through the manager, so LoadShards must have run.
    /// </summary>
    public static TokenOwner CurrentReward(string a_shardType, ProfileData a_profileData)
    {
        int progress = CurrentProgress(a_shardType, a_profileData);
        ShardType shardType = Instance.GetShardType(a_shardType);
        int tokenIndex = (progress / shardType.ShardsPerToken) - 1;
        if (tokenIndex < shardType.Rewards.Length)
        {
            Debug.Log("Getting Shard Reward " + tokenIndex);
            return shardType.Rewards[tokenIndex];
        }
        else
        {
            Debug.LogError("Error, trying to get reward " + tokenIndex + " But there are only " + shardType.Rewards.Length
                + " rewards on " + a_shardType);
            return null;
        }
    }

    /// <summary>
    /// Registers this component as the instance that the static helpers read.
    /// </summary>
    private void Awake()
    {
        m_instance = this;
    }
    /// <summary>
    /// Clearing the instance makes CurrentProgress fall back to the save data's pending lists.
    /// </summary>
    private void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Replaces any previous queue. Cards without a shard type are skipped; the rest are grouped by
    /// type id and claimed. OnChallengeEnd then writes the pending claims into the profile straight
    /// away.
    /// </summary>
    public void SetPendingActivations(List<Card> a_pendingList)
    {
        m_pendingActivationShardTypes = new Dictionary<string, List<Card>>();
        foreach (Card card in a_pendingList)
        {
            ShardType shardType = card.ShardType;
            if (shardType != null)
            {
                List<Card> cardList;
                if (!m_pendingActivationShardTypes.TryGetValue(shardType.Id, out cardList))
                {
                    cardList = new List<Card>();
                    m_pendingActivationShardTypes.Add(shardType.Id, cardList);
                }
                cardList.Add(card);
                ClaimShard(card, ProfileManager.Instance.Profile);
            }
        }

        OnChallengeEnd();
    }
    /// <summary>
    /// An unknown shard id counts as zero queued cards.
    /// </summary>
    public int GetPendingActivationCount(string a_shardId)
    {
        List<Card> cardList;
        if (m_pendingActivationShardTypes.TryGetValue(a_shardId, out cardList))
        {
            return cardList.Count;
        }
        return 0;
    }

    [HeaderAttribute("Prefabs")]
    [SerializeField] private ShardGroup m_shardGroupPrefab;

    [HeaderAttribute("Transforms")]
    [SerializeField] private Transform m_shardGroupTransform;
    /// <summary>
    /// The hover and show anchors are used for encounter cards and the centre pair for all other
    /// cards. Hidden groups park at the hide anchor, and GroupCombinePosition exposes the combine
    /// anchor. RefreshTargetPositions re-evaluates them all.
    /// </summary>
    [SerializeField] private CameraAnchor m_hoverTarget;
    [SerializeField] private CameraAnchor m_groupShowTarget;
    [SerializeField] private CameraAnchor m_centreHoverTarget;
    [SerializeField] private CameraAnchor m_centreGroupShowTarget;
    [SerializeField] private CameraAnchor m_groupHideTarget;
    [SerializeField] private CameraAnchor m_groupCombineTarget;

    [HeaderAttribute("Transition Times")]
    [SerializeField] private float m_cardMoveTime;
    [SerializeField] private float m_delayAfterCardArrived;
    /// <summary>
    /// Pause in the lose animation between the shard vanishing and its object being destroyed.
    /// </summary>
    [SerializeField] private float m_waitAfterShardVanish;

    [HeaderAttribute("Transition Containers")]
    [SerializeField] private CardContainer m_equipmentCardContainer;
    [SerializeField] private CardContainer m_encounterCardContainer;

    [HeaderAttribute("Effects")]
    [SerializeField] private string m_tokenSpawnEffect;
    [SerializeField] private string m_cardSpawnEffect;

    /// <summary>
    /// Instantiated copies of the shard type assets, and their groups; both stay null until
    /// LoadShards runs.
    /// </summary>
    private List<ShardType> m_shardTypes;
    private List<ShardGroup> m_shardGroups;
    /// <summary>
    /// The single active bet and its shard object. PlaceBet ignores new calls while a bet is held.
    /// </summary>
    private Card m_cardBet;
    private Shard m_currentShardBet;
    private Dictionary<string, List<string>> m_pendingShardTypes = new Dictionary<string, List<string>>();
    private Dictionary<string, List<Card>> m_pendingActivationShardTypes = new Dictionary<string, List<Card>>();
    private List<Card> m_pendingActivations;

    /// <summary>
    /// Non-null while StartPlaceBetProcess is stepping the placement animation; WinBet and LoseBet
    /// poll it so they never start mid-placement.
    /// </summary>
    private IEnumerator m_placeBetProcess;
    /// <summary>
    /// Makes LoadShards run only once.
    /// </summary>
    private bool m_initialised;

    public static TokenOwnerDelegate OnTokenOwnerCreated;

    /// <summary>
    /// Runs only on the first call. With save data, the save's pending dictionary becomes
    /// PendingShards by reference. Each shard type asset is then instantiated under this transform,
    /// refreshed with UpdateBBFields and given a hidden group.
    /// </summary>
    public void LoadShards(SaveData a_saveData)
    {
        if (m_initialised == false)
        {
            if (a_saveData != null)
            {
                LoadRunInProgress(a_saveData.PlayerData.ShardTypeData);
            }

            m_shardTypes = new List<ShardType>();
            m_shardGroups = new List<ShardGroup>();

            AssetBundleManager assetBundleManager = AssetBundleManager.Instance;
            foreach (ShardType shardType in AssetManager.Instance.ShardTypes.Assets)
            {
                ShardType instance = ObjectUtils.Instantiate(shardType, transform, true);
                instance.UpdateBBFields();
                m_shardTypes.Add(instance);

                SummonShard(instance);
            }
            m_initialised = true;
        }
    }
    private void LoadRunInProgress(Dictionary<string, List<string>> a_pendingShardTypes)
    {
        m_pendingShardTypes = a_pendingShardTypes;
    }
    /// <summary>
    /// Linear search by id that returns null when nothing matches. It needs LoadShards to have run,
    /// since the list is null before that; GetShardGroup below follows the same pattern.
    /// </summary>
    public ShardType GetShardType(string a_id)
    {
        foreach (var shardType in m_shardTypes)
        {
            if (shardType.Id == a_id)
            {
                return shardType;
            }
        }
        return null;
    }
    public ShardGroup GetShardGroup(string a_id)
    {
        foreach (var shardGroup in m_shardGroups)
        {
            if (shardGroup.Id == a_id)
            {
                return shardGroup;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves the group to the target's local position with the rotation from GetRotation, then
    /// waits for the group's Show routine.
    /// </summary>
    private IEnumerator ShowGroup(ShardGroup a_group, Transform a_targetPosition)
    {
        a_group.transform.localPosition = a_targetPosition.localPosition;
        a_group.transform.localRotation = a_group.GetRotation(a_targetPosition.rotation);
        yield return StartCoroutine(a_group.Show());
    }
    private IEnumerator HideGroup(ShardGroup a_group)
    {
        yield return StartCoroutine(a_group.Hide());
    }

    /// <summary>
    /// Appends each pending list to the profile's saved list for that type, creating it if needed,
    /// then empties the pending dictionary. When that dictionary came from save data, clearing it
    /// empties the save's copy too.
    /// </summary>
    public void OnChallengeEnd()
    {
        Debug.Log("[ShardManager] OnChallengeEnd");
        foreach (var kvp in PendingShards)
        {
            List<string> savedList = GetShardList(kvp.Key, ProfileManager.Instance.Profile.ShardTypeData, true);
            Debug.Log("[ShardManager] Saving " + kvp.Value.Count + " shards of type " + kvp.Key + ".  Currently " + savedList.Count);
            savedList.AddRange(kvp.Value);
        }

        PendingShards.Clear();
    }
    /// <summary>
    /// Compares card data ids, so a different card object carrying the same data still matches.
    /// </summary>
    public bool MatchesBetType(Card a_card)
    {
        if (m_cardBet == null || a_card == null)
        {
            return false;
        }
        return m_cardBet.CardData.Id == a_card.CardData.Id;
    }
    /// <summary>
    /// Starts placement without waiting for it and without the CanGiveShard check that
    /// PlaceAndWaitForBet makes. The card's ShardType must not be null, since it is read before any
    /// check.
    /// </summary>
    public void PlaceBet(Card a_card)
    {
        if (!DISABLE_SHARDS && (!a_card.ShardType.HideInGame))
        {
            if (m_cardBet == null)
            {
                m_cardBet = a_card;
                m_currentShardBet = Shard.Build(a_card.ShardType, a_card.ShardType.ShardInstance.CurrentProgress);
                StartCoroutine(StartPlaceBetProcess());
            }
        }
    }
    /// <summary>
    /// Coroutine form of PlaceBet that also requires CanGiveShard and returns only once the
    /// placement animation ends.
    /// </summary>
    public IEnumerator PlaceAndWaitForBet(Card a_card)
    {
        if (!DISABLE_SHARDS && (!a_card.ShardType.HideInGame))
        {
            if (m_cardBet == null && CanGiveShard(a_card, ProfileManager.Instance.Profile))
            {
                m_cardBet = a_card;
                m_currentShardBet = Shard.Build(a_card.ShardType, a_card.ShardType.ShardInstance.CurrentProgress);
                yield return StartCoroutine(StartPlaceBetProcess());
            }
        }
    }
    /// <summary>
    /// Steps the animation by hand rather than through StartCoroutine, so m_placeBetProcess stays
    /// set for the whole run. Each yielded value, including nested coroutines, is passed through
    /// for Unity to wait on. Clearing it afterwards releases WinBet and LoseBet.
    /// </summary>
    private IEnumerator StartPlaceBetProcess()
    {
        RefreshTargetPositions();
        m_placeBetProcess = PlayPlaceBetAnimation(m_cardBet, m_currentShardBet);
        if (m_placeBetProcess != null)
        {
            while (m_placeBetProcess.MoveNext())
            {
                yield return m_placeBetProcess.Current;
            }
            m_placeBetProcess = null;
        }
    }
    private IEnumerator PlayPlaceBetAnimation(Card a_card, Shard a_shardInstance)
    {
        Debug.Log("ShardManager: PlayPlaceBetAnimation for " + a_card);

        // Only non-encounter cards are dealt into their container first, and only when they are
        // not already in it.
        if (Check_MoveCardToContainer(a_card))
        {
            CardContainer targetContainer = GetContainerForCard(a_card);
            if (a_card.Container != targetContainer)
            {
                Card.DealData dealData = new Card.DealData();
                dealData.Card = a_card;
                dealData.ToContainer = targetContainer;
                dealData.Duration = m_cardMoveTime;
                Card.Deal(dealData);
            }
            yield return StartCoroutine(targetContainer.WaitForCardTransitions());
        }

        yield return StartCoroutine(a_card.Container.WaitForCardTransitions());

        Transform cardPosition = a_card.CardTemplate.GetComponent<Model>().FindAttachNode("shard");
        // Equipment and companion cards are claimed as soon as they are bet; other cards are
        // claimed in WinBet.
        if (Check_BetImmediately(a_card))
        {
            ClaimShard(a_card, ProfileManager.Instance.Profile);
        }
        yield return SpawnShard(a_card, a_shardInstance, cardPosition);

        for (int i = 0; i < m_cardTemplateComponents.Count; i++)
        {
            m_cardTemplateComponents[i].OnCardBet(a_card);
        }

        // Encounter cards use the hover and show anchors, and every other card uses the centre
        // pair.
        Transform hoverTarget = m_hoverTarget.transform;
        Transform shardGroupTarget = m_groupShowTarget.transform;
        if (!(a_card is EncounterCard))
        {
            hoverTarget = m_centreHoverTarget.transform;
            shardGroupTarget = m_centreGroupShowTarget.transform;
        }
        yield return SendMotionControllerToTarget(a_shardInstance.MotionController, hoverTarget, hoverTarget.localScale, hoverTarget.rotation, string.Empty, m_spawnDuration);
        yield return ShowGroup(GetShardGroup(a_card.ShardType.Id), shardGroupTarget);
    }
    /// <summary>
    /// Reparents the shard to the manager and places it on the card's shard attach node. The
    /// position is set again after one frame so it matches the node at that point.
    /// </summary>
    private IEnumerator SpawnShard(Card a_card, Shard a_shardInstance, Transform a_transform)
    {
        a_shardInstance.transform.SetParent(transform, false);
        a_shardInstance.transform.position = a_transform.position;

        a_shardInstance.AnimatedProp.TriggerEffect("token_spawn");
        a_shardInstance.AnimatedProp.Animator.SetTrigger("appear");
        a_shardInstance.AnimatedProp.TriggerEffect(m_tokenSpawnEffect + "_start");
        a_card.CardTemplate.AnimatedProp.TriggerEffect(m_cardSpawnEffect);

        yield return null;

        a_shardInstance.transform.position = a_transform.position;
    }
    /// <summary>
    /// Gives the controller a single target and polls HasTarget every frame until the move
    /// finishes. The flight path name, which may be empty, is resolved by CardManager.
    /// </summary>
    private IEnumerator SendMotionControllerToTarget(MotionController a_motionController, Transform a_targetPosition, Vector3 a_localScale, Quaternion a_targetRotation, string a_flightPath, float a_duration)
    {
        MotionTarget motionTarget = new MotionTarget()
        {
            ToPosition = a_targetPosition.position,
            ToRotation = a_targetRotation,
            ToScale = a_localScale,
            Transform = a_motionController.transform,
            Duration = a_duration,
            FlightPath = CardManager.Instance.GetCardFlightPath(a_flightPath)
        };

        a_motionController.SetTarget(motionTarget);
        while (a_motionController.HasTarget)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Stops the shard's effects and flies it back to the card's attach node. It vanishes, the bet
    /// is cleared and components hear OnCardReturn. After m_waitAfterShardVanish the shard object
    /// is destroyed, the group is hidden, and only then does the callback run.
    /// </summary>
    private IEnumerator PlayLoseBetAnimation(Card a_card, Shard a_currentShard, System.Action a_callback)
    {
        Debug.Log("ShardManager: PlayLoseBetAnimation for " + a_card);

        a_currentShard.AnimatedProp.TriggerEffect(m_tokenSpawnEffect + "_stop");
        a_currentShard.AnimatedProp.TriggerEffect("token_lose");

        Transform toPosition = a_card.CardTemplate.GetComponent<Model>().FindAttachNode("shard");
        yield return StartCoroutine(SendMotionControllerToTarget(a_currentShard.MotionController, toPosition, toPosition.localScale, toPosition.rotation, string.Empty, m_returnDuration));


        a_currentShard.AnimatedProp.TriggerEffect("token_despawn");
        a_currentShard.AnimatedProp.Animator.SetTrigger("vanish");
        a_currentShard.AnimatedProp.TriggerEffect(m_tokenSpawnEffect + "_stop");
        a_card.CardTemplate.AnimatedProp.TriggerEffect(m_cardSpawnEffect);

        ClearBet(a_card);

        for (int i = 0; i < m_cardTemplateComponents.Count; i++)
        {
            m_cardTemplateComponents[i].OnCardReturn(a_card);
        }

        yield return new WaitForSeconds(m_waitAfterShardVanish);

        DestroyBet(a_currentShard);

        Debug.Log("ShardManager: PlayLoseBetAnimation Complete");
        yield return HideGroup(GetShardGroup(a_card.ShardType.Id));

        if (a_callback != null)
        {
            a_callback();
        }
    }

    /// <summary>
    /// Builds at most one group per shard type id. Each new group starts at the hide anchor and is
    /// hidden instantly.
    /// </summary>
    private void SummonShard(ShardType a_type)
    {
        ShardGroup shardGroup = GetShardGroup(a_type.Id);
        if (shardGroup == null)
        {
            RefreshTargetPositions();

            shardGroup = ShardGroup.BuildShardGroup(m_shardGroupPrefab, a_type, m_shardGroupTransform);
            m_shardGroups.Add(shardGroup);
            shardGroup.transform.position = m_groupHideTarget.transform.position;

            shardGroup.QuickHide();
        }
    }

    /// <summary>
    /// Waits for any running placement to finish first. With no bet it ends at once; otherwise it
    /// notifies components, claims the shard (which does nothing if placement already claimed it),
    /// plays the win animation and then clears both bet fields.
    /// </summary>
    public IEnumerator WinBet()
    {
        while (m_placeBetProcess != null)
        {
            yield return null;
        }

        if (m_cardBet != null)
        {
            for (int i = 0; i < m_cardTemplateComponents.Count; i++)
            {
                m_cardTemplateComponents[i].OnCardWin(m_cardBet);
            }
            ClaimShard(m_cardBet, ProfileManager.Instance.Profile);
            yield return StartCoroutine(PlayWinBetAnimation(m_cardBet, m_currentShardBet));

            m_cardBet = null;
            m_currentShardBet = null;
        }
    }
    /// <summary>
    /// Adds the shard to its type's group as a slice. When the shard type instance then reports
    /// zero progress, the group is turned into a token for the current reward and the group is
    /// cleared. The group is hidden at the end in every case.
    /// </summary>
    private IEnumerator PlayWinBetAnimation(Card a_card, Shard a_shard)
    {
        a_shard.AnimatedProp.Animator.SetTrigger("idle");
        a_shard.AnimatedProp.TriggerEffect("token_win");
        a_shard.AnimatedProp.TriggerEffect("token_fly_to_bowl_stop");
        a_shard.AnimatedProp.TriggerEffect(m_tokenSpawnEffect + "_stop");

        ShardGroup group = GetShardGroup(a_card.ShardType.Id);

        yield return StartCoroutine(group.AddSlice(a_shard));

        ShardType shardInstance = a_card.ShardType.ShardInstance;
        int currentProgress = shardInstance.CurrentProgress;
        Debug.Log("[ShardManager] Current Progress for " + a_card.ShardType.Id + " is " + currentProgress);
        if (currentProgress == 0)
        {
            if (Check_MoveCardToContainer(a_card))
            {
                a_card.Back();
            }
            // Can be null when the reward index is out of range, in which case no token is made
            // but the group is still cleared.
            TokenOwner tokenOwner = CurrentReward(a_card.ShardType.Id, ProfileManager.Instance.Profile);
            if (tokenOwner != null)
            {
                tokenOwner.BuildTokenInstance();
                Token tokenInstance = tokenOwner.TokenInstance;
                Debug.Log("[ShardManager] Creating Token Owner : " + tokenOwner.Id);
                TokenManager.Instance.Pending.Add(tokenInstance);
                tokenInstance.BoneIndex = TokenManager.Instance.GetNodeIndex(-1);
                TokenManager.Instance.ReturnIndex(tokenInstance.BoneIndex);
                TokenManager.Instance.InsertBet(tokenInstance);

                if (OnTokenOwnerCreated != null)
                {
                    OnTokenOwnerCreated(tokenOwner);
                }

                // The token stays inactive while the group plays ConvertToToken, and is shown with
                // its effects only afterwards.
                tokenInstance.gameObject.SetActive(false);

                Voice.Instance.PostTrigger(Voice.Trigger.ShardCombine);

                yield return StartCoroutine(group.ConvertToToken(tokenInstance));

                group.QuickHide();
                tokenInstance.gameObject.SetActive(true);
                tokenInstance.AnimatedProp.TriggerEffect("shard_spawn");
                tokenInstance.AnimatedProp.TriggerEffect("token_spawn");
                tokenInstance.AnimatedProp.Animator.SetTrigger("appear");
                tokenInstance.AnimatedProp.TriggerEffect("shardglow_start");
                tokenInstance.Node.PlayAnimation("shard");
                tokenInstance.Node.Animator.SetFloat("node", tokenInstance.BoneIndex);
                tokenInstance.Node.PlayAnimation("win");
                tokenInstance.AnimatedProp.TriggerEffect("token_fly_to_bowl_start");

                AnimatedProp.AnimationMecanimHelper dealerAnim = null;
                // The dealer animation runs only when the dealer is active; otherwise there is
                // nothing to wait for below.
                if (Dealer.Instance.gameObject.activeInHierarchy)
                {
                    dealerAnim = Dealer.Instance.PlayAnimation(Dealer.Animation.GiveTokens, null);
                }

                tokenInstance.AnimatedProp.Animator.SetTrigger("idle");
                tokenInstance.AnimatedProp.TriggerEffect("token_win");

                if (dealerAnim != null)
                {
                    while (!dealerAnim.Completed)
                    {
                        yield return null;
                    }
                }
                group.StopActivate();

                tokenInstance.AnimatedProp.TriggerEffect("token_fly_to_bowl_stop");
                tokenInstance.AnimatedProp.TriggerEffect("shardglow_stop");
            }
            group.Clear();
        }


        yield return StartCoroutine(HideGroup(group));
    }

    /// <summary>
    /// Runs placement and win on a card without touching m_cardBet, so a player bet in progress is
    /// neither blocked nor cleared. The card is sent back only if it is still in the container it
    /// reached after placement, so Back is not repeated if it has already moved.
    /// </summary>
    public IEnumerator WinEquippedShard(Card a_card)
    {
        RefreshTargetPositions();

        Shard shard = Shard.Build(a_card.ShardType, a_card.ShardType.ShardInstance.CurrentProgress);
        yield return StartCoroutine(PlayPlaceBetAnimation(a_card, shard));
        CardContainer container = a_card.Container;
        yield return StartCoroutine(PlayWinBetAnimation(a_card, shard));
        if (a_card.Container == container)
        {
            a_card.Back();
        }
    }

    private IEnumerator ConvertToToken()
    {
        yield return null;
    }

    /// <summary>
    /// The callback runs on both paths: after the lose animation, or at once when no bet is held.
    /// </summary>
    public IEnumerator LoseBet(System.Action a_callback)
    {
        while (m_placeBetProcess != null)
        {
            yield return null;
        }

        if (m_cardBet != null)
        {
            yield return StartCoroutine(PlayLoseBetAnimation(m_cardBet, m_currentShardBet, a_callback));
        }
        else if (a_callback != null)
        {
            a_callback();
        }
    }

    /// <summary>
    /// Acts only when the shard is shown on the source card and hidden on the target, swapping
    /// those flags first. A temporary shard built with progress -1 flies between the two cards'
    /// attach nodes along the named path for two seconds at half scale. It then vanishes, the cards
    /// refresh and it is destroyed.
    /// </summary>
    public IEnumerator TransferShard(EncounterCard a_fromCard, EncounterCard a_toCard, string a_flightPath = "shards_transfer")
    {
        if ((!a_fromCard.HideShard) && (a_toCard.HideShard))
        {
            a_fromCard.HideShard = true;
            a_toCard.HideShard = false;

            yield return new WaitForSeconds(1f);
            for (int i = 0; i < m_cardTemplateComponents.Count; i++)
            {
                m_cardTemplateComponents[i].Refresh(a_fromCard);
            }
            Transform cardPosition = a_fromCard.CardTemplate.GetComponent<Model>().FindAttachNode("shard");

            Shard tempShard = Shard.Build(a_toCard.ShardType, -1);
            yield return StartCoroutine(SpawnShard(a_fromCard, tempShard, cardPosition));
            tempShard.AnimatedProp.TriggerEffect("transfer_tokens");

            float transferTime = 2f;
            Transform targetPosition = a_toCard.CardTemplate.GetComponent<Model>().FindAttachNode("shard");
            yield return SendMotionControllerToTarget(tempShard.MotionController, targetPosition.transform, new Vector3(0.5f, 0.5f, 0.5f), targetPosition.transform.rotation, a_flightPath, transferTime);

            tempShard.AnimatedProp.TriggerEffect("token_despawn");
            tempShard.AnimatedProp.Animator.SetTrigger("vanish");
            tempShard.AnimatedProp.TriggerEffect(m_cardSpawnEffect + "_start");
            a_toCard.CardTemplate.AnimatedProp.TriggerEffect(m_cardSpawnEffect);


            for (int i = 0; i < m_cardTemplateComponents.Count; i++)
            {
                m_cardTemplateComponents[i].Refresh(a_toCard);
            }

            Destroy(tempShard.gameObject);

            yield return new WaitForSeconds(1f);

            // With the debug loop cheat on, the flags are restored and the transfer repeats for as
            // long as the cheat stays set.
            if (DebugMenu_Cheats.LoopShards)
            {
                a_fromCard.HideShard = false;
                a_toCard.HideShard = true;
                for (int i = 0; i < m_cardTemplateComponents.Count; i++)
                {
                    m_cardTemplateComponents[i].Refresh(a_fromCard);
                    m_cardTemplateComponents[i].Refresh(a_toCard);
                }
                yield return StartCoroutine(TransferShard(a_fromCard, a_toCard, a_flightPath));
            }
        }
    }

    /// <summary>
    /// Clears the bet only when it is still this card, so a late call cannot drop a newer bet.
    /// </summary>
    private void ClearBet(Card a_card)
    {
        if (m_cardBet == a_card)
        {
            Debug.Log("ShardManager: ClearBet " + m_cardBet);
            m_cardBet = null;
        }
    }
    /// <summary>
    /// Destroys the shard only when it is still the current bet's shard.
    /// </summary>
    private void DestroyBet(Shard a_shardInstance)
    {
        if (m_currentShardBet == a_shardInstance)
        {
            Destroy(m_currentShardBet.gameObject);
        }
    }

    /// <summary>
    /// Does nothing when no activations are queued. Otherwise it retries pushing the activation
    /// menu each frame until it succeeds, then plays the win sequence for each queued equipment or
    /// companion card. Tokens that appear in TokenManager's pending list during this get their
    /// owner data applied and are queued for activation. Both dictionaries are then cleared and the
    /// menu is popped, retrying each frame.
    /// </summary>
    public IEnumerator ActivatePending(PlayerDeathType a_deathType)
    {
        if (AnyPendingActivations)
        {
            while (!MenuManager.Instance.Push(TokenManager.Instance.ActivationMenu))
            {
                yield return null;
            }

            List<Token> tokenSnapshot = new List<Token>(TokenManager.Instance.Pending);
            foreach(KeyValuePair<string, List<Card>> kvp in m_pendingActivationShardTypes)
            {
                // Works on a copy and removes each card from the live list before animating it.
                // CurrentProgress subtracts queued cards, so each removal lets that card count
                // towards progress. Cards of other kinds are removed without animating.
                List<Card> cardList = new List<Card>(kvp.Value);
                Debug.Log("Processing " + kvp.Key + " : " + cardList.Count + " total");
                for (int i = cardList.Count - 1; i >= 0; i--)
                {
                    Card card = cardList[i];
                    m_pendingActivationShardTypes[kvp.Key].Remove(card);
                    if (card is EquipmentCard || card is CompanionCard)
                    {
                        yield return StartCoroutine(WinEquippedShard(card));
                    }
                }
            }
            List<Token> newSnapshot = new List<Token>(TokenManager.Instance.Pending);
            // New tokens are looked for only when the pending token count has changed.
            if (tokenSnapshot.Count != newSnapshot.Count)
            {
                foreach (Token newToken in newSnapshot)
                {
                    if (!tokenSnapshot.Contains(newToken))
                    {
                        TokenOwner.ApplyData(newToken.Owner);
                        TokenManager.Instance.AddToPendingActivation(newToken);
                    }
                }
            }

            m_pendingShardTypes.Clear();
            m_pendingActivationShardTypes.Clear();

            while (!MenuManager.Instance.Pop(TokenManager.Instance.ActivationMenu.Priority))
            {
                yield return null;
            }

        }
    }

    /// <summary>
    /// Encounter cards stay where they are; every other card is moved into its container before its
    /// shard spawns.
    /// </summary>
    private bool Check_MoveCardToContainer(Card a_card)
    {
        return !(a_card is EncounterCard);
    }
    private bool Check_BetImmediately(Card a_card)
    {
        return (a_card is EquipmentCard) || (a_card is CompanionCard);
    }
    public CardContainer GetContainerForCard(Card a_card)
    {
        if ((a_card is EquipmentCard) || (a_card is CompanionCard))
        {
            return m_equipmentCardContainer;
        }
        return m_encounterCardContainer;
    }

    public void Add(ShardCardTemplateComponent a_component)
    {
        m_cardTemplateComponents.Add(a_component);
    }
    public void Remove(ShardCardTemplateComponent a_component)
    {
        m_cardTemplateComponents.RemoveRef(a_component);
    }
    /// <summary>
    /// Re-evaluates every anchor against the UI camera before anchor positions are read.
    /// </summary>
    private void RefreshTargetPositions()
    {
        RefreshCameraAnchor(m_hoverTarget);
        RefreshCameraAnchor(m_groupCombineTarget);
        RefreshCameraAnchor(m_groupHideTarget);
        RefreshCameraAnchor(m_groupShowTarget);
        RefreshCameraAnchor(m_centreHoverTarget);
        RefreshCameraAnchor(m_centreGroupShowTarget);
    }
    private void RefreshCameraAnchor(CameraAnchor a_cameraAnchor)
    {
        // The camera is assigned only when the anchor has none, so an anchor's own camera is kept.
        if (a_cameraAnchor.TargetCamera == null)
        {
            a_cameraAnchor.TargetCamera = UI3D.Instance.UICamera.cachedCamera;
        }
        a_cameraAnchor.UpdatePosition();
    }

    /// <summary>
    /// Starts WinBet only while the encounter's card can still give a shard. WinBet itself acts on
    /// the stored bet, not on that card.
    /// </summary>
    public void DebugWinCurrentBet()
    {
        if (Encounter.Instance != null)
        {
            Card card = Encounter.Instance.Card;
            if (card != null && CanGiveShard(card, ProfileManager.Instance.Profile))
            {
                StartCoroutine(WinBet());
            }
        }
    }

    public void TestFullFlow(string a_testType = "ShardType_Default")
    {
    }

    IEnumerator DoTestFullFlow(string a_testType = "ShardType_Default")
    {
        yield return null;
    }

    public void TestFullFlow_Equipment(string a_testType = "ShardType_Default")
    {
    }

    IEnumerator DoTestFullFlow_Equipment(string a_testType = "ShardType_Default")
    {
        yield return null;
    }
}
