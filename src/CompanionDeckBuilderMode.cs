/*
 * Runs the companion step of the deck builder. InitCardSetContainer builds one display slot per
 * qualifying companion asset, chains the slots for left/right navigation and registers them with
 * the deck container's motion config. Selecting a slot card adds it to the deck, and selecting a
 * deck card removes it. When the dungeon allows a single companion and one is already chosen,
 * adding becomes a swap. Before a swap or removal, the deck data is edited for a trial, checked
 * with PlayerDeckUtils for cards it would invalidate, then restored, and a prompt asks for
 * confirmation if anything would be lost. StopBuilding destroys the slots again.
 */
using Fentera;
using Fentera.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Random = UnityEngine.Random;

public class CompanionDeckBuilderMode : DeckBuilderMode<CompanionCard>
{

    [SerializeField]
    private UICompanionDeckSlot m_slotPrefab;

    [SerializeField]
    private UISelectableGroup m_slotSelectableGroup;

    [SerializeField]
    private CardContainer m_deckContainer;

    [SerializeField]
    private Dialogue m_companionRequirementPrompt;

    [SerializeField]
    private StringLink m_addText;

    [SerializeField]
    private StringLink m_replaceText;

    [SerializeField]
    private Transition m_slotsTransition;

    [SerializeField]
    private FlightPath m_removeFlightPath;

    [SerializeField]
    private CompanionBrowser m_companionBrowser;

    /// <summary>
    /// Slots in deck builder order, filled by InitCardSetContainer and emptied by StopBuilding;
    /// index 0 supplies the default selectable.
    /// </summary>
    private List<UICompanionDeckSlot> m_slots = new List<UICompanionDeckSlot>();

    public override PlayerCardSet CardSet => Player.Instance.DeckCardSet;
    public override List<CardData> Source => PlayerDeckDataOwner.PlayerDeckData.CompanionCardData;
    /// <summary>
    /// No rarity rules apply to companions, so invalidation checks are given an empty rule set.
    /// </summary>
    public override IEnumerable<Dungeon.CardRarityRule> RarityRules => Enumerable.Empty<Dungeon.CardRarityRule>();
    public override int CardLimit => Challenge.Instance.Dungeon.CompanionCardCount;
    public override bool UseStockpileCards => true;

    // how this mode determines if its available
    protected override bool CanAddToDeck => base.CanAddToDeck || CanReplace;

    /// <summary>
    /// True only when the dungeon allows exactly one companion and one is already in the deck. For
    /// example, with a limit of 1 and a count of 1, selecting another companion swaps it in rather
    /// than being refused.
    /// </summary>
    private bool CanReplace => CardLimit == 1 && Source.Count == 1;

    public override CardContainer PlayerDeckContainer => m_deckContainer;

    /// <summary>
    /// Reports insufficient only when the base check fails and the dungeon does not mark companions
    /// as optional, so an optional companion never blocks the deck.
    /// </summary>
    public override bool IsInsufficient
    {
        get
        {
            if (!base.IsInsufficient) { return false; }
            return Challenge.Instance.Dungeon.CompanionRequirement != Dungeon.CompanionRequirementType.Optional;
        }
    }

    /// <summary>
    /// Looks up the asset by the Id of the first deck entry; null when the deck has no companion.
    /// </summary>
    public CompanionCard CurrentCompanionCardPrefab
    {
        get
        {
            CardData companionCardData = Source.FirstOrDefault();
            if (companionCardData != null) { return AssetManager.Instance.Cards.GetById(companionCardData.Id) as CompanionCard; }
            return null;
        }
    }
    /// <summary>
    /// Null when the pool is empty or its first card is not a CompanionCard.
    /// </summary>
    public CompanionCard FirstCompanionCardInPool
    {
        get
        {
            Card card = CardPool.FirstOrDefault();
            if (card != null) { return card as CompanionCard; }
            return null;
        }
    }

    protected override void Start()
    {
        base.Start();
        m_slotSelectableGroup.GetDefaultSelectable = GetDefaultSlotSelectable;
    }

