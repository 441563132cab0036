/*
 * Reconciles a saved profile with the current game assets. It rebuilds the profile's deck, loadout
 * and customisation card sets, its challenge data, token owners and shard collections from what
 * the player can still earn, and clears the mid-run save when that save no longer fits. Process
 * snapshots the profile into a ProcessData and seeds one CardSetInfo per target set with the
 * player's initial cards. It then walks challenges, addons, token owners and shards; each granted
 * reward queues cards, and the queues are drained, matched against old cards and walked for
 * further grants until every queue is empty. Whatever is left in the Old collections afterwards is
 * what the profile lost, and it is merged into the profile's removed lists before the save is
 * checked against lost cards, dropped challenges and card version changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using UnityEngine;

public static class ProfileUpdateHelper
{
    /// <summary>
    /// Stack of the cards ProcessCard is currently walking, shared by all nested calls. A card
    /// already on it is skipped, which breaks cycles through ReferencedCards. It is not a visited
    /// set, so a card reached by two separate paths is walked twice. The second walk grants
    /// nothing, because the first one already moved its token owner and shard ids out of the Old
    /// and Removed lists that ProcessCard checks.
    /// </summary>
    private static List<Card> m_reentrantProcessCards = new List<Card>();

    /// <summary>
    /// Live-game entry point: fills a ProcessContext from the profile, player and asset singletons
    /// and runs the full update. Silent only gates the start, change-list and save-cleared logs.
    /// The shard-bowl, duplicate-card and version-conflict warnings print either way.
    /// </summary>
    public static bool Process(bool a_silent = false)
    {
        ProcessContext processContext = new ProcessContext
        {
            Profile = ProfileManager.Instance.Profile,
            Player = Player.Instance,
            CardQuery = AssetManager.Instance.Cards,
            AddonSetQuery = AssetManager.Instance.AddonSets,
            ShardTypeQuery = AssetManager.Instance.ShardTypes,
            ChallengeSets = AssetManager.Instance.ChallengeSets.Assets,
            Silent = a_silent
        };
        return Process(processContext);
    }

    /// <summary>
    /// Edits the given profile in place. Returns true when any grant was added or removed, or when
    /// the mid-run save was cleared.
    /// </summary>
    public static bool Process(ProcessContext a_processContext)
    {
        ProfileData profile = a_processContext.Profile;

        // Stays -1 when no build stamp exists; the value feeds only the log line below.
        int currentBuild = -1;
        if (BuildStampManager.Instance != null && BuildStampManager.Instance.Stamp != null)
        {
            currentBuild = BuildStampManager.Instance.Stamp.SvnRevision;
        }

        if (!a_processContext.Silent)
        {
            Debug.LogWarning("Checking for profile update from " + profile.LastSaveSVNBuild + " to " + currentBuild);
        }

        // Snapshot of the profile's current grants. The walk consumes the copied collections as it
        // re-grants entries, so whatever remains in the Old collections afterwards is what the
        // profile lost.
        ProcessData processData = new ProcessData(profile);
        Player player = a_processContext.Player;

        // Deck and loadout start from the player's initial cards and customisation from none. Each
        // set gets a copy of the matching old card set to match its new cards against.
        CardSetInfo deckInfo = new CardSetInfo(CardRewards.TargetType.Deck, player.InitialDeck.Cards.ToList(), processData.OldDeckCardData);
        CardSetInfo loadoutInfo = new CardSetInfo(CardRewards.TargetType.Loadout, player.InitialLoadout.Cards.ToList(), processData.OldLoadoutCardData);
        CardSetInfo customisationInfo = new CardSetInfo(CardRewards.TargetType.Customisation, new List<Card>(), processData.OldCustomisationCardData);

        List<CardSetInfo> cardSetInfo = new List<CardSetInfo>();
        cardSetInfo.Add(deckInfo);
        cardSetInfo.Add(loadoutInfo);
        cardSetInfo.Add(customisationInfo);

        // After this call each NewData holds the rebuilt set, and each OldData holds only the old
        // cards that no grant re-created.
        ProcessCards(cardSetInfo, processData, a_processContext);

        // The rebuilt sets are written back even when nothing changed. In that case every new card
        // was matched to an old one, so instance ids and scores carry over unchanged.
        profile.DeckCardSetData = deckInfo.NewData;
        profile.LoadoutCardSetData = loadoutInfo.NewData;
        profile.CustomisationCardSetData = customisationInfo.NewData;

        bool clearSave = false;
        // Token owners, shards and challenge data are written back, and challenge decks cleaned,
        // only when the walk found a difference. Otherwise the profile keeps its existing
        // collections.
        if (processData.HasModifications)
        {
            if (!a_processContext.Silent)
            {
                LogChanges(processData);
            }

            UpdateTokenOwners(profile, processData);
            UpdateShards(profile, processData, a_processContext);
            // Must run before the loop below. It replaces profile.ChallengeData with the kept
            // challenges, so only those have their stored player decks cleaned.
            UpdateChallengeData(profile, processData);

            for (int i = 0; i < profile.ChallengeData.Count; i++)
            {
                ChallengeData challengeData = profile.ChallengeData[i];
                // |= evaluates the call every time, so every kept challenge's decks are cleaned
                // even after clearSave is already true.
                clearSave |= UpdateChallengePlayerDecks(challengeData, profile.SaveData, processData, a_processContext);
            }

            // A save whose challenge card no longer resolves cannot be resumed. The same holds for
            // a save whose challenge is among those dropped in this update, which are the ones
            // still left in OldChallengeData.
            if (!clearSave && profile.SaveData != null)
            {
                ChallengeCard challengeCard = a_processContext.CardQuery.GetById(profile.SaveData.ChallengeCardData.Id) as ChallengeCard;
                if (challengeCard != null)
                {
                    string challengeId = challengeCard.ChallengePrefab.Id;
                    clearSave = processData.OldChallengeData.Any(c => c.Id == challengeId);
                }
                else
                {
                    clearSave = true;
                }
            }
        }

        // These checks run whether or not the grants changed: a version conflict on an in-play
        // card, or on the challenge itself, is enough to clear the save.
        if (profile.SaveData != null)
        {
            // True when a card in play has a version conflict. Out-of-play conflicts only reset
            // that card's blackboard and do not clear the save.
            if (UpdateSavedCardData(profile.SaveData, a_processContext))
            {
                clearSave = true;
            }

            ChallengeCard savedChallengeCard = a_processContext.CardQuery.GetById(profile.SaveData.ChallengeCardData.Id) as ChallengeCard;
            // A save made against a different version of its challenge prefab is discarded, as is
            // one whose challenge card no longer resolves.
            if (savedChallengeCard == null || savedChallengeCard.ChallengePrefab.Version != profile.SaveData.ChallengeSaveData.Version)
            {
                clearSave = true;
            }

            if (clearSave)
            {
                profile.SaveData = null;
                if (!a_processContext.Silent)
                {
                    Debug.LogWarning("Profile save has been cleared due to update");
                }
            }
        }

        // clearSave can be true without any grant change, for example when only a card version
        // moved, so both conditions are reported.
        return processData.HasModifications || clearSave;
    }

    /// <summary>
    /// Rebuilds all three card sets in order. It seeds them with the initial cards, walks
    /// challenges, addon challenges and addon tokens to queue reward cards, and drains the queues.
    /// Last, it retries removes and unpins that found no card earlier. Draining can grant further
    /// rewards that queue cards onto any set, so the outer loop reruns until every queue is empty.
    /// </summary>
    private static void ProcessCards(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ProcessContext a_processContext)
    {
        for (int i = 0; i < a_cardSetInfo.Count; i++)
        {
            CardSetInfo setInfo = a_cardSetInfo[i];
            AddInitialCards(setInfo.InitialCards, setInfo.CardsToProcess, setInfo.NewData);
        }

        // ProcessChallenges already runs ProcessAddonChallenges once. This second pass can pick up
        // addons whose requirements are met only by challenges that the first pass added after
        // checking them.
        ProcessChallenges(a_cardSetInfo, a_processData, a_processContext);
        ProcessAddonChallenges(a_cardSetInfo, a_processData, a_processContext);
        ProcessAddonTokens(a_cardSetInfo, a_processData, a_processContext);

        // Drains one set's queue completely before moving on. Cards queued onto the same set
        // meanwhile are drained in this round; cards queued onto other sets wait for a later
        // round.
        while (a_cardSetInfo.Any(info => info.CardsToProcess.Count > 0))
        {
            CardSetInfo setInfo = a_cardSetInfo.First(info => info.CardsToProcess.Count > 0);
            List<CardData> cardsToProcess = setInfo.CardsToProcess;

            while (cardsToProcess.Count > 0)
            {
                CardData cardToProcess = cardsToProcess[0];
                cardsToProcess.RemoveAt(0);

                // Old cards are matched by card Id, and the first match wins. Removing the match
                // below means each old card is reused at most once, so two copies of a card need
                // two old copies for both to keep their data. newCard is the same object as
                // cardToProcess, because ProcessAddCard and AddInitialCards put one instance into
                // both lists.
                CardData oldCard = setInfo.OldData.CardData.FirstOrDefault(c => c.Id == cardToProcess.Id);
                CardData newCard = setInfo.NewData.CardData.FirstOrDefault(c => c.InstanceId == cardToProcess.InstanceId);

                if (oldCard != null)
                {
                    // The new card takes over the old card's instance id and scores. UsedCards
                    // keeps the old card so that ProcessRemoveCard can return it to OldData if
                    // this card is removed later.
                    newCard.InstanceId = oldCard.InstanceId;
                    newCard.ScoreValue = oldCard.ScoreValue;
                    newCard.ModifiedScoreValue = oldCard.ModifiedScoreValue;
                    setInfo.OldData.CardData.Remove(oldCard);
                    a_processData.UsedCards.Add(oldCard);
                }
                else
                {
                    a_processData.AddedCards.Add(newCard);
                }

                // A card whose Id no longer resolves stays in the set but grants nothing further.
                Card card = a_processContext.CardQuery.GetById(cardToProcess.Id);
                if (card != null)
                {
                    ProcessCard(a_cardSetInfo, a_processData, card);
                }
            }
        }

        for (int i = 0; i < a_cardSetInfo.Count; i++)
        {
            CardSetInfo setInfo = a_cardSetInfo[i];

            // Copied first because ProcessRemoveCard appends to PendingRemoveTokens when it still
            // finds no card; walking the live list would keep revisiting those entries. Removes
            // and unpins still unmatched here stay in the pending lists and go no further.
            List<CardRewards.Entry> pendingRemoves = new List<CardRewards.Entry>(setInfo.PendingRemoveTokens);
            for (int j = 0; j < pendingRemoves.Count; j++)
            {
                ProcessRemoveCard(pendingRemoves[j], a_cardSetInfo, a_processData);
            }

            List<CardRewards.Entry> pendingUnpins = new List<CardRewards.Entry>(setInfo.PendingUnpinTokens);
            for (int j = 0; j < pendingUnpins.Count; j++)
            {
                ProcessUnpinCard(pendingUnpins[j], a_cardSetInfo, a_processData);
            }
        }
    }

    /// <summary>
    /// Logs one summary line, then the ids in each non-empty category. Process calls it before the
    /// Update methods, which merge the Old collections into the same Removed lists printed here.
    /// </summary>
    private static void LogChanges(ProcessData a_processData)
    {
        string cardsAdded = "Cards added?" + a_processData.HasCardsAdded;
        string tokenOwnersAdded = "Token Owners added? " + a_processData.HasTokenOwnersAdded;
        string challengesAdded = "Challenges added? " + a_processData.HasChallengeDataAdded;
        string shardsAdded = "Shards added? " + a_processData.HasShardAdded;
        string cardsRemoved = "Cards removed? " + a_processData.HasCardsRemoved;
        string tokenOwnersRemoved = "Token Owners removed? " + a_processData.HasTokenOwnersRemoved;
        string challengesRemoved = "Challenges removed? " + a_processData.HasChallengeDataRemoved;
        string shardsRemoved = "Shards removed? " + a_processData.HasShardRemoved;

        Debug.LogWarning(string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
            cardsAdded, tokenOwnersAdded, shardsAdded, challengesAdded,
            cardsRemoved, tokenOwnersRemoved, shardsRemoved, challengesRemoved));

        if (a_processData.HasCardsAdded)
        {
            Debug.LogWarning("-Added cards:");
            foreach (CardData cardData in a_processData.AddedCards)
            {
                Debug.LogWarning("--" + cardData.Id);
            }
        }

        if (a_processData.HasTokenOwnersAdded)
        {
            Debug.LogWarning("-Added token owners:");
            foreach (string tokenOwner in a_processData.AddedTokenOwners)
            {
                Debug.LogWarning("--" + tokenOwner);
            }
        }

        if (a_processData.HasShardAdded)
        {
            Debug.LogWarning("-Added shards:");
            foreach (KeyValuePair<string, List<string>> shardType in a_processData.AddedShardTypes)
            {
                Debug.LogWarning("--" + shardType.Key);
                foreach (string shard in shardType.Value)
                {
                    Debug.LogWarning("---" + shard);
                }
            }
        }

        if (a_processData.HasChallengeDataAdded)
        {
            Debug.LogWarning("-Added challenges:");
            foreach (ChallengeData challengeData in a_processData.AddedChallengeData)
            {
                Debug.LogWarning("--" + challengeData.Id);
            }
        }

        if (a_processData.HasCardsRemoved)
        {
            Debug.LogWarning("-Removed cards:");
            foreach (CardData cardData in a_processData.OldDeckCardData.CardData)
            {
                Debug.LogWarning("--" + cardData.Id);
            }
            foreach (CardData cardData in a_processData.OldLoadoutCardData.CardData)
            {
                Debug.LogWarning("--" + cardData.Id);
            }
            foreach (CardData cardData in a_processData.OldCustomisationCardData.CardData)
            {
                Debug.LogWarning("--" + cardData.Id);
            }
        }

        if (a_processData.HasTokenOwnersRemoved)
        {
            Debug.LogWarning("-Removed tokens:");
            foreach (string tokenOwner in a_processData.RemovedTokenOwners)
            {
                Debug.LogWarning("--" + tokenOwner);
            }
        }

        if (a_processData.HasShardRemoved)
        {
            Debug.LogWarning("-Removed shards:");
            // Lists both the shards lost in this update, which are left in OldShardTypes, and the
            // shards removed before it. A shard type with no shards still prints its key, because
            // GetCardsForShard may have stored an empty list for it.
            foreach (KeyValuePair<string, List<string>> shardType in a_processData.OldShardTypes)
            {
                Debug.LogWarning("--" + shardType.Key);
                foreach (string shard in shardType.Value)
                {
                    Debug.LogWarning("---" + shard);
                }
            }
            foreach (KeyValuePair<string, List<string>> shardType in a_processData.RemovedShardTypes)
            {
                Debug.LogWarning("--" + shardType.Key);
                foreach (string shard in shardType.Value)
                {
                    Debug.LogWarning("---" + shard);
                }
            }
        }

        if (a_processData.HasChallengeDataRemoved)
        {
            Debug.LogWarning("-Removed challenges:");
            foreach (ChallengeData challengeData in a_processData.OldChallengeData)
            {
                Debug.LogWarning("--" + challengeData.Id);
            }
        }
    }

    /// <summary>
    /// After this, profile.RemovedTokenOwners and processData.RemovedTokenOwners are the same list
    /// object. The owners lost in this update, which are what is left of OldTokenOwners, therefore
    /// appear in both.
    /// </summary>
    private static void UpdateTokenOwners(ProfileData a_profile, ProcessData a_processData)
    {
        a_profile.TokenOwners = a_processData.NewTokenOwners;
        a_profile.AddonTokenOwners = a_processData.AddonTokenOwners;
        a_profile.RemovedTokenOwners = a_processData.RemovedTokenOwners;
        foreach (string tokenOwner in a_processData.OldTokenOwners)
        {
            a_profile.RemovedTokenOwners.Add(tokenOwner);
        }
    }

    /// <summary>
    /// Writes the rebuilt shard collections and merges the shards lost in this update into the
    /// removed ones. It then brings the save's token bowl in line with the shards the profile now
    /// owns.
    /// </summary>
    private static void UpdateShards(ProfileData a_profile, ProcessData a_processData, ProcessContext a_processContext)
    {
        a_profile.ShardTypeData = a_processData.NewShardTypes;
        a_profile.RemovedShardTypeData = a_processData.RemovedShardTypes;

        // profile.RemovedShardTypeData is now the same dictionary as
        // processData.RemovedShardTypes. Lost shards are appended per type, and a list is created
        // for any type that has no entry yet.
        foreach (KeyValuePair<string, List<string>> oldShardType in a_processData.OldShardTypes)
        {
            List<string> removedShards;
            if (!a_profile.RemovedShardTypeData.TryGetValue(oldShardType.Key, out removedShards))
            {
                removedShards = new List<string>();
                a_profile.RemovedShardTypeData.Add(oldShardType.Key, removedShards);
            }
            foreach (string shard in oldShardType.Value)
            {
                removedShards.Add(shard);
            }
        }

        if (a_profile.SaveData != null)
        {
            // The bowl is edited only for shard types in the rebuilt collection. Tokens of a type
            // the profile no longer owns any shard of stay in the bowl.
            List<TokenOwnerData> tokenBowl = a_profile.SaveData.PlayerData.TokenOwnerData;
            foreach (KeyValuePair<string, List<string>> shardTypeEntry in a_profile.ShardTypeData)
            {
                ShardType shardType = a_processContext.ShardTypeQuery.GetById(shardTypeEntry.Key);
                List<string> pendingTokens = ShardManager.GetPendingTokens(shardType, a_profile);

                // A bowl token id is split at its last underscore, and the part before it is
                // compared with the shard type id. For example, abc_def_2 belongs to type abc_def.
                // The walk goes backwards so RemoveAt does not shift unvisited entries. Ids
                // without an underscore are left alone.
                for (int i = tokenBowl.Count - 1; i >= 0; i--)
                {
                    string tokenId = tokenBowl[i].Id;
                    int separatorIndex = tokenId.LastIndexOf("_");
                    if (separatorIndex != -1)
                    {
                        string shardTypeId = tokenId.Substring(0, separatorIndex);
                        if (shardTypeId == shardTypeEntry.Key && !pendingTokens.Contains(tokenId))
                        {
                            Debug.LogWarning("Removing " + tokenId + " from token bowl");
                            tokenBowl.RemoveAt(i);
                        }
                    }
                }

                // Adds each pending token that is missing from the bowl, matched by id, with a
                // BowlIndex of -1.
                foreach (string pendingToken in pendingTokens)
                {
                    if (!tokenBowl.Any(bowlToken => bowlToken.Id == pendingToken))
                    {
                        Debug.LogWarning("Adding " + pendingToken + " to token bowl");
                        tokenBowl.Add(new TokenOwnerData
                        {
                            Id = pendingToken,
                            TokenInstanceData = new TokenInstanceData { BowlIndex = -1 }
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shares references the same way as UpdateTokenOwners. profile.RemovedChallengeData becomes
    /// processData.RemovedChallengeData, extended with the challenges dropped in this update.
    /// processData.OldChallengeData itself is left intact, and the save check in Process relies on
    /// that.
    /// </summary>
    private static void UpdateChallengeData(ProfileData a_profile, ProcessData a_processData)
    {
        a_profile.ChallengeData = a_processData.NewChallengeData;
        a_profile.RemovedChallengeData = a_processData.RemovedChallengeData;
        foreach (ChallengeData challengeData in a_processData.OldChallengeData)
        {
            a_profile.RemovedChallengeData.Add(challengeData);
        }
    }

    /// <summary>
    /// Strips every card the profile lost from one challenge's stored player deck. Lost loadout
    /// cards are stripped from its loadout list; lost deck cards from its encounter, equipment and
    /// companion lists. Returns true when a lost card that no longer resolves was stored there or
    /// appears in the save, which tells Process to clear the save.
    /// </summary>
    private static bool UpdateChallengePlayerDecks(ChallengeData a_challengeData, SaveData a_saveData, ProcessData a_processData, ProcessContext a_processContext)
    {
        bool changed = false;
        foreach (CardData cardData in a_processData.OldLoadoutCardData.CardData)
        {
            changed |= UpdateChallengePlayerDeck(a_challengeData.PlayerDeckData.LoadoutCardData, cardData, a_saveData, a_processContext);
        }
        foreach (CardData cardData in a_processData.OldDeckCardData.CardData)
        {
            changed |= UpdateChallengePlayerDeck(a_challengeData.PlayerDeckData.EncounterCardData, cardData, a_saveData, a_processContext);
            changed |= UpdateChallengePlayerDeck(a_challengeData.PlayerDeckData.EquipmentCardData, cardData, a_saveData, a_processContext);
            changed |= UpdateChallengePlayerDeck(a_challengeData.PlayerDeckData.CompanionCardData, cardData, a_saveData, a_processContext);
        }
        return changed;
    }

    /// <summary>
    /// Remove matches by the list's equality, not by Id. If the card was in this deck, the result
    /// is true only when the card can no longer be loaded. If it was not, the result is still true
    /// when the save holds a card with that Id that cannot be loaded. A lost card whose asset still
    /// exists and is unlocked gives false either way.
    /// </summary>
    private static bool UpdateChallengePlayerDeck(List<CardData> a_deckData, CardData a_cardData, SaveData a_saveData, ProcessContext a_processContext)
    {
        if (a_deckData.Remove(a_cardData))
        {
            return !CanResolve(a_cardData, a_processContext);
        }
        return a_saveData != null && ContainsCard(a_cardData, a_saveData) && !CanResolve(a_cardData, a_processContext);
    }

    /// <summary>
    /// A card resolves when its asset exists and, if it carries addon content, that content is
    /// unlocked.
    /// </summary>
    private static bool CanResolve(CardData a_cardData, ProcessContext a_processContext)
    {
        Card card = a_processContext.CardQuery.GetById(a_cardData.Id);
        bool found = card != null;
        if (found && card.AddonContentComponent != null)
        {
            return card.AddonContentComponent.IsUnlocked();
        }
        return found;
    }

    /// <summary>
    /// Yields every card list in the save's deck state plus the map deck, in a fixed order.
    /// ContainsCard and EnumerateOutOfPlayCardData both walk it.
    /// </summary>
    public static IEnumerable<List<CardData>> EnumerateDecks(SaveData a_saveData)
    {
        yield return a_saveData.DeckData.EncounterDeck;
        yield return a_saveData.DeckData.MonsterDeck;
        yield return a_saveData.DeckData.CompanionDeck;
        yield return a_saveData.DeckData.EquipmentDeck;
        yield return a_saveData.DeckData.BlessingDeck;
        yield return a_saveData.DeckData.CurseDeck;
        yield return a_saveData.DeckData.SupplyDeck;
        yield return a_saveData.DeckData.PainDeck;
        yield return a_saveData.DeckData.EncounterDiscardDeck;
        yield return a_saveData.DeckData.MonsterDiscardDeck;
        yield return a_saveData.DeckData.EquipmentDiscardDeck;
        yield return a_saveData.DeckData.BlessingDiscardDeck;
        yield return a_saveData.DeckData.CurseDiscardDeck;
        yield return a_saveData.DeckData.SupplyDiscardDeck;
        yield return a_saveData.DeckData.PainDiscardDeck;
        yield return a_saveData.DeckData.GenericDiscardDeck;
        yield return a_saveData.DeckData.BanishDeck;
        yield return a_saveData.DeckData.RewardDeck;
        yield return a_saveData.DeckData.TrialBossDeck;
        yield return a_saveData.DeckData.TrialDeck;
        yield return a_saveData.DeckData.TrialDiscardDeck;
        yield return a_saveData.DeckData.EncounterStockpile;
        yield return a_saveData.DeckData.EncounterStockpileDiscard;
        yield return a_saveData.DeckData.EquipmentStockpile;
        yield return a_saveData.DeckData.EquipmentStockpileDiscard;
        yield return a_saveData.MapData.MapDeck;
    }

    /// <summary>
    /// Cards currently in play: the challenge and companion cards when set, the player's card
    /// lists, and activated encounter cards on the current dungeon level. An encounter card there
    /// with ActivationCount above 0 is yielded here; one with exactly 0 goes to
    /// EnumerateOutOfPlayCardData instead.
    /// </summary>
    private static IEnumerable<CardData> EnumerateInPlayCardData(SaveData a_saveData)
    {
        if (a_saveData.ChallengeCardData != null)
        {
            yield return a_saveData.ChallengeCardData;
        }
        if (a_saveData.CompanionCardData != null)
        {
            yield return a_saveData.CompanionCardData;
        }
        for (int i = 0; i < a_saveData.InventoryCardData.Count; i++)
        {
            yield return a_saveData.InventoryCardData[i];
        }
        for (int i = 0; i < a_saveData.ReserveCardData.Count; i++)
        {
            yield return a_saveData.ReserveCardData[i];
        }
        for (int i = 0; i < a_saveData.ModifierCardData.Count; i++)
        {
            yield return a_saveData.ModifierCardData[i];
        }
        for (int i = 0; i < a_saveData.UtilityCardData.Count; i++)
        {
            yield return a_saveData.UtilityCardData[i];
        }
        for (int i = 0; i < a_saveData.TrialsCardData.Count; i++)
        {
            yield return a_saveData.TrialsCardData[i];
        }

        ChallengeSaveData challengeSaveData = a_saveData.ChallengeSaveData;
        if (challengeSaveData != null)
        {
            DungeonData dungeonData = challengeSaveData.DungeonData;
            if (dungeonData != null)
            {
                // Only the level at LevelIndex is read. Cards on other dungeon levels are not
                // version-checked by either walk.
                foreach (MapSlotData slotData in dungeonData.DungeonLevelData[dungeonData.LevelIndex].MapLayoutData.SlotData)
                {
                    for (int j = 0; j < slotData.CardData.Count; j++)
                    {
                        EncounterCardData cardData = slotData.CardData[j] as EncounterCardData;
                        if (cardData != null && cardData.ActivationCount > 0)
                        {
                            yield return cardData;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cards not in play: every list from EnumerateDecks, plus unactivated encounter cards on the
    /// current dungeon level. Conflicts on these cards reset blackboard data instead of clearing
    /// the save.
    /// </summary>
    private static IEnumerable<CardData> EnumerateOutOfPlayCardData(SaveData a_saveData)
    {
        foreach (List<CardData> deck in EnumerateDecks(a_saveData))
        {
            foreach (CardData cardData in deck)
            {
                yield return cardData;
            }
        }

        ChallengeSaveData challengeSaveData = a_saveData.ChallengeSaveData;
        if (challengeSaveData != null)
        {
            DungeonData dungeonData = challengeSaveData.DungeonData;
            if (dungeonData != null)
            {
                foreach (MapSlotData slotData in dungeonData.DungeonLevelData[dungeonData.LevelIndex].MapLayoutData.SlotData)
                {
                    for (int j = 0; j < slotData.CardData.Count; j++)
                    {
                        EncounterCardData cardData = slotData.CardData[j] as EncounterCardData;
                        if (cardData != null && cardData.ActivationCount == 0)
                        {
                            yield return cardData;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Duplicate instances are removed from the player's card lists before the in-play walk. An
    /// in-play card whose version differs from its asset's clears the whole save. An out-of-play
    /// card only has its blackboard data dropped. All conflicts are gathered into one warning.
    /// </summary>
    private static bool UpdateSavedCardData(SaveData a_saveData, ProcessContext a_processContext)
    {
        string report = string.Empty;
        bool clearSave = false;

        RemoveDuplicates(a_saveData.InventoryCardData);
        RemoveDuplicates(a_saveData.ReserveCardData);
        RemoveDuplicates(a_saveData.ModifierCardData);
        RemoveDuplicates(a_saveData.UtilityCardData);
        RemoveDuplicates(a_saveData.TrialsCardData);

        foreach (CardData cardData in EnumerateInPlayCardData(a_saveData))
        {
            VersionConflict conflict = null;
            UpdateCardData(cardData, a_processContext, out conflict);
            if (conflict != null)
            {
                clearSave = true;
                report = report + "\n" + conflict.GetClearReport();
            }
        }

        foreach (CardData cardData in EnumerateOutOfPlayCardData(a_saveData))
        {
            VersionConflict conflict = null;
            UpdateCardData(cardData, a_processContext, out conflict);
            if (conflict != null)
            {
                cardData.BlackboardData = null;
                report += conflict.GetBBReport();
            }
        }

        if (!string.IsNullOrEmpty(report))
        {
            Debug.LogWarning("CardData Version Conflicts found:" + report);
        }

        return clearSave;
    }

    /// <summary>
    /// Keeps the first entry for each InstanceId and removes later ones. j steps back after
    /// RemoveAt so the entry that shifted into slot j is checked too. Example: instance ids [a, b,
    /// a, a] become [a, b]: at i=0, j=2 removes the third entry, then j returns to 2 and removes
    /// the fourth.
    /// </summary>
    private static void RemoveDuplicates(List<CardData> a_cardData)
    {
        for (int i = 0; i < a_cardData.Count; i++)
        {
            CardData cardData = a_cardData[i];
            for (int j = i + 1; j < a_cardData.Count; j++)
            {
                CardData other = a_cardData[j];
                if (other.InstanceId == cardData.InstanceId)
                {
                    Debug.LogWarning("Removing duplicate CardData " + cardData.Id + " " + cardData.InstanceId);
                    a_cardData.RemoveAt(j);
                    j--;
                }
            }
        }
    }

    /// <summary>
    /// Grants a challenge addon's challenge only when the profile had that challenge before, kept
    /// or previously removed, and the kept challenges meet the addon's requirements. The completed
    /// count starts at 0 and its result is discarded, so addon challenges never advance a challenge
    /// set's tier gate.
    /// </summary>
    private static void ProcessAddonChallenges(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ProcessContext a_processContext)
    {
        IEnumerable<AddonSet> addonSets = a_processContext.AddonSetQuery.Assets;
        foreach (AddonSet addonSet in addonSets)
        {
            if (!addonSet.IsUnlocked)
            {
                continue;
            }

            foreach (Addon addon in addonSet.Addons)
            {
                ChallengeAddon challengeAddon = addon as ChallengeAddon;
                if (challengeAddon != null && challengeAddon.ChallengeCard != null)
                {
                    string challengeId = challengeAddon.ChallengeCard.CardData.Id;
                    ChallengeData oldChallenge = a_processData.OldChallengeData.FirstOrDefault(c => c.Id == challengeId);
                    ChallengeData removedChallenge = a_processData.RemovedChallengeData.FirstOrDefault(c => c.Id == challengeId);

                    if ((oldChallenge != null || removedChallenge != null) && challengeAddon.HasMetRequirements(a_processData.NewChallengeData))
                    {
                        ProcessChallengeCard(a_cardSetInfo, a_processData, a_processContext, challengeAddon.ChallengeCard, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks each challenge set tier by tier, except the two named extra sets. A tier is reached
    /// only when the challenges completed in earlier tiers of the same set meet its Requisite; the
    /// first tier that fails stops that set. Every challenge in a reached tier is walked, completed
    /// or not. Example: with requisites 0, 2 and 5, if two first-tier challenges are completed the
    /// count is 2, so the second tier is walked. The third tier is walked only if the second tier
    /// brings the count to 5.
    /// </summary>
    private static void ProcessChallenges(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ProcessContext a_processContext)
    {
        foreach (ChallengeSet challengeSet in a_processContext.ChallengeSets)
        {
            bool isExtraSet = challengeSet.name == ChallengeManager.ChallengeSetNames.ChallengeSet_DLC.ToString()
                || challengeSet.name == ChallengeManager.ChallengeSetNames.ChallengeSet_Mod.ToString();
            if (isExtraSet)
            {
                continue;
            }

            int completedChallenges = 0;
            foreach (ChallengeTier challengeTier in challengeSet.ChallengeTiers)
            {
                if (challengeTier.Requisite > completedChallenges)
                {
                    break;
                }
                foreach (ChallengeCard challengeCard in challengeTier.ChallengeCardPrefabs)
                {
                    completedChallenges = ProcessChallengeCard(a_cardSetInfo, a_processData, a_processContext, challengeCard, completedChallenges);
                }
            }
        }

        // Addon challenges, challenge token owners and completion rewards all read
        // NewChallengeData, so they run after the sets have filled it.
        ProcessAddonChallenges(a_cardSetInfo, a_processData, a_processContext);
        ProcessChallengeTokens(a_cardSetInfo, a_processData, a_processContext);
        ProcessChallengeUnlocks(a_cardSetInfo, a_processData, a_processContext);
    }

    /// <summary>
    /// Re-grants the challenge's data and walks every card the challenge uses: campfire, decks, and
    /// main and tutorial dungeons. This happens whether or not the profile ever had the challenge;
    /// ProcessCard re-grants only what was owned before. Returns the count plus one when the
    /// challenge was completed.
    /// </summary>
    private static int ProcessChallengeCard(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ProcessContext a_processContext, ChallengeCard a_challengeCard, int a_completedChallenges)
    {
        if (ProcessChallenge(a_cardSetInfo, a_processData, a_challengeCard))
        {
            a_completedChallenges++;
        }

        EncounterCard campfireCard = a_challengeCard.ChallengePrefab.CampfireCardPrefab;
        if (campfireCard != null)
        {
            ProcessCard(a_cardSetInfo, a_processData, campfireCard);
        }

        foreach (CardSet deck in a_challengeCard.ChallengePrefab.Decks)
        {
            foreach (Card card in deck.Cards)
            {
                ProcessCard(a_cardSetInfo, a_processData, card);
            }
        }

        ProcessDungeon(a_cardSetInfo, a_processData, a_processContext, a_challengeCard.ChallengePrefab.DungeonPrefab);
        ProcessDungeon(a_cardSetInfo, a_processData, a_processContext, a_challengeCard.ChallengePrefab.TutorialDungeonPrefab);

        return a_completedChallenges;
    }

    /// <summary>
    /// Moves the challenge's data from Old to New, or else from Removed to both New and Added. Data
    /// found in neither list is not created here. Returns true only for moved data with
    /// TimesCompleted above 0.
    /// </summary>
    private static bool ProcessChallenge(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ChallengeCard a_challengeCard)
    {
        string challengeId = a_challengeCard.ChallengePrefab.Id;
        ChallengeData challengeData = a_processData.OldChallengeData.FirstOrDefault(c => c.Id == challengeId);
        if (challengeData != null)
        {
            a_processData.NewChallengeData.Add(challengeData);
            a_processData.OldChallengeData.Remove(challengeData);
        }
        else
        {
            challengeData = a_processData.RemovedChallengeData.FirstOrDefault(c => c.Id == challengeId);
            if (challengeData != null)
            {
                a_processData.NewChallengeData.Add(challengeData);
                a_processData.RemovedChallengeData.Remove(challengeData);
                a_processData.AddedChallengeData.Add(challengeData);
            }
        }
        return challengeData != null && challengeData.TimesCompleted > 0;
    }

    /// <summary>
    /// Re-grants the token owner of any challenge card whose id the profile held as a token owner,
    /// once that card's challenge is kept. Both lists are walked from the end because
    /// ProcessTokenOwner removes granted ids from them.
    /// </summary>
    private static void ProcessChallengeTokens(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ProcessContext a_processContext)
    {
        for (int i = a_processData.OldTokenOwners.Count - 1; i >= 0; i--)
        {
            string tokenOwnerId = a_processData.OldTokenOwners[i];
            ChallengeCard tokenOwnerCard = a_processContext.CardQuery.GetById(tokenOwnerId) as ChallengeCard;
            if (tokenOwnerCard != null && tokenOwnerCard.TokenOwner != null
                && a_processData.NewChallengeData.Any(c => c.Id == tokenOwnerCard.ChallengePrefab.Id))
            {
                ProcessTokenOwner(a_cardSetInfo, a_processData, tokenOwnerCard.TokenOwner);
            }
        }

        for (int i = a_processData.RemovedTokenOwners.Count - 1; i >= 0; i--)
        {
            string tokenOwnerId = a_processData.RemovedTokenOwners[i];
            ChallengeCard tokenOwnerCard = a_processContext.CardQuery.GetById(tokenOwnerId) as ChallengeCard;
            if (tokenOwnerCard != null && tokenOwnerCard.TokenOwner != null
                && a_processData.NewChallengeData.Any(c => c.Id == tokenOwnerCard.ChallengePrefab.Id))
            {
                ProcessTokenOwner(a_cardSetInfo, a_processData, tokenOwnerCard.TokenOwner);
            }
        }
    }

    /// <summary>
    /// Replays the reward token of every kept challenge that was completed at least once, so the
    /// cards granted for completion are added again. These rewards go straight to ProcessRewardData
    /// without recording a token owner.
    /// </summary>
    private static void ProcessChallengeUnlocks(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ProcessContext a_processContext)
    {
        for (int i = 0; i < a_processData.NewChallengeData.Count; i++)
        {
            ChallengeData challengeData = a_processData.NewChallengeData[i];
            if (challengeData.TimesCompleted > 0)
            {
                ChallengeCard challengeCard = a_processContext.CardQuery.GetById(challengeData.Id) as ChallengeCard;
                if (challengeCard.ChallengeRewardToken != null && challengeCard.ChallengeRewardToken.TotalRewards > 0)
                {
                    foreach (CardRewards rewards in challengeCard.ChallengeRewardToken.GetRewards())
                    {
                        ProcessRewardData(rewards, a_cardSetInfo, a_processData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like ProcessAddonChallenges, but for token addons. The addon's token owner is
    /// re-granted only when it was owned before and the kept challenges meet the addon's
    /// requirements.
    /// </summary>
    private static void ProcessAddonTokens(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ProcessContext a_processContext)
    {
        IEnumerable<AddonSet> addonSets = a_processContext.AddonSetQuery.Assets;
        foreach (AddonSet addonSet in addonSets)
        {
            if (!addonSet.IsUnlocked)
            {
                continue;
            }

            foreach (Addon addon in addonSet.Addons)
            {
                TokenAddon tokenAddon = addon as TokenAddon;
                if (tokenAddon != null && tokenAddon.TokenOwner != null)
                {
                    if ((a_processData.OldTokenOwners.Contains(tokenAddon.TokenOwner.Id) || a_processData.RemovedTokenOwners.Contains(tokenAddon.TokenOwner.Id))
                        && tokenAddon.HasMetRequirements(a_processData.NewChallengeData))
                    {
                        ProcessTokenOwner(a_cardSetInfo, a_processData, tokenAddon.TokenOwner);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks every card a dungeon can place: the cards in each layout slot that have an Id and
    /// resolve, then the entrance, level exit and end cards. A null dungeon does nothing, so the
    /// main and tutorial dungeons can both be passed in unchecked.
    /// </summary>
    private static void ProcessDungeon(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, ProcessContext a_processContext, Dungeon a_dungeon)
    {
        if (a_dungeon == null)
        {
            return;
        }

        foreach (MapLayoutSet mapLayoutSet in a_dungeon.AllMapLayoutSets)
        {
            foreach (MapLayoutSet.Entry entry in mapLayoutSet.Entries)
            {
                if (entry.Definition == null)
                {
                    continue;
                }

                foreach (MapSlotData slotData in entry.Definition.Data.SlotData)
                {
                    foreach (CardData cardData in slotData.CardData)
                    {
                        string cardId = cardData.Id;
                        if (string.IsNullOrEmpty(cardId))
                        {
                            continue;
                        }

                        Card card = a_processContext.CardQuery.GetById(cardId);
                        if (card != null)
                        {
                            ProcessCard(a_cardSetInfo, a_processData, card);
                        }
                    }
                }
            }
        }

        EncounterCard entranceCard = a_dungeon.EntranceCardPrefab;
        if (entranceCard != null)
        {
            ProcessCard(a_cardSetInfo, a_processData, entranceCard);
        }
        foreach (EncounterCard levelExitCard in a_dungeon.LevelExitCards)
        {
            ProcessCard(a_cardSetInfo, a_processData, levelExitCard);
        }
        foreach (EncounterCard dungeonEndCard in a_dungeon.DungeonEndCards)
        {
            ProcessCard(a_cardSetInfo, a_processData, dungeonEndCard);
        }
    }

    /// <summary>
    /// Re-grants what one card carries and recurses into the cards an encounter references. A
    /// card's own token owner or shard is re-granted only when the profile owned it before, kept or
    /// previously removed. Challenge cards among the references are skipped, so challenges are
    /// granted only through ProcessChallenges and the addon pass.
    /// </summary>
    private static void ProcessCard(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, Card a_card)
    {
        if (m_reentrantProcessCards.Contains(a_card))
        {
            return;
        }
        m_reentrantProcessCards.Add(a_card);

        if (a_card.TokenOwner != null)
        {
            if (a_processData.OldTokenOwners.Contains(a_card.TokenOwner.Id) || a_processData.RemovedTokenOwners.Contains(a_card.TokenOwner.Id))
            {
                ProcessTokenOwner(a_cardSetInfo, a_processData, a_card.TokenOwner);
            }
        }

        ShardType shardType = a_card.ShardType;
        if (shardType != null)
        {
            List<string> oldShards = GetCardsForShard(a_processData.OldShardTypes, shardType.Id);
            List<string> removedShards = GetCardsForShard(a_processData.RemovedShardTypes, shardType.Id);
            if (oldShards.Contains(a_card.CardData.Id) || removedShards.Contains(a_card.CardData.Id))
            {
                ProcessShard(a_cardSetInfo, a_processData, a_card, shardType);
            }
        }

        EncounterCard encounterCard = a_card as EncounterCard;
        if (encounterCard != null)
        {
            IEnumerable<Card> referencedCards = encounterCard.ReferencedCards;
            foreach (Card referencedCard in referencedCards)
            {
                if (referencedCard is ChallengeCard)
                {
                    continue;
                }
                ProcessCard(a_cardSetInfo, a_processData, referencedCard);
            }
        }

        // Pops this card. Calls nest strictly, so the card pushed above is the last entry here.
        m_reentrantProcessCards.RemoveAt(m_reentrantProcessCards.Count - 1);
    }

    /// <summary>
    /// Gets the shard list for a type, creating and storing an empty one when the key is missing or
    /// its value is null. Callers edit the returned list directly, so changes land in the
    /// dictionary. A side effect is that lookups leave empty entries behind.
    /// </summary>
    private static List<string> GetCardsForShard(Dictionary<string, List<string>> a_shardCollection, string a_shardId)
    {
        List<string> cards = null;
        if (!a_shardCollection.TryGetValue(a_shardId, out cards) || cards == null)
        {
            cards = new List<string>();
            a_shardCollection[a_shardId] = cards;
        }
        return cards;
    }

    /// <summary>
    /// Moves one shard card into the new collection and records it as added unless the profile
    /// owned it before this update. A card already in the new collection returns at once, so no
    /// shard counts twice toward a reward.
    /// </summary>
    private static void ProcessShard(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, Card a_card, ShardType a_shardType)
    {
        string cardId = a_card.CardData.Id;
        List<string> newShards = GetCardsForShard(a_processData.NewShardTypes, a_shardType.Id);
        List<string> oldShards = GetCardsForShard(a_processData.OldShardTypes, a_shardType.Id);
        List<string> removedShards = GetCardsForShard(a_processData.RemovedShardTypes, a_shardType.Id);
        List<string> addedShards = GetCardsForShard(a_processData.AddedShardTypes, a_shardType.Id);

        if (newShards.Contains(cardId))
        {
            return;
        }
        newShards.Add(cardId);

        if (oldShards.Contains(cardId))
        {
            oldShards.Remove(cardId);
        }
        else
        {
            // A shard restored from the removed list is still reported as added.
            if (removedShards.Contains(cardId))
            {
                removedShards.Remove(cardId);
            }
            addedShards.Add(cardId);
        }

        // Rewards are counted on the new collection. Example: with ShardsPerToken 3, the third
        // shard gives rewardIndex 3/3-1 = 0 and grants Rewards[0], and the sixth grants
        // Rewards[1]. The fourth and fifth shards grant nothing.
        if (newShards.Count % a_shardType.ShardsPerToken == 0)
        {
            int rewardIndex = newShards.Count / a_shardType.ShardsPerToken - 1;
            TokenOwner reward = a_shardType.Rewards[rewardIndex];
            ProcessTokenOwner(a_cardSetInfo, a_processData, reward);
        }
    }

    /// <summary>
    /// Grants a token owner once per update and replays its card rewards. An owner kept from before
    /// is not reported as added; one restored from the removed list, or never owned, is. Owners
    /// that belong to an addon are also listed in AddonTokenOwners.
    /// </summary>
    private static void ProcessTokenOwner(List<CardSetInfo> a_cardSetInfo, ProcessData a_processData, TokenOwner a_tokenOwner)
    {
        // Returning early keeps rewards from being applied twice when several paths reach the same
        // owner.
        if (a_processData.NewTokenOwners.Contains(a_tokenOwner.Id))
        {
            return;
        }
        a_processData.NewTokenOwners.Add(a_tokenOwner.Id);

        if (a_tokenOwner.Addon != null)
        {
            a_processData.AddonTokenOwners.Add(a_tokenOwner.Id);
        }

        if (a_processData.OldTokenOwners.Contains(a_tokenOwner.Id))
        {
            a_processData.OldTokenOwners.Remove(a_tokenOwner.Id);
        }
        else
        {
            if (a_processData.RemovedTokenOwners.Contains(a_tokenOwner.Id))
            {
                a_processData.RemovedTokenOwners.Remove(a_tokenOwner.Id);
            }
            a_processData.AddedTokenOwners.Add(a_tokenOwner.Id);
        }

        IEnumerable<CardRewards> rewards = a_tokenOwner.GetRewards();
        foreach (CardRewards reward in rewards)
        {
            ProcessRewardData(reward, a_cardSetInfo, a_processData);
        }
    }

    /// <summary>
    /// Applies one reward block in order: adds, then removes, then unpins. Removes are skipped
    /// entirely when the profile's DebugDeckbuilder key is set, so no reward takes a card away on
    /// such a profile.
    /// </summary>
    private static void ProcessRewardData(CardRewards rewardData, List<CardSetInfo> a_cardSetInfo, ProcessData a_processData)
    {
        if (rewardData.IgnoreRewards)
        {
            return;
        }

        for (int i = 0; i < rewardData.Add.Count; i++)
        {
            ProcessAddCard(rewardData.Add[i], a_cardSetInfo, a_processData);
        }

        if (!a_processData.DebugDeckbuilder)
        {
            for (int i = 0; i < rewardData.Remove.Count; i++)
            {
                ProcessRemoveCard(rewardData.Remove[i], a_cardSetInfo, a_processData);
            }
        }

        for (int i = 0; i < rewardData.Unpin.Count; i++)
        {
            ProcessUnpinCard(rewardData.Unpin[i], a_cardSetInfo, a_processData);
        }
    }

    /// <summary>
    /// A set of the target type must exist, since First throws otherwise. The same CardData object
    /// goes into NewData and into the queue with a fresh GUID instance id. ProcessCards replaces
    /// that id with an old card's id when one matches.
    /// </summary>
    private static void ProcessAddCard(CardRewards.Entry a_tokenAddInfo, List<CardSetInfo> a_cardSetInfo, ProcessData a_processData)
    {
        CardSetInfo setInfo = a_cardSetInfo.First(c => c.Type == a_tokenAddInfo.Target);
        CardData cardData = a_tokenAddInfo.Card.Save();
        cardData.InstanceId = Guid.NewGuid().ToString();
        setInfo.NewData.CardData.Add(cardData);
        setInfo.CardsToProcess.Add(cardData);
    }

    /// <summary>
    /// Looks up the card to take away by Id: first among the cards added in this update across all
    /// sets, then among cards still queued in the target set, then anywhere in its NewData. When
    /// none is found, the entry is kept for the retry at the end of ProcessCards, since the card
    /// may be queued later.
    /// </summary>
    private static void ProcessRemoveCard(CardRewards.Entry a_tokenRemoveInfo, List<CardSetInfo> a_cardSetInfo, ProcessData a_processData)
    {
        CardSetInfo setInfo = a_cardSetInfo.First(c => c.Type == a_tokenRemoveInfo.Target);
        CardData cardToRemove = a_tokenRemoveInfo.Card.Save();

        CardData cardData = a_processData.AddedCards.FirstOrDefault(c => c.Id == cardToRemove.Id);
        if (cardData == null)
        {
            // A queued entry is the same object as its NewData entry, so the lookup by InstanceId
            // returns that object.
            cardData = setInfo.CardsToProcess.FirstOrDefault(c => c.Id == cardToRemove.Id);
            if (cardData != null)
            {
                cardData = setInfo.NewData.CardData.First(c => c.InstanceId == cardData.InstanceId);
            }
            else
            {
                cardData = setInfo.NewData.CardData.FirstOrDefault(c => c.Id == cardToRemove.Id);
            }
        }

        if (cardData != null)
        {
            setInfo.NewData.CardData.Remove(cardData);
            a_processData.AddedCards.Remove(cardData);

            CardData pendingCard = setInfo.CardsToProcess.FirstOrDefault(c => c.InstanceId == cardData.InstanceId);
            if (pendingCard != null)
            {
                setInfo.CardsToProcess.Remove(pendingCard);
            }

            // A match in UsedCards means this card inherited an old card in ProcessCards.
            // Returning that old card to OldData makes it count as removed.
            CardData usedCard = a_processData.UsedCards.FirstOrDefault(c => c.InstanceId == cardData.InstanceId);
            if (usedCard != null)
            {
                setInfo.OldData.CardData.Add(usedCard);
            }
        }
        else
        {
            setInfo.PendingRemoveTokens.Add(a_tokenRemoveInfo);
        }
    }

    /// <summary>
    /// Clears the Pinned flag on the first pinned card with the given Id in the target set. When no
    /// pinned copy exists yet, the entry is deferred to the retry in ProcessCards.
    /// </summary>
    private static void ProcessUnpinCard(CardRewards.Entry a_tokenUnpinInfo, List<CardSetInfo> a_cardSetInfo, ProcessData a_processData)
    {
        CardSetInfo setInfo = a_cardSetInfo.First(c => c.Type == a_tokenUnpinInfo.Target);
        CardData cardToUnpin = a_tokenUnpinInfo.Card.Save();
        CardData pinnedCard = setInfo.NewData.CardData.FirstOrDefault(c => c.Id == cardToUnpin.Id && c.Pinned);
        if (pinnedCard != null)
        {
            pinnedCard.Pinned = false;
        }
        else
        {
            setInfo.PendingUnpinTokens.Add(a_tokenUnpinInfo);
        }
    }

    /// <summary>
    /// True when any deck or the map deck, or any level of the saved dungeon, holds a card with the
    /// same Id. Unlike the in-play walk, every dungeon level is searched, not only the current one.
    /// </summary>
    private static bool ContainsCard(CardData a_cardData, SaveData a_saveData)
    {
        foreach (List<CardData> deck in EnumerateDecks(a_saveData))
        {
            if (deck.Any(c => c.Id == a_cardData.Id))
            {
                return true;
            }
        }

        if (a_saveData.ChallengeSaveData.DungeonData != null && ContainsCard(a_cardData, a_saveData.ChallengeSaveData.DungeonData))
        {
            return true;
        }
        return false;
    }

    private static bool ContainsCard(CardData a_cardData, DungeonData a_dungeonData)
    {
        foreach (DungeonLevelData levelData in a_dungeonData.DungeonLevelData)
        {
            if (levelData.MapLayoutData.SlotData.Any(s => s.CardData.Any(c => c.Id == a_cardData.Id)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Saves each non-null initial card as fresh CardData with a new GUID instance id and puts that
    /// one object into both the new set and its queue. Null entries are skipped.
    /// </summary>
    private static void AddInitialCards(List<Card> a_cards, List<CardData> a_cardsToProcess, CardSetData a_newCardSetData)
    {
        for (int i = 0; i < a_cards.Count; i++)
        {
            Card card = a_cards[i];
            if (card != null)
            {
                CardData cardData = card.Save();
                cardData.InstanceId = Guid.NewGuid().ToString();
                a_newCardSetData.CardData.Add(cardData);
                a_cardsToProcess.Add(cardData);
            }
        }
    }

    /// <summary>
    /// Updates each card in the list and, when a conflict list is given, collects the conflicts
    /// into it. With a null list the conflicts are dropped.
    /// </summary>
    private static void UpdateCardData(List<CardData> a_cardData, ProcessContext a_processContext, List<VersionConflict> a_versionConflicts)
    {
        foreach (CardData cardData in a_cardData)
        {
            VersionConflict conflict = null;
            UpdateCardData(cardData, a_processContext, out conflict);
            if (a_versionConflicts != null && conflict != null)
            {
                a_versionConflicts.Add(conflict);
            }
        }
    }

    /// <summary>
    /// A conflict is any difference between the saved version and the asset's current version. A
    /// card whose asset is missing is compared against -1, so it conflicts unless its saved version
    /// is also -1. Null card data yields no conflict. Encounter data also has its repeat state
    /// refreshed, whether or not it conflicts.
    /// </summary>
    private static void UpdateCardData(CardData a_cardData, ProcessContext a_processContext, out VersionConflict a_versionConflict)
    {
        VersionConflict conflict = null;
        if (a_cardData != null)
        {
            Card card = a_processContext.CardQuery.GetById(a_cardData.Id);
            int currentVersion = -1;
            if (card != null)
            {
                currentVersion = card.CardData.Version;
            }

            if (a_cardData.Version != currentVersion)
            {
                conflict = new VersionConflict
                {
                    CardData = a_cardData,
                    CurrentVersion = currentVersion
                };
            }

            EncounterCardData encounterCardData = a_cardData as EncounterCardData;
            if (encounterCardData != null)
            {
                UpdateEncounterCardData(encounterCardData, a_processContext);
            }
        }
        a_versionConflict = conflict;
    }

    /// <summary>
    /// Only the two plain repeat states are refreshed from the asset's CanRepeat flag. Any other
    /// stored state is left as saved, and so is a card whose asset is missing or is not an
    /// encounter.
    /// </summary>
    private static void UpdateEncounterCardData(EncounterCardData a_encounterCardData, ProcessContext a_processContext)
    {
        EncounterCard.RepeatableStateType repeatable = (EncounterCard.RepeatableStateType)a_encounterCardData.Repeatable;
        if (repeatable == EncounterCard.RepeatableStateType.CanRepeat || repeatable == EncounterCard.RepeatableStateType.CantRepeat)
        {
            EncounterCard encounterCard = a_processContext.CardQuery.GetById(a_encounterCardData.Id) as EncounterCard;
            if (encounterCard != null)
            {
                EncounterCard.RepeatableStateType state = encounterCard.CanRepeat
                    ? EncounterCard.RepeatableStateType.CanRepeat
                    : EncounterCard.RepeatableStateType.CantRepeat;
                a_encounterCardData.Repeatable = (int)state;
            }
        }
    }

    /// <summary>
    /// Gathers the inputs to Process in one place, so the update can run on a given profile and
    /// asset queries instead of the live singletons.
    /// </summary>
    public class ProcessContext
    {
        public ProfileData Profile;
        public Player Player;
        public IAssetQuery<Card> CardQuery;
        public IAssetQuery<AddonSet> AddonSetQuery;
        public IAssetQuery<ShardType> ShardTypeQuery;
        public IEnumerable<ChallengeTier> ChallengeTiers;
        public IEnumerable<ChallengeSet> ChallengeSets;
        public bool Silent;
    }

    /// <summary>
    /// Working state for one target set: deck, loadout or customisation. OldData starts as a copy
    /// of the profile's list and loses each matched card, while NewData is rebuilt from nothing.
    /// CardsToProcess holds cards added but not yet matched and walked. The two pending lists hold
    /// removes and unpins that have not found a card yet.
    /// </summary>
    public class CardSetInfo
    {
        public CardRewards.TargetType Type;
        public List<Card> InitialCards;
        public CardSetData OldData;
        public CardSetData NewData;
        public List<CardData> CardsToProcess = new List<CardData>();
        public List<CardRewards.Entry> PendingRemoveTokens = new List<CardRewards.Entry>();
        public List<CardRewards.Entry> PendingUnpinTokens = new List<CardRewards.Entry>();

        public CardSetInfo(CardRewards.TargetType a_type, List<Card> a_initialCards, CardSetData a_oldData)
        {
            Type = a_type;
            InitialCards = a_initialCards;
            OldData = a_oldData;
            NewData = new CardSetData { CardData = new List<CardData>() };
        }
    }

    /// <summary>
    /// A saved card whose version differs from its asset's. The two report formats match the two
    /// outcomes in UpdateSavedCardData: clearing the save or resetting the blackboard.
    /// </summary>
    public class VersionConflict
    {
        public CardData CardData;
        public int CurrentVersion;

        public string GetClearReport()
        {
            return string.Format("    - Invalid {0} {1} (Current: {2})", CardData.Id, CardData.Version, CurrentVersion);
        }

        public string GetBBReport()
        {
            return string.Format("    - Resetting Blackboard {0} {1} (Current: {2})", CardData.Id, CardData.Version, CurrentVersion);
        }
    }

    /// <summary>
    /// Working copy of the profile's grants for one update. Old collections start as copies of what
    /// the profile owns, and Removed ones as copies of what it lost earlier. The walk moves each
    /// re-granted entry into New, and also into Added when it came from Removed or from nowhere.
    /// Card and challenge copies are shallow: the lists are new, but their elements are the
    /// profile's own objects.
    /// </summary>
    public class ProcessData
    {
        public List<string> OldTokenOwners;
        public List<string> NewTokenOwners;
        public List<string> AddedTokenOwners;
        public List<string> RemovedTokenOwners;
        public List<string> AddonTokenOwners;
        public Dictionary<string, List<string>> OldShardTypes;
        public Dictionary<string, List<string>> NewShardTypes;
        public Dictionary<string, List<string>> AddedShardTypes;
        public Dictionary<string, List<string>> RemovedShardTypes;
        public List<CardData> AddedCards;
        public List<CardData> UsedCards;
        public CardSetData OldDeckCardData;
        public CardSetData OldLoadoutCardData;
        public CardSetData OldCustomisationCardData;
        public List<ChallengeData> OldChallengeData;
        public List<ChallengeData> NewChallengeData;
        public List<ChallengeData> AddedChallengeData;
        public List<ChallengeData> RemovedChallengeData;
        public List<EquipmentData> EquipmentData;
        public bool DebugDeckbuilder;

        public ProcessData(ProfileData a_profileData)
        {
            OldTokenOwners = new List<string>(a_profileData.TokenOwners);
            NewTokenOwners = new List<string>();
            AddedTokenOwners = new List<string>();
            RemovedTokenOwners = new List<string>(a_profileData.RemovedTokenOwners);
            AddonTokenOwners = new List<string>();

            NewShardTypes = new Dictionary<string, List<string>>();
            AddedShardTypes = new Dictionary<string, List<string>>();
            // Shard lists are cloned one by one, with null lists turned into empty ones, so
            // ProcessShard can edit them without touching the profile's dictionaries.
            OldShardTypes = TypeUtils.DeepCloneDictionary<string, List<string>>(a_profileData.ShardTypeData,
                list => list == null ? new List<string>() : new List<string>(list));
            RemovedShardTypes = TypeUtils.DeepCloneDictionary<string, List<string>>(a_profileData.RemovedShardTypeData,
                list => list == null ? new List<string>() : new List<string>(list));

            AddedCards = new List<CardData>();
            UsedCards = new List<CardData>();

            OldDeckCardData = new CardSetData { CardData = new List<CardData>(a_profileData.DeckCardSetData.CardData) };
            OldLoadoutCardData = new CardSetData { CardData = new List<CardData>(a_profileData.LoadoutCardSetData.CardData) };
            OldCustomisationCardData = new CardSetData { CardData = new List<CardData>(a_profileData.CustomisationCardSetData.CardData) };

            OldChallengeData = new List<ChallengeData>(a_profileData.ChallengeData);
            NewChallengeData = new List<ChallengeData>();
            AddedChallengeData = new List<ChallengeData>();
            RemovedChallengeData = new List<ChallengeData>(a_profileData.RemovedChallengeData);

            EquipmentData = new List<EquipmentData>(a_profileData.EquipmentData);

            // Any non-zero value of the profile's DebugDeckbuilder key turns off reward removes
            // for the whole update.
            DebugDeckbuilder = a_profileData.KeyData.GetInt("DebugDeckbuilder", 0) != 0;
        }

        public bool HasCardsAdded
        {
            get { return AddedCards.Count > 0; }
        }

        public bool HasTokenOwnersAdded
        {
            get { return AddedTokenOwners.Count > 0; }
        }

        public bool HasChallengeDataAdded
        {
            get { return AddedChallengeData.Count > 0; }
        }

        /// <summary>
        /// True when any old card went unmatched. Once ProcessCards has run, the Old card sets hold
        /// only those cards.
        /// </summary>
        public bool HasCardsRemoved
        {
            get
            {
                return OldDeckCardData.CardData.Count > 0
                    || OldLoadoutCardData.CardData.Count > 0
                    || OldCustomisationCardData.CardData.Count > 0;
            }
        }

        /// <summary>
        /// Removal flags read the Old collections, which after the walk hold only what was owned
        /// before and not re-granted.
        /// </summary>
        public bool HasTokenOwnersRemoved
        {
            get { return OldTokenOwners.Count > 0; }
        }

        public bool HasChallengeDataRemoved
        {
            get { return OldChallengeData.Count > 0; }
        }

        public bool HasShardAdded
        {
            get { return TotalShards(AddedShardTypes) > 0; }
        }

        /// <summary>
        /// Empty lists left behind by GetCardsForShard count as zero, so they do not flag a
        /// removal.
        /// </summary>
        public bool HasShardRemoved
        {
            get { return TotalShards(OldShardTypes) > 0; }
        }

        /// <summary>
        /// Any single add or removal makes Process write the rebuilt collections back to the
        /// profile and re-check the save against them.
        /// </summary>
        public bool HasModifications
        {
            get
            {
                return HasCardsAdded || HasTokenOwnersAdded || HasChallengeDataAdded
                    || HasCardsRemoved || HasTokenOwnersRemoved || HasChallengeDataRemoved
                    || HasShardAdded || HasShardRemoved;
            }
        }

        /// <summary>
        /// Sums the list sizes across all shard types. Example: a type with [x, y] and a type with
        /// an empty list give 2.
        /// </summary>
        public static int TotalShards(Dictionary<string, List<string>> a_collection)
        {
            int total = 0;
            foreach (KeyValuePair<string, List<string>> entry in a_collection)
            {
                total += entry.Value.Count;
            }
            return total;
        }
    }
}
