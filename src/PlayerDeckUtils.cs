/*
 * Recommends a challenge's companion, encounter, equipment and loadout decks, then strips deck
 * entries whose card no longer meets its requirements. RecommendDeck runs the companion step
 * first. RecommendCompanion then wraps the other decks' card data, together with the prefabs
 * resolved from it, as InvalidationSource objects. GetInvalidationData collects the entries whose
 * prefab fails CheckRequirements, and ApplyInvalidationData removes them through RemoveCardData,
 * which notifies the owning IPlayerDeckDataOwner. Prefabs are looked up through
 * AssetManager.Instance, and any lookup is skipped while that instance is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;

[Serializable]
public class PlayerDeckUtils
{
    /// <summary>
    /// Pairs a deck's card data list with the prefabs resolved from it. CardData holds the deck's
    /// own list reference, so removals made later change the deck itself. CardPool holds only the
    /// prefabs that resolved, so it can be shorter than CardData.
    /// </summary>
    public class InvalidationSource
    {
        public List<CardData> CardData;
        public List<Card> CardPool;

        public InvalidationSource(List<CardData> a_cardData, List<Card> a_cardPool)
        {
            CardData = a_cardData;
            CardPool = a_cardPool;
        }
    };

    /// <summary>
    /// Failing entries gathered from one source; Owner receives a removal callback for each entry
    /// once they are applied.
    /// </summary>
    public class InvalidationData
    {
        public IPlayerDeckDataOwner Owner;
        public InvalidationSource Source;
        public List<CardData> CardData;

        public InvalidationData(IPlayerDeckDataOwner a_owner, InvalidationSource a_source, List<CardData> a_cardData)
        {
            Owner = a_owner;
            Source = a_source;
            CardData = a_cardData;
        }
    };

    public static void AddCardData(CardData a_cardData, IPlayerDeckDataOwner a_owner, List<CardData> a_list)
    {
        a_list.Add(a_cardData);

        // The owner is told after the add, so the list it receives already contains the new entry.
        a_owner.OnCardDataAddedToDeck(a_cardData, a_list);
    }

    /// <summary>
    /// Entries are matched by InstanceId, so the argument can be a different object for the same
    /// instance; the owner is passed the list's own entry. First throws if no entry matches.
    /// </summary>
    public static void RemoveCardData(CardData a_cardData, IPlayerDeckDataOwner a_owner, List<CardData> a_list)
    {
        CardData cardData = a_list.First(c => c.InstanceId == a_cardData.InstanceId);
        a_list.Remove(cardData);
        a_owner.OnCardDataRemovedFromDeck(cardData, a_list);
    }

    /// <summary>
    /// Rebuilds each deck entry that has a live card with the same InstanceId from that card's
    /// current data, keeping only the entry's OverrideRarity and ResetOverrideOnDiscard. For
    /// example, an entry with a rarity override whose card has changed becomes a fresh copy of the
    /// card's data that still carries the same override. Entries with no matching card stay as they
    /// are.
    /// </summary>
    public static void RefreshDeckData(List<CardData> a_deckData, PlayerCardSet a_cardSet)
    {
        for (int i = 0; i < a_deckData.Count; ++i)
        {
            string instanceId = a_deckData[i].InstanceId;
            Card card = a_cardSet.Cards.FirstOrDefault(c => c.CardData.InstanceId == instanceId);
            if (card != null)
            {
                CardData data = a_deckData[i];
                CardData updatedData = new CardData(card.CardData);
                updatedData.OverrideRarity = data.OverrideRarity;
                updatedData.ResetOverrideOnDiscard = data.ResetOverrideOnDiscard;
                a_deckData[i] = updatedData;
            }
        }
    }

    public static void RecommendDeck(ProfileData a_profileData, PlayerDeckData a_data, Challenge a_challenge, Dungeon a_dungeon, List<Card> a_deckSourceCards, List<Card> a_loadoutSourceCards)
    {
        // Companion cards are actually recommended after the encounter and equiment decks as we need to be aware
        // of which companions those decks are dependent on. It is also possible for recommended deck config to have
        // a dependency on a companion card, so that is another reason why recommendations are first done for those
        // types of Deck.

        RecommendCompanion(a_profileData, a_data, a_challenge, a_dungeon, a_deckSourceCards);

        DeckGenerator<EncounterCard>.Data encounterDeckGenData = new DeckGenerator<EncounterCard>.Data
        {
            Title = "Encounter",
            ProfileData = a_profileData,
            Owner = a_challenge,
            SourceCards = a_deckSourceCards,
            DeckData = a_data.EncounterCardData,
            DeckLimit = a_dungeon.EncounterCardCount,
            DeckRecommendationConfig = a_challenge.RecommendedDeckConfig,
            RarityRules = a_dungeon.GetRarityRules(Dungeon.DeckType.Encounter).ToList()
        };

        var encounterDeckTask = new RecommendedDeckGenerator<EncounterCard>(encounterDeckGenData);
        var encounterReport = encounterDeckTask.Generate();
        // Each Auto flag is set only when that generator's report has at least one item.
        a_data.AutoEncounter = encounterReport.Count > 0;

        DeckGenerator<EquipmentCard>.Data equipmentDeckGenData = new DeckGenerator<EquipmentCard>.Data
        {
            Title = "Equipment",
            ProfileData = a_profileData,
            Owner = a_challenge,
            SourceCards = a_deckSourceCards,
            DeckData = a_data.EquipmentCardData,
            DeckLimit = a_dungeon.EquipmentCardCount,
            DeckRecommendationConfig = a_challenge.RecommendedDeckConfig,
            RarityRules = a_dungeon.GetRarityRules(Dungeon.DeckType.Equipment).ToList()
        };

        var equipmentDeckTask = new RecommendedDeckGenerator<EquipmentCard>(equipmentDeckGenData);
        var equipmentReport = equipmentDeckTask.Generate();
        a_data.AutoEquipment = equipmentReport.Count > 0;

        // Unlike the encounter and equipment decks, the loadout draws from the loadout source
        // cards and uses the loadout recommendation config.
        DeckGenerator<Card>.Data loadoutDeckGenData = new DeckGenerator<Card>.Data
        {
            Title = "Loadout",
            ProfileData = a_profileData,
            Owner = a_challenge,
            SourceCards = a_loadoutSourceCards,
            DeckData = a_data.LoadoutCardData,
            DeckLimit = a_dungeon.LoadoutCardCount,
            DeckRecommendationConfig = a_challenge.RecommendedLoadoutConfig,
            RarityRules = a_dungeon.GetRarityRules(Dungeon.DeckType.Loadout).ToList()
        };

        var loadoutDeckTask = new RecommendedDeckGenerator<Card>(loadoutDeckGenData);
        var loadoutReport = loadoutDeckTask.Generate();
        a_data.AutoLoadout = loadoutReport.Count > 0;
    }

    private static void RecommendCompanion(ProfileData a_profileData, PlayerDeckData a_data, Challenge a_challenge, Dungeon a_dungeon, List<Card> a_sourceCards)
    {
        // Optional and Required both allow one companion; any other requirement value gives a deck
        // limit of 0.
        int deckLimit = 0;
        switch (a_dungeon.CompanionRequirement)
        {
            case Dungeon.CompanionRequirementType.Optional:
            {
                deckLimit = 1;
                break;
            }
            case Dungeon.CompanionRequirementType.Required:
            {
                deckLimit = 1;
                break;
            }
            default:
            {
                deckLimit = 0;
                break;
            }
        }

        // No rarity rules are applied to the companion deck.
        DeckGenerator<CompanionCard>.Data loadoutDeckGenData = new DeckGenerator<CompanionCard>.Data
        {
            Title = "Companion",
            ProfileData = a_profileData,
            Owner = a_challenge,
            SourceCards = a_sourceCards,
            DeckData = a_data.CompanionCardData,
            DeckLimit = deckLimit,
            DeckRecommendationConfig = a_challenge.RecommendedDeckConfig,
            RarityRules = Enumerable.Empty<Dungeon.CardRarityRule>().ToList()
        };

        var companionDeckTask = new RecommendedDeckGenerator<CompanionCard>(loadoutDeckGenData);
        var companionReport = companionDeckTask.Generate();
        a_data.AutoCompanion = companionReport.Count > 0;

        // A deck none of whose entries resolve to a prefab, including an empty deck, gives null.
        // It is left out here and is not checked.
        List<InvalidationSource> invalidationSources = new List<InvalidationSource>();

        InvalidationSource encounterSource = GetInvalidationSource(a_data.EncounterCardData);
        if (encounterSource != null)
        {
            invalidationSources.Add(encounterSource);
        }

        InvalidationSource equipmentSource = GetInvalidationSource(a_data.EquipmentCardData);
        if (equipmentSource != null)
        {
            invalidationSources.Add(equipmentSource);
        }

        InvalidationSource loadoutSource = GetInvalidationSource(a_data.LoadoutCardData);
        if (loadoutSource != null)
        {
            invalidationSources.Add(loadoutSource);
        }

        // Now go through all the decks and force remove any cards which are now invalid due to the change in
        // this companion.
        List<InvalidationData> invalidationCardData = GetInvalidationData(a_challenge, a_data.CompanionCardData, invalidationSources, null);
        // The rarity rules are null, so only each card's companion requirement is tested, with the
        // challenge as owner.
        ApplyInvalidationData(invalidationCardData);
    }

    /// <summary>
    /// Returns the first requirement the card fails, or null if it passes them all. Rarity rules
    /// are checked in order, each wrapped in a DeckRarityLimit and checked against a_source with
    /// RarityType.Limited; the companion requirement is checked only after every rule passes and
    /// only if the card has one. A null rule set skips the rarity checks.
    /// </summary>
    public static IDeckRequirement CheckRequirements(Card a_card, IPlayerDeckDataOwner a_owner, List<CardData> a_source, IEnumerable<Dungeon.CardRarityRule> a_rarityRules)
    {
        if (a_rarityRules != null)
        {
            foreach (Dungeon.CardRarityRule rarityRule in a_rarityRules)
            {
                DeckRarityLimit rarityLimit = new DeckRarityLimit(rarityRule);
                if (!rarityLimit.Check(a_owner, a_source, Dungeon.RarityType.Limited, a_card))
                {
                    return rarityLimit;
                }
            }
        }

        CompanionCardRequirement cardRequirement = a_card.CompanionCardRequirement;
        if (cardRequirement != null && !cardRequirement.Check(a_card))
        {
            return cardRequirement;
        }

        return null;
    }

    /// <summary>
    /// Entries whose Id resolves to no prefab are skipped. Null is returned when nothing resolves,
    /// so callers can drop the source.
    /// </summary>
    private static InvalidationSource GetInvalidationSource(List<CardData> a_source)
    {
        List<Card> cards = new List<Card>();
        for (int i = 0; i < a_source.Count; ++i)
        {
            CardData cardData = a_source[i];
            Card cardPrefab = null;
            if (AssetManager.Instance != null)
            {
                cardPrefab = AssetManager.Instance.Cards.GetById(cardData.Id);
            }

            if (cardPrefab != null)
            {
                cards.Add(cardPrefab);
            }
        }

        if (cards.Count > 0)
        {
            return new InvalidationSource(a_source, cards);
        }

        return null;
    }

    /// <summary>
    /// Compares InstanceId only, so two copies of the same card with different instance ids do not
    /// match.
    /// </summary>
    public static bool ContainsCard(List<CardData> a_cardData, Card a_card)
    {
        for (int i = 0, n = a_cardData.Count; i < n; ++i)
        {
            CardData data = a_cardData[i];
            if (a_card.CardData.InstanceId == data.InstanceId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns one InvalidationData for each source that has at least one failing entry. Sources
    /// with none are omitted, so an empty result means there is nothing to remove.
    /// </summary>
    public static List<InvalidationData> GetInvalidationData(IPlayerDeckDataOwner a_owner, List<CardData> a_source, List<InvalidationSource> a_invalidationSources, IEnumerable<Dungeon.CardRarityRule> a_rarityRules)
    {
        List<InvalidationData> invalidationData = new List<InvalidationData>();

        for (int i = 0; i < a_invalidationSources.Count; ++i)
        {
            InvalidationSource invalidation = a_invalidationSources[i];
            List<CardData> invalidCardData = new List<CardData>();

            // GetInvalidCardData is a lazy iterator over the source list, so its results are
            // copied into a separate list here. Removal happens later in ApplyInvalidationData,
            // and removing while the iterator is still walking the list would shift its indices.
            foreach (CardData cardData in GetInvalidCardData(a_owner, invalidation, a_rarityRules))
            {
                invalidCardData.Add(cardData);
            }

            if (invalidCardData.Count > 0)
            {
                invalidationData.Add(new InvalidationData(a_owner, invalidation, invalidCardData));
            }
        }

        return invalidationData;
    }

    /// <summary>
    /// Each entry is checked against the whole list it sits in, itself included, so rarity limits
    /// count the card's own deck. Entries with no resolvable prefab are never reported.
    /// </summary>
    private static IEnumerable<CardData> GetInvalidCardData(IPlayerDeckDataOwner a_owner, InvalidationSource a_source, IEnumerable<Dungeon.CardRarityRule> a_rarityRules)
    {
        for (int i = 0; i < a_source.CardData.Count; ++i)
        {
            CardData cardData = a_source.CardData[i];
            Card cardPrefab = null;
            if (AssetManager.Instance != null)
            {
                cardPrefab = AssetManager.Instance.Cards.GetById(cardData.Id);
            }

            if (cardPrefab != null)
            {
                IDeckRequirement failedRequirement = CheckRequirements(cardPrefab, a_owner, a_source.CardData, a_rarityRules);
                if (failedRequirement != null)
                {
                    yield return cardData;
                }
            }
        }
    }

    /// <summary>
    /// Removes every collected entry by InstanceId from its source's list, notifying the owner for
    /// each one. The requirement checks were made against the decks before any removal and are not
    /// rerun while entries are removed.
    /// </summary>
    public static void ApplyInvalidationData(List<InvalidationData> a_invalidationData)
    {
        for (int i = 0; i < a_invalidationData.Count; ++i)
        {
            InvalidationData invalidation = a_invalidationData[i];
            for (int j = 0; j < invalidation.CardData.Count; ++j)
            {
                CardData cardData = invalidation.CardData[j];
                RemoveCardData(cardData, invalidation.Owner, invalidation.Source.CardData);
            }
        }
    }
}
