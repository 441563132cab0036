/*
 * Two adventure tasks that run inside an Encounter whose Source is an AdventureCard. Each builds a
 * data object from its blackboard parameters and hands it to that card's Adventure in a single
 * call. The deck-builder task gathers optional trials, encounter and equipment pools, counts and
 * difficulty values. The dungeon task gathers map layout sets, dealer cards grouped by trial,
 * filler cards, and end and exit encounters. Both always end the action and do nothing when the
 * owner is not such an encounter.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Adventure")]
[Name("Setup Adventure DeckBuilder")]
public class SetupAdventureDeckBuilderTask : ActionTask
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_optionalTrialCards = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_requiredEncounterCards = new BBParameter<int>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_encounterCardPool = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_requiredEquipmentCards = new BBParameter<int>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_equipmentCardPool = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_baseTrialDifficulty = new BBParameter<int>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_trialDifficultyOffset = new BBParameter<int>();

    public override IEnumerable<string> IconNames
    {
        get
        {
            yield return "task_adventure";
        }
    }

    /// <summary>
    /// Null unless the owning Encounter exists and its Source is an AdventureCard.
    /// </summary>
    private Adventure Adventure
    {
        get
        {
            Encounter encounter = GetOwner<Encounter>(ownerSystem);
            if(encounter != null)
            {
                if(encounter.Source is AdventureCard adventureCard)
                {
                    return adventureCard.Adventure;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Fills a new Data from the parameters and passes it to SetDeckBuilderData once, after all
    /// lists are complete.
    /// </summary>
    protected override void OnExecute()
    {
        Adventure adventure = Adventure;
        if(adventure != null)
        {
            AdventureDeckBuilder.Data data = new AdventureDeckBuilder.Data
            {
                RequiredEncounterCards = m_requiredEncounterCards.value,
                RequiredEquipmentCards = m_requiredEquipmentCards.value,
                BaseTrialDifficulty = m_baseTrialDifficulty.value,
                TrialDifficultyOffset = m_trialDifficultyOffset,
            };
            // With the AllTrials debug cheat on, the configured optional trials are ignored. The
            // loop keeps requesting a trial card not yet in the list until null comes back; for
            // example, with three eligible trials it adds three and stops on the fourth call.
            if(DebugMenu_Cheats.AllTrials)
            {
                TrialCard cheatCard = GetCheatCard(data);
                while(cheatCard != null)
                {
                    data.OptionalTrialCards.Add(cheatCard);
                    cheatCard = GetCheatCard(data);
                }
            }
            else
            {
                // Links that resolve to null or to anything other than a TrialCard are skipped.
                for(int i = 0; i < m_optionalTrialCards.value.Count; ++i)
                {
                    if(m_optionalTrialCards.value[i].Resolve() is TrialCard trialCard)
                    {
                        data.OptionalTrialCards.Add(trialCard);
                    }
                }
            }
            // Unlike the trial list, pool entries are added exactly as Resolve returns them.
            for(int i = 0; i < m_encounterCardPool.value.Count; ++i)
            {
                data.EncounterCardPool.Add(m_encounterCardPool.value[i].Resolve());
            }

            for(int i = 0; i < m_equipmentCardPool.value.Count; ++i)
            {
                data.EquipmentCardPool.Add(m_equipmentCardPool.value[i].Resolve());
            }

            adventure.SetDeckBuilderData(data);
        }
        EndAction();
    }

    /// <summary>
    /// Asks the DefaultAndDiscard sources for a card accepted by CheckCheatCard. The result is null
    /// when nothing matches or the card is not a TrialCard.
    /// </summary>
    private TrialCard GetCheatCard(AdventureDeckBuilder.Data a_data)
    {
        return GetCardSource.GetCard(GetCardSources.Instance.DefaultAndDiscard,
                                     CardType.Trial,
                                     c => CheckCheatCard(a_data, c),
                                     false) as TrialCard;
    }

    /// <summary>
    /// Accepts only trial cards not already chosen, so each pass of the cheat loop returns a
    /// different card.
    /// </summary>
    private bool CheckCheatCard(AdventureDeckBuilder.Data a_data, Card a_card)
    {
        if(a_card.CardType != CardType.Trial)
        {
            return false;
        }
        if(a_data.OptionalTrialCards.Contains(a_card as TrialCard))
        {
            return false;
        }
        return true;
    }
}

[Category("Adventure")]
[Name("Setup Adventure Dungeon")]
public class SetupAdventureDungeonTask : ActionTask, ICardHolder
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<List<MapLayoutSetLink>> m_mapLayoutSets = new BBParameter<List<MapLayoutSetLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_dealerCards = new BBParameter<List<CardLink>>();
    
    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_optionalDealerCardPrefabs = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<int> m_optionalDealerCardLimit = new BBParameter<int>();
    
    [SerializeField]
    [HideInInspector]
    public BBParameter<List<CardLink>> m_fillerCards = new BBParameter<List<CardLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<CardLink> m_endEncounterPrefab = new BBParameter<CardLink>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<StringLink>> m_endEncounterNames = new BBParameter<List<StringLink>>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<CardLink> m_exitEncounterPrefab = new BBParameter<CardLink>();

    [SerializeField]
    [HideInInspector]
    public BBParameter<List<StringLink>> m_exitEncounterNames = new BBParameter<List<StringLink>>();

    public override IEnumerable<string> IconNames
    {
        get
        {
            yield return "task_adventure";
        }
    }

    /// <summary>
    /// Null unless the owning Encounter's Source is an AdventureCard.
    /// </summary>
    private AdventureCard AdventureCard
    {
        get
        {
            Encounter encounter = GetOwner<Encounter>(ownerSystem);
            if(encounter != null)
            {
                return encounter.Source as AdventureCard;
            }
            return null;
        }
    }

    /// <summary>
    /// The end and exit prefabs become null when unset or not an EncounterCard. Dealer cards come
    /// from two places: this task's own lists, tagged with the adventure card's Trial, and every
    /// trial in the player's TrialsData, each tagged with its own trial.
    /// </summary>
    protected override void OnExecute()
    {
        AdventureCard card = AdventureCard;
        if (card != null)
        {
            Adventure adventure = card.Adventure;
            Adventure.DungeonData data = new Adventure.DungeonData
            {
                EndEncounterCardPrefab =
                    m_endEncounterPrefab.value?.Resolve() as EncounterCard,
                ExitEncounterCardPrefab =
                    m_exitEncounterPrefab.value?.Resolve() as EncounterCard,
            };
            if(m_endEncounterNames.value != null)
            {
                // Copied into a new list, so later changes to the blackboard list do not reach the
                // stored data.
                data.EndEncounterNames = new List<StringLink>(m_endEncounterNames.value);
            }
            if(m_exitEncounterNames.value != null)
            {
                data.ExitEncounterNames = new List<StringLink>(m_exitEncounterNames.value);
            }

            if(m_mapLayoutSets.value != null)
            {
                for(int i = 0; i < m_mapLayoutSets.value.Count; ++i)
                {
                    data.MapLayoutSets.Add(m_mapLayoutSets.value[i].Resolve());
                }
            }

            if(m_dealerCards.value != null)
            {
                AddDealerCardData(m_dealerCards.value,
                                  data.DealerCardPrefabs,
                                  card.Trial);
            }
            if(m_optionalDealerCardPrefabs.value != null)
            {
                AddDealerCardData(m_optionalDealerCardPrefabs.value,
                                  data.OptionalDealerCardPrefabs,
                                  card.Trial);
            }

            // Each trial the player holds contributes its own dealer and optional dealer cards, so
            // both pools grow with the number of held trials.
            List<TrialCard> trialCards = Player.Instance.TrialsData.TrialCards;
            for(int i = 0; i < trialCards.Count; ++i)
            {
                Trial trial = trialCards[i].Trial;
                AddDealerCardData(trial.DealerCardPrefabs,
                                  data.DealerCardPrefabs,
                                  trial);
                AddDealerCardData(trial.OptionalDealerCardPrefabs,
                                  data.OptionalDealerCardPrefabs,
                                  trial);
            }
            // The limit is copied as is and is not checked against the optional pool size here.
            data.OptionalDealerCardLimit = m_optionalDealerCardLimit.value;

            if(m_fillerCards.value != null)
            {
                for(int i = 0; i < m_fillerCards.value.Count; ++i)
                {
                    Card fillerCard = m_fillerCards.value[i].Resolve();
                    if(fillerCard != null)
                    {
                        data.FillerCards.Add(fillerCard);
                    }
                }
            }

            adventure.SetDungeonData(data);
        }
        EndAction();
    }

    /// <summary>
    /// Resolves each link, drops null results and forwards to the List&lt;Card&gt; overload.
    /// </summary>
    private void AddDealerCardData(List<CardLink> a_cardLinks,
                                   List<Adventure.DungeonData.DealerCardData> a_dealerCardDataList,
                                   Trial a_trial)
    {
        List<Card> cards = new List<Card>();
        for(int i = 0; i < a_cardLinks.Count; ++i)
        {
            Card card = a_cardLinks[i].Resolve();
            if(card != null)
            {
                cards.Add(card);
            }
        }
        AddDealerCardData(cards, a_dealerCardDataList, a_trial);
    }

    /// <summary>
    /// Adds at most one DealerCardData per call, and only when at least one non-null card remains.
    /// For example, three cards of which one is null give a single entry holding two cards, while
    /// all-null or empty input adds nothing. The fresh list keeps the entry from sharing a caller's
    /// list, such as a trial's DealerCardPrefabs.
    /// </summary>
    private void AddDealerCardData(List<Card> a_cards,
                                   List<Adventure.DungeonData.DealerCardData> a_dealerCardDataList,
                                   Trial a_trial)
    {
        List<Card> cards = new List<Card>();
        for(int i = 0; i < a_cards.Count; ++i)
        {
            Card card = a_cards[i];
            if(card != null)
            {
                cards.Add(card);
            }
        }

        if(cards.Count > 0)
        {
            Adventure.DungeonData.DealerCardData dealerCardData = new()
            {
                Trial = a_trial,
                CardPrefabs = cards
            };
            a_dealerCardDataList.Add(dealerCardData);
        }
    }

    /// <summary>
    /// Lazily yields the resolved dealer cards, then the end and exit encounter cards, skipping
    /// null results. Optional dealer cards and filler cards are not included.
    /// </summary>
    public IEnumerable<Card> GetCards()
    {
        if(m_dealerCards.value != null)
        {
            for(int i = 0; i < m_dealerCards.value.Count; ++i)
            {
                Card result = m_dealerCards.value[i].Resolve();
                if(result != null){ yield return result; }
            }
        }
        if(m_endEncounterPrefab.value != null)
        {
            Card result = m_endEncounterPrefab.value.Resolve();
            if(result != null){ yield return result; }
        }
        if(m_exitEncounterPrefab.value != null)
        {
            Card result = m_exitEncounterPrefab.value.Resolve();
            if(result != null){ yield return result; }
        }
        yield break;
    }
}
