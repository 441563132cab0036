/*
 * Presents reward cards for reveal: DisplayRewards deals cards face down into this container,
 * waits for their transitions, then hands selection to the card group. Selecting a card clears its
 * Flipped state, repositions it and raises OnCardUnlocked from the reposition callback. Focus then
 * moves to the next selectable card, or to the add button when none is left. Pressing add deals
 * every card to a deck chosen by its type. With several reward sets, all but the first are stacked
 * in the token reward stack and dealt from there, and DisplayRewards returns only once this
 * container is empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CardSetModifierContainer : CardContainer
{
    /// <summary>
    /// Pairs a layout kind with the layout used for it; Awake copies these entries into
    /// m_layoutMappings.
    /// </summary>
    [System.Serializable]
    private struct DisplayLayoutDef
    {
        public TokenDisplayLayout LayoutType;
        public CardContainerLayout Layout;
    }
    public enum TokenDisplayLayout
    {
        Default = 0,
        SingleFeature
    }

    /// <summary>
    /// This is static, so a listener hears unlocks from every instance.
    /// </summary>
    public static CardDelegate OnCardUnlocked = null;

    [UnityEngine.SerializeField] private UILabel m_titleText = null;
    [UnityEngine.SerializeField] private Transition m_titleTransition = null;
    [UnityEngine.SerializeField] private UISelectable m_addSelectable = null;

    [UnityEngine.SerializeField]
    private CardContainerLayout[] m_layouts = null;

    [UnityEngine.SerializeField]
    private DisplayLayoutDef[] m_layoutDefinitions = null;
    private Dictionary<TokenDisplayLayout, CardContainerLayout> m_layoutMappings = null;

    public RadialLayout RadialLayout { get { return Layout as RadialLayout; } }

    public int CardCount
    {
        set
        {
            // Picks a layout by one-based card count, clamped to the array: with 3 layouts, a
            // value of 1 uses index 0 and a value of 5 uses clamp(4, 0, 2) = 2.
            int layoutIdx = UnityEngine.Mathf.Clamp(value - 1, 0, m_layouts.Length - 1);
            SetLayout(m_layouts[layoutIdx]);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        SelectableGroup.SelectAction = OnCardSelected;
        m_addSelectable.SelectAction = OnAddSelected;

        m_layoutMappings = new Dictionary<TokenDisplayLayout, CardContainerLayout>();
        // Dictionary.Add throws on a repeated key, so each LayoutType may appear only once in
        // m_layoutDefinitions.
        foreach (var def in m_layoutDefinitions)
            m_layoutMappings.Add(def.LayoutType, def.Layout);
    }

    public void SetTitle(StringLink title, LocalStringLibrary library)
    {
        // If either argument is missing, the title is hidden instead of given text.
        if (title == null || library == null)
        {
            m_titleTransition.SetAutoHide(false);
        }
        else
        {
            m_titleTransition.SetAutoShow();
            UIUtils.SetLabelText(m_titleText, title, library);
        }
    }

    /// <summary>
    /// Chooses the deck by runtime type, and for fortune and modifier cards also by their Type
    /// field; anything matching none of the branches falls through to the offscreen container.
    /// </summary>
    private CardContainer GetTargetContainer(Card a_card)
    {
        var deckManager = DeckManager.Instance;
        if (a_card is EncounterCard)
        {
            return deckManager.EncounterDeck;
        }
        else if (a_card is EquipmentCard)
        {
            return deckManager.EquipmentDeck;
        }
        else if (a_card is MonsterCard)
        {
            return deckManager.MonsterDeck;
        }
        else if (a_card is FortuneCard)
        {
            var fortuneCard = a_card as FortuneCard;
            if (fortuneCard.Type == FortuneCard.FortuneType.Gain)
            {
                return deckManager.GainDeck;
            }
            else if (fortuneCard.Type == FortuneCard.FortuneType.Pain)
            {
                return deckManager.PainDeck;
            }
        }
        else if (a_card is ModifierCard)
        {
            var modifierCard = a_card as ModifierCard;
            if (modifierCard.Type == ModifierCard.ModifierType.Blessing)
            {
                return deckManager.BlessingDeck;
            }
            else if (modifierCard.Type == ModifierCard.ModifierType.Curse)
            {
                return deckManager.CurseDeck;
            }
        }

        // Nowhere to put it, throw it away.
        return deckManager.OffscreenContainer;
    }

    protected override void OnCardRemoved(Card a_card)
    {
        base.OnCardRemoved(a_card);

        // Stops the reveal effect that OnCardSelected started.
        a_card.TriggerEffect("token_reveal_stop");

        if (m_cards.Count == 0)
        {
            m_titleTransition.SetAutoHide(false);
        }
    }

    public bool SelectNextCard(Card a_card)
    {
        UISelectable next = null;
        // A null card gives -1, so the first loop scans the whole list and the second loop runs
        // zero times.
        var index = (a_card != null) ? m_cards.IndexOfRef(a_card) : -1;

        // The space between this card and the end
        for (int idx = index + 1; idx < m_cards.Count; idx++)
        {
            if (m_cards[idx].Selectable.IsSelectable)
            {
                next = m_cards[idx].Selectable;
                break;
            }
        }

        // The space between the start and this card
        if (next == null)
        {
            for (int idx = 0; idx < index; idx++)
            {
                if (m_cards[idx].Selectable.IsSelectable)
                {
                    next = m_cards[idx].Selectable;
                    break;
                }
            }
        }

        // The group is unlocked, cleared and re-set using the new default, then locked again so
        // focus lands on next.
        if (next != null)
        {
            SelectableGroup.DefaultSelectable = next;
            UISelection.UnlockGroup(SelectableGroup);
            UISelection.TryClearGroup(SelectableGroup);
            UISelection.TrySetGroup(SelectableGroup, false);
            UISelection.LockGroup(SelectableGroup);
            return true;
        }
        // False tells callers there is no other selectable card.
        return false;
    }

    private void OnCardSelected(UISelectable a_selectable)
    {
        var card = a_selectable.GetComponent<Card>();
        if (card != null)
        {
            // Clears the Flipped state that DisplayRewards set when dealing the card.
            card.Flipped = false;
            card.TriggerEffect("token_reveal_start");
            // The selectable is turned off so this card is not chosen a second time.
            card.Selectable.enabled = false;

            // Show Card
            RepositionData reposition = new RepositionData()
            {
                Card = card,
                Callback = (cc, cardTarget) => OnCardRepositioned(card)
            };
            // OnCardUnlocked is raised from the callback passed here, not directly by this method.
            RepositionCard(reposition);

            if (card.Rarity == CardRarity.Brimstone)
            {
                card.TriggerEffect("reveal_brimstone_start");
            }
            else if (card.Rarity == CardRarity.Platinum)
            {
                card.TriggerEffect("reveal_rare_start");
            }

            // When no card is left to select, hover moves to the add button and is locked on it.
            if (!SelectNextCard(card))
            {
                UISelection.TryHover(m_addSelectable);
                UISelection.LockHoveredObject(m_addSelectable);
            }
        }
    }

    private void OnCardRepositioned(Card a_card)
    {
        if (OnCardUnlocked != null)
        {
            OnCardUnlocked(a_card);
        }
    }

    private void OnAddSelected(UISelectable a_selectable)
    {
        UISelection.UnlockHoveredObject(a_selectable);
        UISelection.TryClearHover(a_selectable);

        bool performedTransition = false;
        // Each pass deals m_cards[0] away, so the loop ends once dealing has emptied the list.
        while (m_cards.Count > 0)
        {
            var card = m_cards[0];
            Card.Deal(card.Container, GetTargetContainer(card));
            // Only the first dealt card plays the reward_added effect.
            if (!performedTransition)
            {
                card.TriggerEffect("reward_added");
                performedTransition = true;
            }
        }
    }

    public IEnumerator DisplayRewards(List<Token.Data> a_data)
    {
        var stackContainer = DeckManager.Instance.TokenRewardStackContainer;

        // Later sets are stacked first; the first set creates fresh cards, and every following set
        // takes matching cards from the stack.
        if (a_data.Count > 1)
        {
            UnityEngine.Debug.Log("Rewards: Stacks");

            yield return StartCoroutine(PopulateTokenStack(a_data));

            bool dealFromDeck = false;
            foreach (var rewardSet in a_data)
            {
                // Yielding the nested IEnumerator runs it as a sub-coroutine, so sets are shown
                // strictly one after another.
                yield return DisplayRewards(rewardSet.Rewards, rewardSet.Text, rewardSet.Library, dealFromDeck);
                dealFromDeck = true;
            }
        }
        else if (a_data.Count == 1)
        {
            UnityEngine.Debug.Log("Rewards: Single");

            var rewardSet = a_data[0];
            yield return DisplayRewards(rewardSet.Rewards, rewardSet.Text, rewardSet.Library, false);
        }
    }

    IEnumerator PopulateTokenStack(List<Token.Data> a_data)
    {
        // Walks backwards and stops before index 0, so with 3 sets it stacks indices 2 then 1 and
        // never the first set.
        for (var i = a_data.Count - 1; i > 0; i--)
        {
            var rewardSet = a_data[i];

            var addCards = rewardSet.Rewards.Add.OrderBy(e => GetOrder(e.Card));
            foreach (var entry in addCards)
            {
                var card = Card.Create(entry.Card, DeckManager.Instance.TokenContainer, true, entry.Card.CardData);
                Card.Deal(card, DeckManager.Instance.TokenRewardStackContainer, null);

                // Waits a frame between cards so each deal starts on its own frame.
                yield return null;
            }
        }
        yield return StartCoroutine(DeckManager.Instance.TokenRewardStackContainer.WaitForCardTransitions());
    }

    public void SetLayoutForRewards(CardRewards a_rewards)
    {
        TokenDisplayLayout layoutType = TokenDisplayLayout.Default;

        // Exactly one added card selects SingleFeature; if there is no mapping for the chosen
        // kind, the current layout stays.
        if (a_rewards.Add.Count == 1)
            layoutType = TokenDisplayLayout.SingleFeature;

        CardContainerLayout newLayout;
        if (m_layoutMappings.TryGetValue(layoutType, out newLayout))
            SetLayout(newLayout);
    }

    public IEnumerator DisplayRewards(CardRewards a_rewards, StringLink a_text = null, LocalStringLibrary a_library = null, bool a_dealFromDeck = false)
    {
        var deckManager = DeckManager.Instance;
        var container = deckManager.TokenContainer;
        UISelection.UnlockGroup(SelectableGroup);
        UISelection.BlockSelection(SelectableGroup);

        SetLayoutForRewards(a_rewards);

        UnityEngine.Debug.Log("Add Cards : " + a_rewards.Add.Count);
        // Orders the cards fortune, equipment, encounter, monster, then others; OrderBy is stable,
        // so ties keep their listed order.
        var addCards = a_rewards.Add.OrderBy(e => GetOrder(e.Card)).ToList();
        if (addCards.Any())
        {
            SetTitle(a_text, a_library);
        }

        UnityEngine.Debug.Log(addCards.Count() + " cards to add");

        // Centres the row: 3 cards give 1.0 and 4 give 1.5, applied negated to the layout's index
        // offset.
        var offset = (addCards.Count() / 2.0f) - 0.5f;
        if (addCards.Count() == 1)
        {
            offset = 0;
        }

        if (Layout.IndexOffset != null)
        {
            Layout.IndexOffset.SetOffset(0f - offset);
        }

        foreach (var entry in addCards)
        {
            Card card = null;
            if (a_dealFromDeck)
            {
                //Instead of creating a new card, grab one from the deck.
                card = DeckManager.Instance.TokenRewardStackContainer.Cards.FirstOrDefault(c => c.CardData.Id == entry.Card.CardData.Id);
            }
            else
            {
                card = Card.Create(entry.Card, container, true, entry.Card.CardData);
            }
            card.Flipped = true;
            Card.Deal(card, this);

            yield return null;
        }
        // Selection stays blocked until every dealt card has finished its transition.
        yield return StartCoroutine(WaitForCardTransitions());

        UISelection.UnlockHoveredObject(SelectableGroup);
        UISelection.UnlockGroup(SelectableGroup);
        if (UISelection.TrySetGroup(SelectableGroup, false))
        {
            UISelection.LockGroup(SelectableGroup);
        }

        if (Cards.Count > 0)
        {
            // Passing null starts the search at the first selectable card in list order.
            SelectNextCard(null);
        }

        // Keeps the coroutine running until every card has been dealt out, so callers that yield
        // on it wait for that.
        while (Cards.Count > 0)
        {
            yield return null;
        }
    }

    /// <summary>
    /// IsAssignableFrom also matches subclasses, and unlisted types sort last with 4.
    /// </summary>
    private int GetOrder(Card a_card)
    {
        var typeOf = a_card.GetType();
        if (typeof(FortuneCard).IsAssignableFrom(typeOf))
            return 0;
        else if (typeof(EquipmentCard).IsAssignableFrom(typeOf))
            return 1;
        else if (typeof(EncounterCard).IsAssignableFrom(typeOf))
            return 2;
        else if (typeof(MonsterCard).IsAssignableFrom(typeOf))
            return 3;

        return 4;
    }
}
