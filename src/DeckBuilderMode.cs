/*
 * Runs one tab of the deck builder. It builds a pool of card instances from a source list, then
 * keeps each instance in either the pool container or the deck container, depending on whether its
 * data is in Source. It also checks the result against the card limit and the rarity rules. Init
 * rebuilds the pool, StartBuilding deals the chosen cards into the player deck,
 * PopulatePlayerCardSet lays out the remaining cards under the active filters, and StopBuilding
 * ends the session. AddToDeck and RemoveFromDeck edit Source, call the subclass hooks and raise
 * the change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using UnityEngine;

using Debug = UnityEngine.Debug;

public abstract class DeckBuilderMode : MonoBehaviour
{
    public delegate void ModeDelegate(DeckBuilderMode a_mode);
    public delegate void ModeBoolDelegate(DeckBuilderMode a_mode, bool a_bool);

    [SerializeField]
    private StringLink m_titleString = new StringLink();

    [SerializeField]
    private StringLink m_descString = new StringLink();

    [SerializeField]
    private TraitCategory[] m_traitCategories;

	[SerializeField]
	private DeckBuilderDeck m_deck;

    [SerializeField]
    private CardTraitSummary m_cardTraitSummary;

    [SerializeField] private Dialogue m_pinnedDialoguePrefab;

	private List<Card> m_cardPool = new List<Card>();

    private List<DeckBuilderFilter> m_activeFilters;

    /// <summary>
    /// Card count seen at the last Init. It starts at -1, so the first Init never reports new cards
    /// as unlocked.
    /// </summary>
    private int m_prevNumCards = -1;

    public ModeDelegate OnSelected;
    public ModeDelegate OnCancelled;
    public ModeDelegate OnCardCountChanged;
    public ModeBoolDelegate OnDisplay;
    public Card.CardDelegate OnCardAddedToDeck;
    public Card.CardDelegate OnCardRemovedFromDeck;
    public UISelectableGroup.ChildHoverDelegate OnContainerChildHoveredEvent;
    public Card.CardDelegate OnBuildCardHoveredEvent;

    /// <summary>
    /// By default a card can be added only while Source holds fewer cards than CardLimit.
    /// </summary>
    protected virtual bool CanAddToDeck { get { return IsInsufficient; } }

    public virtual bool UseStockpileCards { get { return Challenge.Instance.Dungeon.UseStockpiles; } }
    public virtual bool IsInsufficient { get { return Source.Count < CardLimit; } }

    public abstract PlayerCardSet CardSet { get; }
    public abstract int CardLimit { get; }

    public abstract List<CardData> Source { get; }

    public abstract List<Card> CardPoolSourceCards { get; }

    public abstract IEnumerable<Dungeon.CardRarityRule> RarityRules { get; }

    public abstract CardContainer PlayerDeckContainer { get; }

	public DeckBuilderDeck Deck { get { return m_deck; } }

    public StringLink Title { get { return m_titleString; } }
    public StringLink Description { get { return m_descString; } }
    public List<Card> CardPool { get { return m_cardPool; } }

    public bool Locked { get { return !Deck.Container.Selectable.IsSelectable; } }
    protected CardTraitSummary CardTraitSummary { get { return m_cardTraitSummary; } }

    public Dialogue PinnedDialoguePrefab => m_pinnedDialoguePrefab;

    public IPlayerDeckDataOwner PlayerDeckDataOwner { get { return Challenge.Instance; } }

    /// <summary>
    /// Ready means the rarity rules hold and, when the deck is below its limit, the pool is
    /// non-empty and every pool card is already in Source. Example: limit 3, Source 2, and a pool
    /// of 2 cards that are both in Source gives true; an empty pool gives false.
    /// </summary>
    public bool IsReady
    {
        get
        {
            if (IsInsufficient)
            {
                bool inPool = CardPool.Count > 0;
                for (int i = 0; i < CardPool.Count; ++i)
                {
                    Card card = CardPool[i];
                    if (!PlayerDeckUtils.ContainsCard(Source, card))
                    {
                        inPool = false;
                        break;
                    }
                }
                if (!inPool)
                {
                    return false;
                }
            }

            if (!MeetsRarityRules()) { return false; }

            return true;
        }
    }

    /// <summary>
    /// Lazily yields the pool source cards whose requirements pass against Source. Rarity rules are
    /// left out by passing null, and a null result from CheckRequirements is read as passing.
    /// </summary>
    public virtual IEnumerable<Card> StockpileCards
    {
        get
        {
            for (int i = 0; i < CardPoolSourceCards.Count; ++i)
            {
                Card card = CardPoolSourceCards[i];
                if (PlayerDeckUtils.CheckRequirements(card, PlayerDeckDataOwner, Source, null) == null)
                {
                    yield return card;
                }
            }
        }
    }

    public abstract void SelectBuild();
    public abstract void ResumeSelectBuild();

    protected abstract void OnAddToDeck(Card a_card);
    protected abstract void OnRemoveFromDeck(Card a_card);
    protected abstract CardContainer GetCardSetContainer(Card a_card);
    protected abstract void OnUserModifiedCardSet();

    protected virtual void Start()
    {
        // Deck select and cancel are routed through OnDeckSelected and OnDeckCancelled, so
        // listeners receive this mode rather than the selectable.
        Deck.Container.Selectable.SelectAction = OnDeckSelected;
        Deck.Container.Selectable.CancelAction = OnDeckCancelled;
        
        // Each mode starts inactive, and Disable also raises OnDisplay(false) so status widgets
        // hide with it.
        Disable();
    }

    /// <summary>
    /// Destroys the current pool and creates a fresh instance for each source card. Returns true
    /// only when the previous Init found zero cards and this one finds at least one; for example, 0
    /// then 3 gives true, and 2 then 3 gives false.
    /// </summary>
    public bool Init(IEnumerable<Card> a_cardPoolSourceCards)
    {
        bool unlockedNew = false;

        ClearCards();

        foreach (Card card in a_cardPoolSourceCards)
        {
            CardData data = card.CardData;
            // Prefers the CardData held in Source with the same InstanceId, so the new instance
            // carries the deck's entry rather than the template card's data.
            for (int i = 0; i < Source.Count; ++i)
            {
                CardData sourceCard = Source[i];
                if (sourceCard.InstanceId == card.CardData.InstanceId)
                {
                    data = sourceCard;
                    break;
                }
            }
            Card inst = Card.Create(card, this.Deck.CardPoolContainer, true, data);
            CardPool.Add(inst);
        }

        // Runs after the pool is built, because it drops any Source entry that has no matching
        // pool instance.
        CleanSource();

        // auto add cards
        if (CardLimit == 1 && CardPool.Count == 1)
        {
            // With a one-card limit and exactly one candidate the choice is forced, so that card
            // is put into Source directly if it is not there yet.
            Card card = CardPool[0];
            if (!PlayerDeckUtils.ContainsCard(Source, card))
            {
                PlayerDeckUtils.AddCardData(card.CardData, PlayerDeckDataOwner, Source);
            }
        }

        // Places every instance in the deck container or the pool container according to Source.
        ReturnCards(null);

        unlockedNew = m_prevNumCards == 0 && CardPool.Count > 0;
        m_prevNumCards = CardPool.Count;

        // A mode with a zero limit leaves its deck selectable disabled.
        Deck.Selectable.enabled = CardLimit > 0;

        return unlockedNew;
    }

    /// <summary>
    /// Removes from Source each entry whose InstanceId matches no pool card. The scan runs
    /// backwards over a copy, so RemoveAt never shifts entries not yet visited, and only the
    /// unmatched entries are left in the copy. Those are then removed from Source, which is never
    /// modified while it is being read. Example: Source ids {1,2,3} and pool ids {1,3} leave {2},
    /// which is logged and removed.
    /// </summary>
    public void CleanSource()
    {
        List<CardData> sourceCopy = new List<CardData>(Source);
        for (int i = sourceCopy.Count - 1; i >= 0; --i)
        {
            if (CardPool.Any(c => c.CardData.InstanceId == sourceCopy[i].InstanceId))
            {
                sourceCopy.RemoveAt(i);
            }
        }
        if (sourceCopy.Count > 0)
        {
            Debug.LogWarning("Removing " + sourceCopy.Count + " missing cards from " + name);
        }
        foreach (CardData data in sourceCopy)
        {
            PlayerDeckUtils.RemoveCardData(data, PlayerDeckDataOwner, Source);
        }
    }

    /// <summary>
    /// Hides the trait summary if there is one, then sends all cards back to their containers,
    /// handing a_callback to the deal.
    /// </summary>
    public void Clear(Action<CardBatchDeal.Data> a_callback)
    {
        if (CardTraitSummary != null)
        {
            this.CardTraitSummary.Transition.SetAutoHide(true);
        }
        ReturnCards(a_callback);
    }

    /// <summary>
    /// The card-set container is prepared and the selection events are attached before the deck
    /// cards are dealt; a_callback fires once that deal ends.
    /// </summary>
    public virtual void StartBuilding(ModeDelegate a_callback)
    {
        InitCardSetContainer();
        AttachSelectionEvents();
        PopulatePlayerDeck(a_callback);
    }

    protected virtual void InitCardSetContainer()
    {
    }

    /// <summary>
    /// PopNew pairs with the PushNew that PopulatePlayerDeck applies to each pool card.
    /// </summary>
    public virtual void StopBuilding()
    {
        for (int i = 0; i < CardPool.Count; ++i)
        {
            Card card = CardPool[i];
            card.PopNew();
        }

        DetachSelectionEvents();
    }

    protected virtual void AttachSelectionEvents()
    {
        RefreshCardSetContext();
    }

    protected virtual void DetachSelectionEvents()
    {
    }

    protected void OnContainerChildHovered(UISelectableGroup a_group, UISelectable a_child, bool a_hovered)
    {
        if (OnContainerChildHoveredEvent != null) { OnContainerChildHoveredEvent(a_group, a_child, a_hovered); }
    }

    /// <summary>
    /// Marks every pool card with PushNew, then deals the cards already in Source into
    /// PlayerDeckContainer with zero duration. If none are in Source, the callback runs at once,
    /// since no deal would start to invoke it.
    /// </summary>
    private void PopulatePlayerDeck(ModeDelegate a_callback)
    {
        List<Card> cards = new List<Card>();
        for (int i = 0; i < CardPool.Count; ++i)
        {
            Card card = CardPool[i];
            card.PushNew();
            if (PlayerDeckUtils.ContainsCard(Source, card))
            {
                cards.Add(card);
            }
        }
        if (cards.Count > 0)
        {
            CardBatchDeal.Data data = new CardBatchDeal.Data()
            {
                Cards = cards,
                ToContainer = PlayerDeckContainer,
                Duration = 0,
                Callback = c => { if (a_callback != null) { a_callback(this); } }
            };
            Card.Deal(data);
        }
        else if (a_callback != null)
        {
            a_callback(this);
        }
    }

    /// <summary>
    /// Lays out every pool card not in Source. Cards that pass the filters go into the container
    /// chosen by GetCardSetContainer at a sorted index, and the rest go back to the pool container.
    /// The filters are stored first because both CheckActiveCategories and the ordering used by
    /// GetCardIndex read them.
    /// </summary>
    public void PopulatePlayerCardSet(List<DeckBuilderFilter> a_filters)
    {
        m_activeFilters = a_filters;
        OnPopulatePlayerCardSet();

        List<Card> poolCards = new List<Card>();
        List<Card> cards = new List<Card>();
        for (int i = 0; i < CardPool.Count; ++i)
        {
            Card card = CardPool[i];
            if (!PlayerDeckUtils.ContainsCard(Source, card))
            {
                if (CheckActiveCategories(card))
                {
                    cards.Add(card);
                }
                else
                {

                    poolCards.Add(card);
                }
            }
        }

        if (poolCards.Count > 0)
        {
            CardBatchDeal.Data cardsData = new CardBatchDeal.Data()
            {
                Cards = poolCards,
                ToContainer = Deck.CardPoolContainer,
                Duration = 0f,
                Interval = 0f,
            };
            Card.Deal(cardsData);
        }

        if (cards.Count > 0)
        {
            CardBatchDeal.Data cardsData = new CardBatchDeal.Data()
            {
                Cards = cards,
                GetContainer = GetCardSetContainer,
                GetIndex = (c, l) => GetCardIndex(c, l),
                Duration = 0f,
                Interval = 0f,
            };
            Card.Deal(cardsData);
        }
    }

    protected virtual void OnPopulatePlayerCardSet()
    {
    }

    /// <summary>
    /// Source is updated before the hooks and events run, so OnAddToDeck, the listeners and the
    /// difficulty update all see the card already in the deck.
    /// </summary>
    protected void AddToDeck(Card a_card)
    {
        PlayerDeckUtils.AddCardData(a_card.CardData, PlayerDeckDataOwner, Source);
        a_card.UpdateRarityAppearance();
        
        OnUserModifiedCardSet();
        OnAddToDeck(a_card);
        RefreshCardSetContext();
        
        
        UIManager.Instance.TriggerEffect("deckbuilder_add");
        Voice.Instance.PostTrigger(Voice.Trigger.CardAddToDeck, a_card, this);
        if (OnCardAddedToDeck != null)
        {
            OnCardAddedToDeck(a_card);
        }

        if (OnCardCountChanged != null)
        {
            OnCardCountChanged(this);
        }

        Challenge.UpdateDifficulties(Challenge.Instance, a_card, Source);
    }

    /// <summary>
    /// Unlike AddToDeck, OnRemoveFromDeck and RefreshCardSetContext run while the card's data is
    /// still in Source. The removal, the effect and the events follow.
    /// </summary>
    public void RemoveFromDeck(Card a_card)
    {
        OnRemoveFromDeck(a_card);
        RefreshCardSetContext();
        PlayerDeckUtils.RemoveCardData(a_card.CardData, PlayerDeckDataOwner, Source);
        a_card.UpdateRarityAppearance();
        UIManager.Instance.TriggerEffect("deckbuilder_remove");
        OnUserModifiedCardSet();

        if (OnCardRemovedFromDeck != null)
        {
            OnCardRemovedFromDeck(a_card);
        }

        if (OnCardCountChanged != null)
        {
            OnCardCountChanged(this);
        }

        Challenge.UpdateDifficulties(Challenge.Instance, a_card, Source);
    }

    /// <summary>
    /// Deals every pool card with zero duration: to Deck.Container if its data is in Source,
    /// otherwise to the pool container.
    /// </summary>
    public void ReturnCards(Action<CardBatchDeal.Data> a_callback = null)
    {
        CardBatchDeal.Data data = new CardBatchDeal.Data()
        {
            Cards = this.CardPool,
            GetContainer = c => (!PlayerDeckUtils.ContainsCard(Source, c) ? this.Deck.CardPoolContainer : this.Deck.Container),
            Duration = 0,
            Interval = 0,
            Callback = a_callback
        };
        Card.Deal(data);
    }

    /// <summary>
    /// Destroys every pool instance, then empties the pool list and both containers. Init calls it
    /// before rebuilding the pool.
    /// </summary>
    public void ClearCards()
    {
        for (int i = CardPool.Count - 1; i >= 0; --i)
        {
            Destroy(CardPool[i].gameObject);
        }
        CardPool.Clear();
        Deck.CardPoolContainer.Clear();
        Deck.Container.Clear();
    }

    /// <summary>
    /// Works like ClearCards, except that cards in a_exclusionList are not destroyed. They are
    /// still dropped from the pool list and the containers, so the caller is left holding them.
    /// </summary>
    public void ClearCardsExcluding(List<Card> a_exclusionList)
    {
        for (int i = CardPool.Count - 1; i >= 0; --i)
        {
            Card card = CardPool[i];
            if (!a_exclusionList.ContainsRef(card))
            {
                Destroy(card.gameObject);
            }
        }
        CardPool.Clear();
        Deck.CardPoolContainer.Clear();
        Deck.Container.Clear();
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
        UpdateDisplay(false);
    }

    public void Lock()
    {
        Deck.Container.Selectable.enabled = false;
    }

    public void Unlock()
    {
        Deck.Container.Selectable.enabled = true;
    }

    /// <summary>
    /// Adds the card only when CanAddToDeck holds and the card's requirements pass, this time
    /// including the rarity rules. Returns whether the card was added.
    /// </summary>
    protected virtual bool TryAddToDeck(Card a_card)
    {
        if (CanAddToDeck && PlayerDeckUtils.CheckRequirements(a_card, PlayerDeckDataOwner, Source, RarityRules) == null)
        {
            AddToDeck(a_card);
            return true;
        }
        return false;
    }

    private void OnDeckSelected(UISelectable a_selectable)
    {
        if (OnSelected != null)
        {
            OnSelected(this);
        }
    }

    private void OnDeckCancelled(UISelectable a_selectable)
    {
        if (OnCancelled != null)
        {
            OnCancelled(this);
        }
    }

    /// <summary>
    /// Filters combine as OR: a card passes if any one filter accepts it, and when no filters are
    /// set every card passes.
    /// </summary>
    protected bool CheckActiveCategories(Card a_card)
    {
        if (m_activeFilters == null || m_activeFilters.Count == 0)
        {
            return true;
        }
        int len = m_activeFilters.Count;
        for (int i = 0; i < len; ++i)
        {
            DeckBuilderFilter filter = m_activeFilters[i];
            if (filter.Check(a_card))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lazily yields one filter per trait category, built only from the sub-categories that at
    /// least one card in a_cards matches; a category with no matching sub-category yields nothing.
    /// Example: a category with three sub-categories, two of which match, gives one filter wrapping
    /// those two.
    /// </summary>
    public virtual IEnumerable<DeckBuilderFilter> GetFilters(List<Card> a_cards)
    {
        for (int i = 0; i < m_traitCategories.Length; ++i)
        {
            var category = m_traitCategories[i];

            var subCategories = category.SubCategories;

            var filters = new List<DeckBuilderFilter>();
            var checkSubs = new List<DeckBuilderFilter>();
            foreach (var subCat in subCategories)
            {
                var subFilter = new DeckBuilderTraitFilter(subCat);
                checkSubs.Add(subFilter);
            }

            var checkSubCount = checkSubs.Count;
            for (int s = 0; s < checkSubCount; ++s)
            {
                var filter = checkSubs[s];
                if (CardListHasFilter(filter, a_cards))
                {
                    filters.Add(filter);
                }
            }

            if (filters.Count > 0)
            {
                var filter = new DeckBuilderTraitFilter(category, filters);
                yield return filter;
            }
        }
    }

    protected bool CardListHasFilter(DeckBuilderFilter filter, List<Card> cards)
    {
        var len = cards.Count;
        for (int i = 0; i < len; ++i)
        {
            Card card = cards[i];
            if (filter.Check(card))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hovers a_selectable if one is given. Otherwise it hovers the card at a_index clamped into
    /// range, so index 5 with 3 cards picks index 2. With no cards, selection falls back to
    /// a_defaultSelection.
    /// </summary>
    protected void SetSelection(List<Card> a_cards, int a_index, UISelectableGroup a_defaultSelection, UISelectable a_selectable)
    {
        if (a_cards.Count > 0)
        {
            UISelectable target = null;
            if (a_selectable != null)
            {
                target = a_selectable;
            }
            else
            {
                int pos = Mathf.Clamp(a_index, 0, a_cards.Count - 1);
                target = a_cards[pos].Selectable;
            }
            UISelection.TryHover(target);
        }
        else
        {
            UISelection.TrySetGroup(a_defaultSelection, false);
        }
    }

    public void UpdateDisplay(bool a_showing)
    {
        if (OnDisplay != null)
        {
            OnDisplay(this, a_showing);
        }
    }

    /// <summary>
    /// Returns the insertion point that keeps a_cards sorted by CompareCards: the first position
    /// whose card sorts after a_card, or the end of the list. Example: existing filter orders 1 and
    /// 3 with a new card of order 2 give index 1; an empty list gives 0.
    /// </summary>
    protected int GetCardIndex(Card a_card, List<Card> a_cards)
    {
        for (int i = 0; i < a_cards.Count; ++i)
        {
            Card card = a_cards[i];
            if (CompareCards(a_card, card) < 0)
            {
                return i;
            }
        }
        return a_cards.Count;
    }

    /// <summary>
    /// Sorts by the order of the first filter that matches, then by the subclass rule in
    /// OnCompareCards, then by title. A card that no filter matches gets int.MaxValue and sorts
    /// after the others.
    /// </summary>
    private int CompareCards(Card a_cardA, Card a_cardB)
    {
        int orderA = 0;
        int orderB = 0;
        int filterOrderA = GetFilterOrder(a_cardA, m_activeFilters, ref orderA);
        int filterOrderB = GetFilterOrder(a_cardB, m_activeFilters, ref orderB);

        int initialComp = filterOrderA.CompareTo(filterOrderB);
        if (initialComp != 0)
        {
            return initialComp;
        }

        int comp = OnCompareCards(a_cardA, a_cardB);
        if (comp != 0)
        {
            return comp;
        }

        int orderComp = a_cardA.CachedTitle.CompareTo(a_cardB.CachedTitle);
        if (orderComp != 0)
        {
            return orderComp;
        }

        return 0;
    }

    protected virtual int OnCompareCards(Card a_cardA, Card a_cardB)
    {
        return 0;
    }

    /// <summary>
    /// Walks the filters depth-first, checking each filter before its SubFilters, and returns the
    /// first order value that is not int.MaxValue. int.MaxValue means nothing in the tree gave an
    /// order; a null card or null list also yields it.
    /// </summary>
    private int GetFilterOrder(Card a_card, List<DeckBuilderFilter> a_filters, ref int a_counter)
    {
        if (a_card != null && a_filters != null)
        {
            for (int i = 0; i < a_filters.Count; ++i)
            {
                DeckBuilderFilter filter = a_filters[i];
                int random = filter.GetOrder(a_card);
                if (random != int.MaxValue)
                {
                    return random;
                }
                a_counter++;

                int subOrder = GetFilterOrder(a_card, filter.SubFilters, ref a_counter);
                if (subOrder != int.MaxValue)
                {
                    return subOrder;
                }
                a_counter++;
            }
        }
        return int.MaxValue;
    }

    /// <summary>
    /// On hover, the trait summary shows the card and the context is refreshed for it. On unhover,
    /// the summary hides, listeners receive null and the context is refreshed without a card.
    /// </summary>
    protected void OnBuildCardHovered(CardContainer a_container, Card a_card, bool a_tf)
    {
        if (a_tf)
        {
            if (CardTraitSummary != null)
            {
                CardTraitSummary.Set(a_card, null);
                CardTraitSummary.Transition.SetAutoShow();
            }
            if (OnBuildCardHoveredEvent != null)
            {
                OnBuildCardHoveredEvent(a_card);
            }
            RefreshCardSetContext(a_card);
        }
        else
        {
            if (CardTraitSummary != null)
            {
                CardTraitSummary.Transition.SetAutoHide(true);
            }
            if (OnBuildCardHoveredEvent != null)
            {
                OnBuildCardHoveredEvent(null);
            }
            RefreshCardSetContext();
        }
    }

    protected virtual void RefreshCardSetContext(Card a_card = null) { }

    /// <summary>
    /// Returns the first rule for a_rarity, or the default value when RarityRules has none.
    /// </summary>
    public Dungeon.CardRarityRule GetRarityRule(CardRarity a_rarity)
    {
        foreach (Dungeon.CardRarityRule rule in RarityRules)
        {
            if (rule.Rarity == a_rarity)
            {
                return rule;
            }
        }

        return default(Dungeon.CardRarityRule);
    }

    /// <summary>
    /// Every rule must pass for the current Source; an empty rule set passes.
    /// </summary>
    public bool MeetsRarityRules()
    {
        foreach (Dungeon.CardRarityRule rule in RarityRules)
        {
            int count = TallyRarityRequirements(Source, rule);
            if (!ValidateRarityRule(rule, count))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Counts the Source entries whose card, looked up by Id through AssetManager, has the rule's
    /// rarity. Entries whose card is not found are not counted, and nothing is counted when
    /// AssetManager is absent.
    /// </summary>
    public static int TallyRarityRequirements(List<CardData> a_source, Dungeon.CardRarityRule a_rarityRule)
    {
        int count = 0;
        for (int i = 0; i < a_source.Count; ++i)
        {
            Card card = null;
            if (AssetManager.Instance != null)
            {
                card = AssetManager.Instance.Cards.GetById(a_source[i].Id);
            }
            if (card != null && card.Rarity == a_rarityRule.Rarity)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// A negative Limit means no constraint. Limited caps the count at Limit, and Required demands
    /// exactly Limit: with Limit 2, a count of 3 fails Limited and a count of 1 fails Required. Any
    /// other requirement type passes.
    /// </summary>
    public static bool ValidateRarityRule(Dungeon.CardRarityRule a_rarityRule, int count)
    {
        if (a_rarityRule.Limit < 0)
        {
            return true;
        }

        switch (a_rarityRule.Requirement)
        {
            case Dungeon.RarityType.Limited:
                if (count > a_rarityRule.Limit)
                {
                    return false;
                }
                break;
            case Dungeon.RarityType.Required:
                if (count != a_rarityRule.Limit)
                {
                    return false;
                }
                break;
            default:
                break;
        }

        return true;
    }
}

public abstract class DeckBuilderMode<T> : DeckBuilderMode where T : Card
{
    /// <summary>
    /// The pool comes from the cards in CardSet that are of type T, and a new list is built on each
    /// read.
    /// </summary>
    public override List<Card> CardPoolSourceCards
    {
        get
        {
            List<Card> cards = new List<Card>();
            for (int i = 0; i < CardSet.Cards.Count; ++i)
            {
                Card card = CardSet.Cards[i];
                if (card is T)
                {
                    cards.Add(card);
                }
            }
            return cards;
        }
    }
}