    /// <summary>
    /// An addon card is kept only if its addon is known and no kept card shares its
    /// CompanionTypeMask, so the first one met in asset order wins for each mask. A card without an
    /// addon is kept if any of its sources resolves to a ChallengeCard.
    /// </summary>
    protected override void InitCardSetContainer()
    {
        List<CompanionCard> companionCards = new List<CompanionCard>();
        foreach (var card in AssetManager.Instance.Cards.Assets)
        {
            CompanionCard companionCard = card as CompanionCard;
            if (companionCard != null)
            {
                // this card is an addon extension, and the addon is known
                if (companionCard.AddonContentComponent != null)
                {
                    // don't add if there is already one of this type
                    if (companionCard.AddonContentComponent.IsKnown())
                    {
                        if (!companionCards.Any(c => c.CompanionTypeMask == companionCard.CompanionTypeMask))
                        {
                            companionCards.Add(companionCard);
                        }
                    }
                }
                // this card is an always on companion
                else
                {
                    for (int i = 0; i < companionCard.Sources.Count; i++)
                    {
                        ChallengeCard source = companionCard.Sources[i].Resolve() as ChallengeCard;
                        if (source != null)
                        {
                            companionCards.Add(companionCard);
                            // Stops after the first matching source so the same card is not added
                            // more than once.
                            break;
                        }
                    }
                }
            }
        }

        // sort companions by their deck builder order
        companionCards.Sort((CompanionCard a, CompanionCard b) => a.DeckBuilderOrder.CompareTo(b.DeckBuilderOrder));

        // Setup display slots
        {
            // Builds a comma-separated list of asset names for the log line, ending with a
            // trailing comma.
            System.Text.StringBuilder t = new System.Text.StringBuilder();
            foreach (CompanionCard s in companionCards)
            {
                t.Append(s.name).Append(',');
            }
            Debug.Log($"[COMPANIONS] {t.ToString()}");
            // Empties the group before adding new slots, so a rebuild does not keep selectables
            // from an earlier one.
            m_slotSelectableGroup.Clear(false);
            m_slotSelectableGroup.ClearChildren();
            for (int i = 0; i < companionCards.Count; ++i)
            {
                UICompanionDeckSlot slot = UICompanionDeckSlot.Create(m_slotPrefab, companionCards[i], m_companionBrowser.ContentTransform, OnEmptySlotSelected);
                slot.Container.OnCardHoveredEvent += OnBuildCardHovered;
                m_slotSelectableGroup.AddChild(slot.Container.SelectableGroup);
                // Links each slot to the one before it, so the first slot has no left neighbour,
                // the last has no right neighbour, and navigation does not wrap.
                if (m_slots.Count > 0)
                {
                    UICompanionDeckSlot prev = m_slots[m_slots.Count - 1];
                    slot.Container.SelectableGroup.selectOnLeft = prev.Container.SelectableGroup;
                    prev.Container.SelectableGroup.selectOnRight = slot.Container.SelectableGroup;
                }
                // Registers the slot container with the remove flight path, which shapes how cards
                // fly back into it; StopBuilding undoes this with RemoveTo.
                m_deckContainer.CardMotionConfig.AddTo(slot.Container, m_removeFlightPath);
                m_slots.Add(slot);
            }
            m_companionBrowser.Reposition();
        }
    }

    /// <summary>
    /// Focuses the slot group if any slot holds a card and the deck container otherwise, then locks
    /// selection to it within the browser group.
    /// </summary>
    public override void SelectBuild()
    {
        UISelectableGroup group = GetDefaultSlotSelectableGroup();
        UISelection.UnlockHoveredObject(group);
        UISelection.UnlockGroup(group);
        UISelection.TryClearGroup(group);
        UISelection.TrySetGroup(group);
        UISelection.LockGroup(group, DeckBuilder.Instance.BrowserSelectableGroup);
    }

    public override void ResumeSelectBuild()
    {
        UISelectableGroup group = GetDefaultSlotSelectableGroup();

        UISelectable last_hovered = DeckBuilder.Instance.BrowserSelectableGroup.LastHovered;
        // Prefers the group of the last hovered browser selectable, so returning from a dialogue
        // or addon screen keeps the previous focus.
        if (last_hovered != null) { group = last_hovered.Group; }

        UISelection.UnlockHoveredObject(group);
        UISelection.UnlockGroup(group);
        UISelection.TryClearGroup(group);
        UISelection.TrySetGroup(group);
        UISelection.LockGroup(group, DeckBuilder.Instance.BrowserSelectableGroup);
    }

