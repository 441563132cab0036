/*
 * Shows a set of cards as a choice in a browser and runs it until a caller ends it. SetupChoice
 * applies the layout and title, pushes the menu, then SetCards works out which cards to discard
 * and which to deal. SetCards_Add deals the new cards and repositions the existing ones.
 * Completion is tracked through m_dealtCards and m_initRepositionProcess, and OnSetupComplete runs
 * only once both are empty. Update advances that reposition process and an optional auto-continue
 * countdown. EndChoice undoes the menu, hover summary and context text, and returns a copy of the
 * remaining cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardChoice : MonoBehaviour {
    [SerializeField] private AltCardBrowser m_browser = null;
    [SerializeField] private UIAltCardBrowser m_browserUI = null;
    [SerializeField] private UISelectableGroup m_selectableGroup = null;
    [SerializeField] private Menu m_menu = null;
    [SerializeField] private CardContainerLayout m_shuffleLayoutPrefab = null;
    /// <summary>
    /// Hover summaries picked by card type in OnCardHovered: encounter, equipment, and modifier
    /// cards (the basic one).
    /// </summary>
    [SerializeField] private HoverCardTraitSummary m_basicCardTraitSummary = null;
    [SerializeField] private HoverCardTraitSummary m_equipmentCardTraitSummary = null;
    [SerializeField] private HoverCardTraitSummary m_encounterCardTraitSummary = null;

    public AltCardBrowser Browser { get { return m_browser; } }
    public CardContainer Container { get { return m_browser.Container; } }
    public UISelectableGroup SelectableGroup { get { return m_selectableGroup; } }

    /// <summary>
    /// Layout the container had at Awake, before any SetLayout call here replaces it; used whenever
    /// ChoiceData gives no layoutPrefab.
    /// </summary>
    private CardContainerLayout m_defaultLayoutPrefab;
    /// <summary>
    /// Every card dealt since the last EndChoice; each got PushNew when dealt, and EndChoice calls
    /// PopNew on each and clears the list.
    /// </summary>
    private List<Card> m_cardHistory = new List<Card>();
    /// <summary>
    /// Cards whose deal has not yet reported back through OnDealComplete; setup cannot complete
    /// until this is empty.
    /// </summary>
    private List<Card> m_dealtCards = new List<Card>();
    /// <summary>
    /// Repositioning of cards that were already in the container; it is reset to null by
    /// OnRepositionComplete, and null is what TryOnSetCardsComplete waits for.
    /// </summary>
    private RepositionCardsProcess m_initRepositionProcess;

    /// <summary>
    /// Summary shown for the last hovered card, kept so it can be hidden when the hover ends or
    /// moves to a card of another type.
    /// </summary>
    private HoverCardTraitSummary m_lastCardTraitSummary = null;

    /// <summary>
    /// Auto-continue state: while m_autoContinueTimer is above zero, Update counts it down and then
    /// calls the action once with the top card's selectable.
    /// </summary>
    private System.Action<UISelectable> m_autoConfirmAction;
    private float m_autoContinueTimer;

    #region Unity Functions

    private void Awake()
    {
        m_defaultLayoutPrefab = Container.LayoutPrefab;
        Container.OnCardHoveredEvent += OnCardHovered;
    }

    private void Update()
    {
        // Is there any repositioning occurring?
        if (m_initRepositionProcess != null && m_initRepositionProcess.Update())
        {
            // Update returning true is taken as the end of the repositioning, and Complete
            // finishes the process.
            m_initRepositionProcess.Complete();
        }

        if (m_autoContinueTimer > 0.0f)
        {
            // Example: with autoContinueTime 2, the action fires on the first frame the timer
            // drops to zero or below, about two seconds after setup completed.
            m_autoContinueTimer -= Time.deltaTime;
            if (m_autoContinueTimer <= 0.0f)
            {
                if (m_autoConfirmAction != null)
                {
                    // Container.TopCard must exist here; the action is cleared after it runs so it
                    // fires only once.
                    m_autoConfirmAction(Container.TopCard.Selectable);
                    m_autoConfirmAction = null;
                }
                // Reset so a negative remainder does not keep the countdown alive.
                m_autoContinueTimer = 0.0f;
            }
        }
 
    }

    #endregion Unity Functions

    public void SetupChoice(ChoiceData a_data, System.Action a_callback = null)
    {
        CardContainerLayout layout = m_defaultLayoutPrefab;
        if (a_data.layoutPrefab != null)
        {
            layout = a_data.layoutPrefab;
        }

        m_browser.Container.SetLayout(layout);
        m_browser.ResetLayout();
        // Selection history from the previous choice is dropped, since the same container is
        // reused.
        m_browser.Container.SelectableGroup.ClearHistory();

        // The title goes to both the outer group and the container's own group.
        SelectableGroup.TitleContextText = a_data.text;
        SelectableGroup.TitleContextParams = a_data.textArgs;

        Container.SelectableGroup.TitleContextText = a_data.text;
        Container.SelectableGroup.TitleContextParams = a_data.textArgs;

        MenuManager menuManager = MenuManager.Instance;
        // The menu is pushed only if it is not already current at its priority, so repeated
        // SetupChoice calls do not stack it.
        if (menuManager.CurrentMenu(m_menu.Priority) != m_menu)
        {
            menuManager.Push(m_menu);
        }

        // The rest of the setup is deferred until every deal and the reposition have finished.
        SetCards(a_data, () => OnSetupComplete(a_data, a_callback));
    }

    private void OnSetupComplete(ChoiceData a_data, System.Action a_callback)
    {
        UISelectableGroup container = Container.SelectableGroup;
        // In the auto-continue case no continue or cancel handlers are wired; the timer in Update
        // confirms the top card instead.
        if (a_data.autoContinueTime > 0.0f)
        {
            m_autoContinueTimer = a_data.autoContinueTime;
            m_autoConfirmAction = a_data.continueAction;
        }
        else
        {
            container.ContextStringLibrary = a_data.contextStringLibrary;
            m_browser.OnPageItemSelected = a_data.continueAction;
            // Texts are replaced only when given with a key; otherwise the group keeps whatever
            // text it already had.
            if (a_data.continueText != null && a_data.continueText.HasKey)
            {
                container.SelectContextText = a_data.continueText;
            }
            container.CancelAction = a_data.cancelAction;
            if (a_data.cancelText != null && a_data.cancelText.HasKey)
            {
                container.CancelContextText = a_data.cancelText;
            }

            // The outer group's fallthrough selectable gets its own continue and cancel handlers,
            // separate from the card container's.
            SelectableGroup.FallthroughSelectable.ContextStringLibrary = a_data.contextStringLibrary;
            SelectableGroup.FallthroughSelectable.SelectAction = a_data.fallthroughContinueAction;
            if (a_data.fallthroughContinueText != null && a_data.fallthroughContinueText.HasKey)
            {
                SelectableGroup.FallthroughSelectable.SelectContextText = a_data.fallthroughContinueText;
            }
            SelectableGroup.FallthroughSelectable.CancelAction = a_data.fallthroughCancelAction;
            if (a_data.fallthroughCancelText != null && a_data.fallthroughCancelText.HasKey)
            {
                SelectableGroup.FallthroughSelectable.CancelContextText = a_data.fallthroughCancelText;
            }
        }

        // Gambit choices skip the nav bar, browser UI and all selection locking.
        if (!a_data.gambit)
        {
            if (a_data.allowNavBar)
            {
                UI2D.Instance.AltCardBrowserNavBar.SetBrowser(Browser);
            }
            m_browser.AttachUI(m_browserUI);

            UISelection.UnlockGroup(m_selectableGroup);

            if (a_data.autoContinueTime > 0.0f)
            {
                // Input is blocked only when no group is locked, so nothing can be picked before
                // the auto-confirm.
                if (m_selectableGroup.Selection.LockedGroup == null)
                {
                    UISelection.BlockSelection(m_selectableGroup);
                }
            }
            else
            {
                // The outer group is locked only if focus actually moved to the container's group.
                if (UISelection.TrySetGroup(container))
                {
                    UISelection.LockGroup(m_selectableGroup, m_selectableGroup);
                }
            }
        }

        if (a_callback != null)
        {
            a_callback();
        }
    }

    private void SetCards(ChoiceData a_data, System.Action a_callback)
    {
        // The condition is removed again in EndChoice.
        if (a_data.hideSelection)
        {
            Container.HideSelectionConditions.Add(HideSelection);
        }

        // Cards are compared by reference. Example: container {A,B} with data {B,C} gives removed
        // {A} and new {C}, and B stays.
        List<Card> removedCards = new List<Card>();
        List<Card> newCards = new List<Card>();

        List<Card> cards = Container.Cards;

        // Look for cards to remove
        for (int i = 0; i < cards.Count; ++i)
        {
            Card card = cards[i];

            if (!a_data.cards.ContainsRef(card))
            {
                removedCards.Add(card);
            }
        }

        // Look for cards to add
        for (int i = 0; i < a_data.cards.Count; ++i)
        {
            Card card = a_data.cards[i];

            if (!cards.ContainsRef(card))
            {
                newCards.Add(card);
            }
        }

        // Without clearExistingCards the unwanted cards stay in the container and are repositioned
        // with the rest.
        if (a_data.clearExistingCards)
        {
            CardBatchDeal.Data discardData = new CardBatchDeal.Data()
            {
                Cards = new List<Card>(removedCards),
                Direction = CardBatchDeal.Direction.BackToFront,
                Callback = (CardBatchDeal.Data d) =>
                {
                    // Dealing waits until the discard batch has finished.
                    SetCards_Add(cards, newCards, a_callback);
                }
            };
            Card.Discard(discardData);
            removedCards.Clear();
        }
        else
        {
            SetCards_Add(cards, newCards, a_callback);
        }
    }

    private void SetCards_Add(List<Card> a_existingCards, List<Card> a_newCards, System.Action a_callback)
    {
        // Taken before any deal, so the loop below covers only cards present beforehand even if
        // dealing adds to that list.
        int existingCount = a_existingCards.Count;
        // The layout is sized for the final total up front, e.g. 3 present plus 2 new gives 5, so
        // existing cards move straight to their final slots.
        m_browser.Layout.CardCount = Container.Cards.Count + a_newCards.Count;

        for (int i = 0; i < a_newCards.Count; ++i)
        {
            Card newCard = a_newCards[i];
            Card.Deal(newCard, Container, (Card c, CardContainer cc) => OnDealComplete(c, a_callback));
            m_dealtCards.Add(newCard);
            m_cardHistory.Add(newCard);
            // Paired with the PopNew in EndChoice.
            newCard.PushNew();
        }

        RepositionCardsProcess.Data data = new RepositionCardsProcess.Data()
        {
            Container = Container,
            Callback = () => OnRepositionComplete(a_callback)
        };

        // The process is created even when no existing card needs to move, so completion still
        // waits for Update to finish it.
        m_initRepositionProcess = new RepositionCardsProcess(data);

        // Reposition existing cards.
        for (int i = 0; i < existingCount; ++i)
        {
            CardContainer.RepositionData repositionData = new CardContainer.RepositionData()
            {
                Card = a_existingCards[i]
            };

            MotionTarget target = Container.RepositionCard(repositionData);
            // Cards for which the container returns no target need no motion.
            if (target != null)
            {
                m_initRepositionProcess.Targets.Add(target);
            }
        }

        // This normally does not fire here, because the reposition process has just been assigned;
        // the last deal or reposition callback triggers completion instead.
        TryOnSetCardsComplete(a_callback);
    }

    private void OnDealComplete(Card a_card, System.Action a_callback)
    {
        m_dealtCards.Remove(a_card);
        TryOnSetCardsComplete(a_callback);
    }

    private void OnRepositionComplete(System.Action a_callback)
    {
        m_initRepositionProcess = null;
        TryOnSetCardsComplete(a_callback);
    }

    private void TryOnSetCardsComplete(System.Action a_callback)
    {
        if (m_dealtCards.Count == 0 && m_initRepositionProcess == null)
        {
            a_callback();
        }
    }

    /// <summary>
    /// Deals a card back into the slot it was last removed from, then moves focus to the
    /// container's group and locks the outer group again.
    /// </summary>
    public void ResumeChoice(Card a_card)
    {
        Card.Deal(a_card, Container, Container.LastRemovedIndex, null);

        UISelectable selectable = a_card.Selectable;
        bool motion = selectable.SelectableInMotion;
        // SelectableInMotion is forced true only while the selection calls below run, then set
        // back to its earlier value.
        selectable.SelectableInMotion = true;

        UISelection.UnlockHoveredObject(SelectableGroup);
        UISelection.UnlockGroup(SelectableGroup);
        UISelection.TrySetGroup(Container.SelectableGroup);
        UISelection.LockGroup(SelectableGroup, SelectableGroup);

        selectable.SelectableInMotion = motion;
    }

    public List<Card> EndChoice(bool a_seeCards = true)
    {
        m_browserUI.Set(null);
        UI2D.Instance.AltCardBrowserNavBar.SetBrowser(null);
        // Hides any trait summary that is showing.
        OnCardHovered(null, null, false);

        MenuManager menuManager = MenuManager.Instance;
        if (menuManager.CurrentMenu(m_menu.Priority) == m_menu)
        {
            menuManager.Pop(m_menu.Priority);
        }

        Container.HideSelectionConditions.Remove(HideSelection);

        UISelectableGroup container = Container.SelectableGroup;
        container.TitleContextText = null;
        container.TitleContextParams = null;
        container.ContextStringLibrary = null;
        UI2D.Instance.PrimaryNavBar.Refresh();

        for (int i = 0; i < m_cardHistory.Count; ++i)
        {
            Card card = m_cardHistory[i];
            // Null entries are skipped.
            if (card != null)
            {
                card.PopNew();
            }
        }
        m_cardHistory.Clear();

        List<Card> cards = Container.Cards;
        // With a_seeCards, every card still in the container is marked as seen by the player.
        if (a_seeCards)
        {
            for (int i = 0; i < cards.Count; ++i)
            {
                Player.Instance.SeeCard(cards[i]);
            }
        }

        // A copy is returned so the caller's list does not change along with the container.
        return new List<Card>(cards);
    }

    /// <summary>
    /// Each repetition spreads the cards into the shuffle layout and then shuffles them back into
    /// the normal layout, waiting for the motion at each step. Finally the selectable group is
    /// rebuilt in the new order.
    /// </summary>
    public IEnumerator AnimatedShuffle(int a_repetitions, float a_speed)
    {
        Card lastFrontCard = null;

        List<Card> cards = Container.Cards;
        for (int reps = 0; reps < a_repetitions; ++reps)
        {
            cards.Shuffle();
            // If the shuffle left the same top card as the previous repetition, the card at the
            // last index is swapped with one at a random earlier index (0 to Count-2, since the
            // int Random.Range excludes its maximum).
            if (Container.TopCard == lastFrontCard)
            {
                int newIndex = Random.Range(0, cards.Count - 1);
                cards.Swap(newIndex, cards.Count - 1);
            }

            Container.SetLayout(m_shuffleLayoutPrefab);
            Container.RepositionCards(a_speed);

            yield return StartCoroutine(Container.WaitForCardTransitions());

            lastFrontCard = Container.TopCard;

            cards.Shuffle();
            Container.SetLayout(Container.LayoutPrefab);
            m_browser.Layout.CardCount = Container.Cards.Count;
            Container.RepositionCards(a_speed);

            yield return StartCoroutine(Container.WaitForCardTransitions());
        }

        // The group is rebuilt so that selection order follows the shuffled card order.
        UISelectableGroup group = Container.SelectableGroup;
        group.Clear();
        for (int i = 0; i < cards.Count; ++i)
        {
            group.Add(cards[i].Selectable);
        }
    }

    /// <summary>
    /// While registered in HideSelectionConditions, this makes the container hide its selection.
    /// </summary>
    private bool HideSelection()
    {
        return true;
    }

    private void OnCardHovered(CardContainer a_container, Card a_card, bool a_hover)
    {
        // Example: hovering an equipment card after an encounter card hides the encounter summary
        // and shows the equipment one. Cards of any other type show no summary.
        if (a_hover)
        {
            HoverCardTraitSummary cardTraitSummary = null;
            if (a_card is EncounterCard)
            {
                cardTraitSummary = m_encounterCardTraitSummary;
            }
            else if (a_card is EquipmentCard)
            {
                cardTraitSummary = m_equipmentCardTraitSummary;
            }
            else if (a_card is ModifierCard)
            {
                cardTraitSummary = m_basicCardTraitSummary;
            }

            if (m_lastCardTraitSummary != cardTraitSummary && m_lastCardTraitSummary != null)
            {
                m_lastCardTraitSummary.Transition.SetAutoHide(true);
            }

            if (cardTraitSummary != null)
            {
                cardTraitSummary.Set(a_card);                
                cardTraitSummary.Transition.SetAutoShow();
            }

            m_lastCardTraitSummary = cardTraitSummary;
        }
        else if (m_lastCardTraitSummary != null)
        {
            // The reference is kept, so a later hover on the same type shows that summary again
            // without a separate hide.
            m_lastCardTraitSummary.Transition.SetAutoHide(true);
        }
    }

    /// <summary>
    /// Settings for one SetupChoice call. An autoContinueTime above zero replaces the continue and
    /// cancel wiring with a timed confirm. Cards in the cards list are matched by reference against
    /// the container.
    /// </summary>
    public class ChoiceData {
        public IStringLibraryReader text = null;
        public object[] textArgs = null;
        public System.Action<UISelectable> continueAction = null;
        public IStringLibraryReader continueText = null;
        public System.Action <UISelectable> cancelAction = null;
        public IStringLibraryReader cancelText = null;

        public System.Action<UISelectable> fallthroughContinueAction = null;
        public IStringLibraryReader fallthroughContinueText = null;
        public System.Action<UISelectable> fallthroughCancelAction = null;
        public IStringLibraryReader fallthroughCancelText = null;

        public bool hideSelection = false;
        public bool clearExistingCards = false;
        public StringLibrary contextStringLibrary;
        public bool gambit = false;
        public CardContainerLayout layoutPrefab = null;
        public CardTemplate.IdleAnim? IdleAnim = null;
        public float autoContinueTime = 0.0f;
        public bool allowNavBar = false;

        public List<Card> cards = new List<Card>();
    }
}
