/*
 * Fills every empty grid cell on the map with a fresh copy of one encounter card prefab. OnExecute
 * compares the grid's cell count with the slots that exist, and ends at once when none are
 * missing. Otherwise it creates the first card and hands it to OnUnzoom, either directly or
 * through the card zoom's confirm action. OnUnzoom gathers the empty slots, creating any missing
 * ones. It then creates one card per slot and turns each pair into a map appendage. The action
 * ends only when MapAppendage.Apply calls back into OnMapAppendagesArrived.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;
using Fentera.Data;
using System.Collections.Generic;

[Name("Fill Empty Map")]
[Category("Map")]
public class FillEmptyMapTask : ActionTask, ICardHolder
{
    /// <summary>
    /// When true, the first card skips the zoom and OnUnzoom runs immediately inside OnExecute.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_skipZoom;
    [SerializeField, HideInInspector]
    public bool m_hidden;
    /// <summary>
    /// When true, each placed card that is an EncounterCard has its activation count increased once
    /// before it is placed.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_complete;
    [SerializeField, HideInInspector]
    public CardLink m_encounterCardPrefab = new CardLink();
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_bbNewCards = new BBParameter<List<CardLink>>();

    /// <summary>
    /// Cards for the current run; entry i is paired with empty slot i in OnUnzoom.
    /// </summary>
    private List<Card> m_cards = new List<Card>();

    protected override void OnExecute()
    {
        MapLayout mapLayout = Map.Instance.MapLayout;
        int mapSlotSize = mapLayout.GridWidth * mapLayout.GridHeight;
        // Counts only cells with no slot object: a 4x3 grid with 10 slots gives 12 - 10 = 2. Slots
        // that exist but hold no cards are not counted here, so if every cell has a slot the
        // action ends without placing anything.
        int numEmptySlots = mapSlotSize - mapLayout.Slots.Count;
        if (numEmptySlots > 0)
        {
            // Get the first encounter card
            Card card = Card.Create(m_encounterCardPrefab.Resolve(), DeckManager.Instance.EncounterDeck);
            card.CardData.InstantiatedOnDemand = true; 

            if (m_skipZoom)
            {
                // OnUnzoom is the only way forward, whether it is called here or later by the
                // zoom's ConfirmAction once the player continues.
                OnUnzoom(card);
            }
            else
            {
                // Show it in the card zoom
                CardZoom.ZoomData zoomData = new CardZoom.ZoomData()
                {
                    Card = card,
                    ConfirmAction = OnUnzoom,
                    ConfirmText = UIStrings.Instance.Continue,
                };

                UI3D.Instance.CardZoom.Zoom(zoomData);
            }
        }
        else
        {
            EndAction(true);
        }
    }

    protected override string info
    {
        get
        {
            // Editor summary naming the prefab that the link resolves to.
            return "Fill empty slots on the map with: " + m_encounterCardPrefab.Resolve();
        }
    }

    private void OnUnzoom(Card a_card)
    {
        // Unlock & block
        UISelection.UnlockGroup(a_card.Selectable);
        // The shown card is unlocked from its selection group and then blocked, so it cannot be
        // picked while it moves to the map.
        UISelection.BlockSelection(a_card.Selectable);

        // Get empty slots
        List<MapLayoutSlot> emptySlots = new List<MapLayoutSlot>();
        {
            Map dungeon = Map.Instance;
            MapLayout dungeonLayout = dungeon.MapLayout;

            // Walks every cell, column by column. A cell with no slot gets a new slot allowing
            // only the Default category, and that slot counts as empty. A slot that exists but
            // holds no cards also counts as empty.
            for (int x = 0; x < dungeonLayout.GridWidth; x++)
            {
                for (int y = 0; y < dungeonLayout.GridHeight; y++)
                {
                    Vector2 index = new Vector2(x, y);
                    MapLayoutSlot slot = dungeonLayout.GetSlot(index);
                    if (slot == null)
                    {
                        // Create missing slot
                        MapSlotData slotData = new MapSlotData();
                        slotData.AllowedCategories = (int)MapLayoutSlot.Category.Default;
                        slot = dungeonLayout.CreateSlot(x, y, slotData);
                        emptySlots.Add(slot);
                    }
                    else if (slot.Cards.Count == 0)
                    {
                        // Slot is empty
                        emptySlots.Add(slot);
                    }
                }
            }
        }

        // Cleared so cards from an earlier run are not paired with this run's slots.
        m_cards.Clear();
        m_cards.Add(a_card);

        // Start at 1, since we've already got the first card ready
        for (int i = 1; i < emptySlots.Count; i++)
        {
            Card card = Card.Create(m_encounterCardPrefab.Resolve(), UI3D.Instance.CardZoom.Container);
            card.CardData.InstantiatedOnDemand = true; 

            m_cards.Add(card);
        }

        // Create map appendages for the cards
        List<MapAppendage> appendages = new List<MapAppendage>();
        // Card i is placed in empty slot i, in the column-by-column order of the scan above.
        for (int i = 0; i < m_cards.Count; i++)
        {
            Card card = m_cards[i];
            MapLayoutSlot mapSlot = emptySlots[i];

            if (m_complete)
            {
                EncounterCard encounterCard = card as EncounterCard;
                if (encounterCard != null)
                    encounterCard.IncreaseActivationCount();
            }

            // Visually create the appendage
            MapAppendage appendage = MapAppendage.Create(card, mapSlot);
            appendages.Add(appendage);

            // The output list is only appended to when both the parameter and its list exist.
            if (m_bbNewCards != null && m_bbNewCards.value != null)
                m_bbNewCards.value.Add(new CardLink(card));
        }

        // Apply real data
        MapAppendage.Apply(appendages, Map.Instance, OnMapAppendagesArrived, false, !m_hidden);
    }

    private void OnMapAppendagesArrived()
    {
        EndAction(true);
    }

    #region ICardHolder

    /// <summary>
    /// Yields the resolved prefab, not the cards created at run time, and yields nothing when the
    /// link resolves to null.
    /// </summary>
    public IEnumerable<Card> GetCards()
    {
        Card card = m_encounterCardPrefab.Resolve();
        if (card != null)
            yield return card;
    }

    #endregion
}