    public override void StartBuilding(ModeDelegate a_callback)
    {
        m_slotsTransition.SetAutoShow();
        base.StartBuilding(a_callback);
    }

    public override void StopBuilding()
    {
        base.StopBuilding();
        // Each slot is detached from the motion config before its GameObject is destroyed, and the
        // list is cleared afterwards.
        for (int i = m_slots.Count - 1; i >= 0; --i)
        {
            UICompanionDeckSlot slot = m_slots[i];
            slot.OnRemove();
            m_deckContainer.CardMotionConfig.RemoveTo(slot.Container);
            ObjectUtils.Destroy(slot.gameObject);
        }
        m_slots.Clear();
        m_companionBrowser.Reposition();
        m_slotsTransition.SetAutoHide(false);
    }

    protected override void AttachSelectionEvents()
    {
        m_deckContainer.SelectableGroup.OnChildHoveredEvent += OnContainerChildHovered;
        m_deckContainer.SelectableGroup.SelectAction = OnDeckCardSelected;
        m_deckContainer.SelectableGroup.CancelAction = Back;
        // Clearing the fallthrough actions means that only selecting an actual card or slot
        // triggers an add or a removal.
        m_deckContainer.SelectableGroup.FallthroughSelectable.SelectAction = null;
        m_deckContainer.OnCardHoveredEvent += OnBuildCardHovered;

        m_slotSelectableGroup.SelectAction = OnSlotCardSelected;
        m_slotSelectableGroup.FallthroughSelectable.SelectAction = null;
        m_slotSelectableGroup.CancelAction = Back;
        // Only slots already in m_slots get the hover handler, so the slots must exist before this
        // runs.
        for (int i = 0; i < m_slots.Count; i++)
        {
            UICompanionDeckSlot slot = m_slots[i];
            slot.Container.SelectableGroup.OnChildHoveredEvent += OnContainerChildHovered;
        }
        base.AttachSelectionEvents();
    }

    protected override void DetachSelectionEvents()
    {
        m_deckContainer.SelectableGroup.OnChildHoveredEvent -= OnContainerChildHovered;

        m_slotSelectableGroup.OnChildHoveredEvent -= OnContainerChildHovered;
        for (int i = 0; i < m_slots.Count; i++)
        {
            UICompanionDeckSlot slot = m_slots[i];
            slot.Container.SelectableGroup.OnChildHoveredEvent -= OnContainerChildHovered;
        }
        base.DetachSelectionEvents();
    }

    /// <summary>
    /// Returns the first empty slot container whose companion type the card contains. For example,
    /// if the card matches slots 2 and 4 and slot 2 is occupied, slot 4 is returned. Returns null
    /// for a non-companion card or when every matching slot is full.
    /// </summary>
    protected override CardContainer GetCardSetContainer(Card a_card)
    {
        var companionCard = a_card as CompanionCard;
        if (companionCard != null)
        {
            for (int i = 0; i < m_slots.Count; ++i)
            {
                UICompanionDeckSlot slot = m_slots[i];
                if (companionCard.ContainsCompanionType(slot.CompanionType))
                {
                    if (slot.Container.Cards.Count == 0) { return slot.Container; }
                }
            }
        }
        return null;
    }

    protected override void OnUserModifiedCardSet()
    {
        // Any manual change turns off automatic companion selection for this challenge's deck.
        Challenge.Instance.PlayerDeckData.AutoCompanion = false;
    }

    protected override void OnAddToDeck(Card a_card)
    {
        Card.Deal(new Card.DealData { Card = a_card, ToContainer = m_deckContainer });
    }

    protected override void OnRemoveFromDeck(Card a_card)
    {
        Card.Deal(new Card.DealData { Card = a_card, ToContainer = GetCardSetContainer(a_card) });
        // Deals the card back to its slot and brings that companion into view in the browser.
        m_companionBrowser.ShowCompanion(a_card as CompanionCard);
    }

