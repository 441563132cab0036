/*
 * Chooses map sizes for the adventure that owns this task. It collects the distinct slot counts of
 * the given layout sets. It then counts the encounter cards the adventure may field: the deck,
 * dealer cards, trial dealer cards, a capped number of optional cards and filler cards.
 * DungeonSizeFit.GetCombos gets the slot counts and the card count, and one of the combos it
 * returns is picked at random into m_target. Nothing is computed unless the owning encounter's
 * source is an AdventureCard.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;
using System;
using System.Collections.Generic;

[Category("Adventure")]
[Name("Get Adventure Map Sizes")]
public class GetAdventureMapSizesTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<List<MapLayoutSetLink>> m_source = new BBParameter<List<MapLayoutSetLink>>();
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_dmCards = new BBParameter<List<CardLink>>();
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_optionalDmCards = new BBParameter<List<CardLink>>();
    [SerializeField, HideInInspector]
    public BBParameter<int> m_optionalDmCardLimit = new BBParameter<int>();
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_fillerCards = new BBParameter<List<CardLink>>();
    [SerializeField, HideInInspector]
    public BBParameter<List<int>> m_target = new BBParameter<List<int>>();

    /// <summary>
    /// Looks up the owning Encounter on each access; it is null when there is no encounter or its
    /// source is not an AdventureCard.
    /// </summary>
    private AdventureCard AdventureCard
    {
        get
        {
            Encounter encounter = GetOwner<Encounter>(ownerSystem);
            if (encounter != null)
            {
                return encounter.Source as AdventureCard;
            }

            return null;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        AdventureCard card = AdventureCard;
        if (card != null)
        {
            // Create list of available sizes (and make unique)
            List<int> originalSizeSet = new List<int>();

            for (int i = 0; i < m_source.value.Count; i++)
            {
                MapLayoutSet mapLayoutSet = m_source.value[i].Resolve();

                for (int j = 0; j < mapLayoutSet.Entries.Count; j++)
                {
                    MapLayoutSet.Entry entry = mapLayoutSet.Entries[j];
                    int mapSize = entry.Definition.Data.BasicEncounterSlotCount;

                    if (originalSizeSet.Contains(mapSize) == false)
                        originalSizeSet.Add(mapSize);
                }
            }

            // Count the number of encounters this adventure may have
            int numEncounterCards = DeckManager.Instance.EncounterDeck.Cards.Count; // Account for all the cards in the encounter deck

            // Add Active Dealer encounter card
            for (int i = 0; i < m_dmCards.value.Count; i++)
            {
                EncounterCard dealerCard = m_dmCards.value[i].Resolve() as EncounterCard;
                if (dealerCard != null)
                {
                    numEncounterCards += 1;
                }
            }

            // Add optional dealer encounter card
            int optionalDmCardCount = 0;
            // Optional cards are pooled in their own count so that the limit can be applied once
            // to all of them.
            if (m_optionalDmCards.value != null) {
                for (int i = 0; i < m_optionalDmCards.value.Count; i++)
                {
                    EncounterCard dealerCard = m_optionalDmCards.value[i].Resolve() as EncounterCard;
                    if (dealerCard != null)
                    {
                        optionalDmCardCount += 1;
                    }
                }
            }

            // Add all the trial cards' possible encounter cards
            Trials.Data data = Player.Instance.TrialsData;
            // For each trial card, required dealer prefabs add to the main count and optional ones
            // join the optional pool.
            for (int i = 0; i < data.TrialCards.Count; i++)
            {
                Trial trial = data.TrialCards[i].Trial;
                for (int j = 0; j < trial.DealerCardPrefabs.Count; j++)
                {
                    EncounterCard dealerCard = trial.DealerCardPrefabs[j] as EncounterCard;
                    if (dealerCard != null)
                    {
                        numEncounterCards += 1;
                    }
                }

                for (int j = 0; j < trial.OptionalDealerCardPrefabs.Count; j++)
                {
                    EncounterCard dealerCard = trial.OptionalDealerCardPrefabs[j] as EncounterCard;
                    if (dealerCard != null)
                    {
                        optionalDmCardCount += 1;
                    }
                }
            }

            // Caps the optional pool: 5 optional cards with a limit of 3 add 3, and a limit of 0
            // adds none.
            numEncounterCards += Mathf.Min(optionalDmCardCount, m_optionalDmCardLimit.value);

            // Add Filler encounter cards
            for (int i = 0; i < m_fillerCards.value.Count; i++)
            {
                EncounterCard fillerCard = m_fillerCards.value[i].Resolve() as EncounterCard;
                if (fillerCard != null)
                {
                    numEncounterCards += 1;
                }
            }

            // Calculate optimal/closest dungeon sizes
            List<DungeonSizeFit.Combo> combos = DungeonSizeFit.GetCombos(originalSizeSet, numEncounterCards, 0);
            // The integer Random.Range excludes its upper bound, so the index falls between 0 and
            // combos.Count - 1.
            int comboIndex = UnityEngine.Random.Range(0, combos.Count);
            // Copies the chosen sizes into a new list, so later changes to the blackboard list
            // leave the combo untouched.
            m_target.value = new List<int>(combos[comboIndex].MapSizes);

            if (m_target.value.Count > 0)
            {
                // Joins the sizes with commas for the log, for example "4, 6".
                string sizes = string.Empty;
                for (int i = 0; i < m_target.value.Count; i++)
                {

                    if (i > 0) sizes += ", ";
                    sizes += m_target.value[i].ToString();
                }

                Debug.Log(string.Format("Found {0} map layouts for Adventure {1}  with {2} encounters ({3})",
                    m_target.value.Count, AdventureCard.CardData.Id, numEncounterCards, sizes));
            }
        }

        EndAction();
    }
}