    /// <summary>
    /// A trial swap runs only when CanReplace is true; otherwise invalidationData stays empty and
    /// the card is added at once. It returns false whenever the prompt is shown, because the add
    /// then waits for the player's choice.
    /// </summary>
    protected override bool TryAddToDeck(Card a_card)
    {
        List<PlayerDeckUtils.InvalidationData> invalidationData = new List<PlayerDeckUtils.InvalidationData>();
        if (CanReplace)
        {
            List<PlayerDeckUtils.InvalidationSource> invalidationSources = new List<PlayerDeckUtils.InvalidationSource>();
            // Gathers sources from every mode so the check covers the whole deck, not just
            // companions.
            foreach (DeckBuilderMode mode in DeckBuilder.Instance.AllModes)
            {
                invalidationSources.Add(new PlayerDeckUtils.InvalidationSource(mode.Source, mode.CardPool));
            }
            // Source[0] exists here because CanReplace requires exactly one entry.
            CardData toRemove = Source[0];
            PlayerDeckUtils.RemoveCardData(toRemove, PlayerDeckDataOwner, Source);
            PlayerDeckUtils.AddCardData(a_card.CardData, PlayerDeckDataOwner, Source);
            invalidationData = PlayerDeckUtils.GetInvalidationData(PlayerDeckDataOwner, Source, invalidationSources, RarityRules);
            // Undoes the trial in reverse order, so the deck data is unchanged before any prompt
            // is shown.
            PlayerDeckUtils.RemoveCardData(a_card.CardData, PlayerDeckDataOwner, Source);
            if (toRemove != null) { PlayerDeckUtils.AddCardData(toRemove, PlayerDeckDataOwner, Source); }
        }
        
        if (invalidationData.Count > 0)
        {
            Dialogue dialogue = Dialogue.Show(m_companionRequirementPrompt);
            // Option 0 commits the add and applies the invalidations; the card is added only
            // through that option.
            dialogue.SetOptionAction(0, delegate { AddCompanion(invalidationData, dialogue, a_card); });
            return false;
        }

        AddCompanion(invalidationData, null, a_card);
        return true;
    }

    #region Event Handlers

    /// <summary>
    /// Same rule as the default selectable: the slot group if any slot holds a card, otherwise the
    /// deck container's group.
    /// </summary>
    private UISelectableGroup GetDefaultSlotSelectableGroup()
    {
        for (int i = 0; i < m_slots.Count; ++i)
        {
            if (m_slots[i].Container.Cards.Count > 0) { return m_slotSelectableGroup; }
        }

        return this.PlayerDeckContainer.SelectableGroup;
    }

    private void OnSlotCardSelected(UISelectable a_selectable)
    {
        // A selectable carrying a Card means a companion is ready to add; one without a Card is an
        // empty slot, which handles its own selection.
        Card card = a_selectable.GetComponent<Card>();
        if (card != null)
        {
            TryAddToDeck(a_selectable.GetComponent<Card>());
        }
        else
        {
            UICompanionDeckSlot slot = m_slots.Find((s) => s.Selectable == a_selectable);
            if (slot != null)
            {
                slot.OnEmptySelect();
            }
        }
    }

    private void OnEmptySlotSelected(CompanionCard a_companionCard)
    {
        // Acts only for an addon companion that is known but not unlocked, and opens the
        // pre-purchase menu for the first parent set available on this platform. Nothing opens if
        // no parent set is available on the platform.
        if (a_companionCard.AddonContentComponent != null && a_companionCard.AddonContentComponent.IsKnown() && !a_companionCard.AddonContentComponent.IsUnlocked())
        {
            Addon addon = a_companionCard.AddonContentComponent.Parent;
            AddonSet parentSet = null;
            foreach (AddonSetLink addonSetLink in addon.ParentSets)
            {
                AddonSet addonSet = addonSetLink.Resolve();
                if (addonSet.IsAvailableOnPlatform)
                {
                    parentSet = addonSet;
                    break;
                }
            }
            if (parentSet != null) { MenuManager.Instance.AddonPrePurchase.Open(HandleOnAddonContentClose, parentSet, false); }
        }
    }

    private void RefreshSlots()
    {
        foreach (var slot in m_slots)
        {
            UICompanionDeckSlot.RefreshRequirements(slot);
        }
    }

    private void OnDeckCardSelected(UISelectable a_selectable)
    {
        Card card = a_selectable.GetComponent<Card>();
        List<PlayerDeckUtils.InvalidationData> invalidationData = new List<PlayerDeckUtils.InvalidationData>();
        List<PlayerDeckUtils.InvalidationSource> invalidationSources = new List<PlayerDeckUtils.InvalidationSource>();
        foreach (DeckBuilderMode mode in DeckBuilder.Instance.AllModes)
        {
            invalidationSources.Add(new PlayerDeckUtils.InvalidationSource(mode.Source, mode.CardPool));
        }
        // Removes the card for a trial, checks what its absence would invalidate, then re-adds it
        // before deciding whether to prompt.
        PlayerDeckUtils.RemoveCardData(card.CardData, PlayerDeckDataOwner, Source);
        invalidationData = PlayerDeckUtils.GetInvalidationData(PlayerDeckDataOwner, Source, invalidationSources, RarityRules);
        PlayerDeckUtils.AddCardData(card.CardData, PlayerDeckDataOwner, Source);

        if (invalidationData.Count > 0)
        {
            Dialogue dialogue = Dialogue.Show(m_companionRequirementPrompt);
            dialogue.SetOptionAction(0, delegate { RemoveCompanion(invalidationData, dialogue, card); });
        }
        else
        {
            RemoveCompanion(invalidationData, null, card);
        }
    }

    private void Back(UISelectable a_selectable)
    {
        DeckBuilder.Instance.Build(null);
    }

    #endregion

    /// <summary>
    /// Returns the top card of the first slot if that slot has cards, the slot itself if it is
    /// empty, and null if there are no slots.
    /// </summary>
    private UISelectable GetDefaultSlotSelectable()
    {
        if (m_slots.Count > 0)
        {
            UICompanionDeckSlot slot = m_slots[0];
            if (slot.Container.Cards.Count > 0)
            {
                return slot.Container.TopCard.Selectable;
            }
            else
            {
                return slot.Selectable;
            }
        }
        return null;
    }

    private void AddCompanion(List<PlayerDeckUtils.InvalidationData> a_invalidationData, Dialogue a_dialogue, Card a_card)
    {
        if (a_dialogue != null) { a_dialogue.Close(); }
        if (CanReplace) { Replace(a_card); }
        else { base.TryAddToDeck(a_card); }
        // Invalidations are applied only after the deck change, matching the state that was
        // checked in the trial.
        PlayerDeckUtils.ApplyInvalidationData(a_invalidationData);
    }

    private void RemoveCompanion(List<PlayerDeckUtils.InvalidationData> a_invalidationData, Dialogue a_dialogue, Card a_card)
    {
        if (a_dialogue != null) { a_dialogue.Close(); }
        RemoveFromDeck(a_card);
        PlayerDeckUtils.ApplyInvalidationData(a_invalidationData);
    }

    /// <summary>
    /// Finds the pool card whose InstanceId matches the current companion's data; First throws if
    /// none matches. That card returns to its slot and its data is removed before the new card is
    /// added, keeping the count within the limit of one.
    /// </summary>
    private void Replace(Card a_card)
    {
        CardData cardDataToRemove = Source[0];
        Card cardToRemove = CardPool.First((c) => c.CardData.InstanceId == cardDataToRemove.InstanceId);
        CardContainer fromContainer = GetCardSetContainer(cardToRemove);
        Card.Deal(new Card.DealData { Card = cardToRemove, ToContainer = fromContainer });
        PlayerDeckUtils.RemoveCardData(cardToRemove.CardData, PlayerDeckDataOwner, Source);
        UIManager.Instance.TriggerEffect("deckbuilder_remove");
        OnUserModifiedCardSet();
        AddToDeck(a_card);
    }

    protected override void RefreshCardSetContext(Card a_card = null)
    {
        base.RefreshCardSetContext(a_card);
        // The slot group prompt reads as replace when a swap would occur, and as add otherwise.
        m_slotSelectableGroup.SelectContextText = (!CanReplace) ? m_addText : m_replaceText;
    }

    private void HandleOnAddonContentClose()
    {
        // If new addons were applied, leaves the deck builder for the token-unlock state;
        // otherwise refreshes slot requirements and restores the earlier selection.
        if (AddonManager.Instance.ApplyNewAddons())
        {
            DeckBuilder.Instance.Build(null);
            DeckBuilder.Instance.BackToChallengeMap();
            Game.Instance.SetActiveGameState<GameState_TokenUnlock>();
        }
        else
        {
            RefreshSlots();
            ResumeSelectBuild();
        }
    }
}
