/*
 * Runs an interactive card pick inside a NodeCanvas graph. OnExecute hands the resolved cards to
 * the shared CardChoice UI, and each click goes to OnCardChoiceClicked, optionally through a zoom
 * view, then to OnCardChosen. OnCardChosen records the pick and either runs m_chosenActionTask on
 * the card or deals it to the display container. Both paths then return to Next, which either
 * re-arms selection for another pick or calls OnChoicesComplete. m_cardChoice and m_choiceCounter
 * carry the state between these callbacks, and OnChoicesComplete ends the action and resets the
 * counter.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Name("Display Cards")]
[Category("Card")]
public class DisplayCardsTask : ActionTask, ITaskHolder, ICardHolder
{
    /// <summary>
    /// Number of picks before the choice closes, compared against m_choiceCounter in Next; a value
    /// of 0 or 1 still allows exactly one pick.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<int> m_requiredCards;
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_cards = new BBParameter<List<CardLink>>();
    /// <summary>
    /// When true, the source list in m_cards is emptied after the choice completes, so the same
    /// cards are not offered again on a later run.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_clearList = true;
    /// <summary>
    /// Output list; picks are inserted at the front and existing entries are never cleared here.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_selectedCards = new BBParameter<List<CardLink>>();
    /// <summary>
    /// Output list; the cards still on offer when the choice ends are appended to it.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_remainingCards = new BBParameter<List<CardLink>>();
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_allowBack = new BBParameter<bool>();
    [SerializeField, HideInInspector]
    public StringLink m_promptText = new StringLink();
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_clearExistingCards = new BBParameter<bool>();
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_skipZoom = new BBParameter<bool>();
    [SerializeField, HideInInspector]
    public ActionTaskCard m_chosenActionTask;
    [SerializeField, HideInInspector]
    public string m_text; //purely editor purposes
    [SerializeField, HideInInspector]
    public BBParameter<float> m_autoContinueTime = new BBParameter<float>();
    /// <summary>
    /// Cached in OnExecute and read by every later callback, so those callbacks assume OnExecute
    /// ran first with a non-empty card list.
    /// </summary>
    private CardChoice m_cardChoice;
    /// <summary>
    /// Count of picks in the current run; reset to zero in OnChoicesComplete.
    /// </summary>
    private int m_choiceCounter;

    public override IEnumerable<string> IconNames
    {
        get
        {
            yield return "task_displaycards";
        }
    }

    protected override string info
    {
        get
        {
            string actionTaskInfo = string.Empty;

            if(m_chosenActionTask != null)
            {
                // Prefixes the nested task's summary with a pause marker or a play marker so the
                // editor shows its live state.
                string actionTaskState = (m_chosenActionTask.isPaused ? "<b>||</b> " : (m_chosenActionTask.isRunning ? "► " : string.Empty));
                actionTaskInfo = string.Format("Do <b>{0}</b> on chosen cards", actionTaskState + m_chosenActionTask.summaryInfo);
            }

            string info = string.Format("Display Cards {0}\nStore selected cards in {1}\nStore remaining cards in {2}", m_cards, m_selectedCards, m_remainingCards);

            return string.Format("{0}\n{1}", info, actionTaskInfo);
        }
    }

    protected override void OnExecute()
    {
        // A null or empty card list ends the action immediately without showing any UI.
        if(m_cards.value != null && m_cards.value.Count > 0)
        {
            m_cardChoice = UI3D.Instance.CardChoice;
            IStringLibraryOwner stringLibraryOwner = ownerSystem as IStringLibraryOwner;
            StringLibrary stringLibrary = null;
            if(stringLibraryOwner != null)
            {
                // The UI string library is nested into the owner's library so prompt text can
                // resolve both; the check avoids nesting a library into itself, and
                // OnChoicesComplete undoes this.
                if(stringLibraryOwner.StringLibrary != UIManager.StringLibrary)
                {
                    stringLibraryOwner.StringLibrary.AddNestedLibrary(UIManager.StringLibrary);
                }
                stringLibrary = stringLibraryOwner.StringLibrary;
            }

            System.Action<UISelectable> backAction = null;
            IStringLibraryReader backText = null;
            if(m_allowBack.value)
            {
                // Back ends the whole choice through OnChoicesComplete, so the remaining cards are
                // still stored even if fewer than m_requiredCards were picked.
                backAction = delegate (UISelectable s)
                {
                    OnChoicesComplete();
                };
                backText = UIStrings.Instance.Back;
            }

            CardChoice.ChoiceData choiceData = new CardChoice.ChoiceData
            {
                text = m_promptText,
                cards = new List<Card>(m_cards.value.Resolve()),
                continueAction = OnCardChoiceClicked,
                cancelAction = backAction,
                cancelText = backText,
                fallthroughCancelAction = backAction,
                fallthroughCancelText = backText,
                clearExistingCards = m_clearExistingCards.value,
                contextStringLibrary = stringLibrary,
                autoContinueTime = m_autoContinueTime.value
            };

            m_cardChoice.SetupChoice(choiceData, null);
        }
        else
        {
            EndAction();
        }
    }

    private void OnCardChoiceClicked(UISelectable a_selectable)
    {
        Card chosenCard = a_selectable.GetComponent<Card>();
        // Clicks on selectables without a Card component are ignored.
        if(chosenCard != null)
        {
            UI3D.Instance.DarkenStrip(true);

            Player.Instance.SeeCard(chosenCard);

            if(m_skipZoom.value)
            {
                OnCardChosen(chosenCard);
            }
            else
            {
                // Only equipment and modifier cards prime the shared info panel before the zoom
                // opens.
                if(chosenCard is EquipmentCard || chosenCard is ModifierCard)
                {
                    UI2D.Instance.NewCardInfoPanel.Set(chosenCard, 0);
                }

                // Blocks further selection while the zoom is open; Next or OnZoomCancel re-enables
                // it.
                UISelection.BlockSelection(a_selectable);

                IStringLibraryOwner stringLibraryOwner = ownerSystem as IStringLibraryOwner;
                StringLibrary stringLibrary = null;
                if(stringLibraryOwner != null)
                {
                    stringLibrary = stringLibraryOwner.StringLibrary;
                }

                CardZoom.ZoomData zoomData = new CardZoom.ZoomData
                {
                    Card = chosenCard,
                    ConfirmAction = OnCardChosen,
                    ConfirmText = UIStrings.Instance.Continue,
                    CancelAction = OnZoomCancel,
                    CancelText = UIStrings.Instance.Back,
                    TitleText = m_promptText,
                    InfoPanel = GetInfoPanel(chosenCard),
                    contextStringLibrary = stringLibrary
                };
                UI3D.Instance.CardZoom.Zoom(zoomData);
            }
        }
    }

    /// <summary>
    /// Customisation and fortune cards are zoomed with no info panel; every other card type uses
    /// the shared one.
    /// </summary>
    private CardInfoPanel GetInfoPanel(Card a_card)
    {
        if(a_card is CustomisationCard)
        {
            return null;
        }

        if(a_card is FortuneCard)
        {
            return null;
        }

        return UI2D.Instance.NewCardInfoPanel;
    }

    private void OnCardChosen(Card a_card)
    {
        // Clears the panel that OnCardChoiceClicked may have set.
        UI2D.Instance.NewCardInfoPanel.Set(null, 0);

        if(m_selectedCards.value != null)
        {
            // Inserting at index 0 keeps the newest pick first; picking A and then B yields [B,
            // A].
            m_selectedCards.value.Insert(0, new CardLink(a_card));
        }
        ++m_choiceCounter;

        UISelection.BlockSelection(a_card.Selectable);

        if(m_chosenActionTask != null)
        {
            m_chosenActionTask.ResetStatus();
            // The chosen card becomes the agent of the nested task, and Next runs only once that
            // task reports completion.
            m_chosenActionTask.ExecuteAction(NodeCanvas.Framework.Agent.Make(a_card), blackboard, nestedBlackboards, delegate (bool b)
            {
                Next();
            });
        }
        else
        {
            // Without a nested task the card is moved to the display container, and Next runs
            // after the deal finishes.
            Card.Deal(a_card, DeckManager.Instance.DisplayContainer, delegate (Card c, CardContainer cc)
            {
                Next();
            });
        }
    }

    private void Next()
    {
        CardContainer container = m_cardChoice.Container;

        // With m_requiredCards at 2, the second pick sets the counter to 2 and the choice closes;
        // an empty container also closes it early.
        bool choicesComplete = m_choiceCounter >= m_requiredCards || container.Cards.Count == 0;
        if(choicesComplete)
        {
            OnChoicesComplete();
        }
        else
        {
            UISelectableGroup group = m_cardChoice.SelectableGroup;
            UISelection.UnlockGroup(group);
            UISelection.BlockSelection(group);
            m_cardChoice.Container.SelectableGroup.ClearHistory();
            // Focus stays near the removed card's slot but is clamped to the last card: with 3
            // cards left and LastRemovedIndex 4, index 2 is used.
            int index = UnityEngine.Mathf.Min(container.Cards.Count - 1, container.LastRemovedIndex);
            m_cardChoice.Container.SelectableGroup.DefaultSelectable = container.Cards[index].Selectable;
            m_cardChoice.Browser.Layout.CardCount = container.Cards.Count;
            // Selection is restored only after the cards have finished moving, through the
            // SelectNextCard callback.
            m_cardChoice.Container.RepositionCards(SelectNextCard);
        }

        // Runs in both branches to undo the darkening applied in OnCardChoiceClicked.
        UI3D.Instance.DarkenStrip(false);
    }

    private void SelectNextCard()
    {
        UISelectableGroup uiSelectableGroup = m_cardChoice.SelectableGroup;
        UISelection.UnlockGroup(uiSelectableGroup);
        // The choice group is locked again only if focus actually moved into the container's
        // group.
        if(UISelection.TrySetGroup(m_cardChoice.Container.SelectableGroup))
        {
            UISelection.LockGroup(uiSelectableGroup, uiSelectableGroup);
        }
    }

    private void OnZoomCancel(Card a_card)
    {
        UI2D.Instance.NewCardInfoPanel.Set(null, 0);

        // Returns the card to the slot it was taken from, using LastRemovedIndex.
        Card.Deal(a_card, m_cardChoice.Container, m_cardChoice.Container.LastRemovedIndex, null);
        UISelectable selectable = a_card.Selectable;
        // The card's motion flag is forced on while focus is handed back to the container, then
        // restored to its saved value.
        bool selectableInMotion = selectable.SelectableInMotion;
        selectable.SelectableInMotion = true;
        UISelectableGroup choiceGroup = m_cardChoice.SelectableGroup;
        UISelection.UnlockHoveredObject(choiceGroup);
        UISelection.UnlockGroup(choiceGroup);
        if(UISelection.TrySetGroup(m_cardChoice.Container.SelectableGroup))
        {
            UISelection.LockGroup(choiceGroup, choiceGroup);
        }
        selectable.SelectableInMotion = selectableInMotion;

        UI3D.Instance.DarkenStrip(false);
    }

    private void OnChoicesComplete()
    {
        UISelection.BlockSelection(m_cardChoice.Container.SelectableGroup);

        // EndChoice returns the cards still on offer, which become the remaining cards.
        List<Card> cards = m_cardChoice.EndChoice(true);

        if(m_remainingCards.value != null)
        {
            for(int i = 0; i < cards.Count; ++i)
            {
                m_remainingCards.value.Add(new CardLink(cards[i]));
            }
        }

        IStringLibraryOwner stringLibraryOwner = ownerSystem as IStringLibraryOwner;
        if(stringLibraryOwner != null && stringLibraryOwner.StringLibrary != UIManager.StringLibrary)
        {
            stringLibraryOwner.StringLibrary.RemoveNestedLibtrary(UIManager.StringLibrary);
        }

        EndAction();

        // Reset after EndAction so the next execution starts counting from zero.
        m_choiceCounter = 0;

        if(m_clearList)
        {
            // Assumes m_cards.value is non-null, which holds because this path is reached only
            // after OnExecute checked it.
            m_cards.value.Clear();
        }
    }

    /// <summary>
    /// Yields the nested action task followed by all tasks nested under it, or nothing when no task
    /// is set.
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if(m_chosenActionTask != null)
            {
                yield return m_chosenActionTask;
                foreach(Task task in Task.GetTasks(m_chosenActionTask))
                {
                    yield return task;
                }
            }
        }
    }

    public override string Validate()
    {
        string warning = base.Validate();

        return warning;
    }

    public IEnumerable<Card> GetCards()
    {
        // Lists cards only when the list is set directly rather than bound to a blackboard
        // variable, and skips links that resolve to null.
        if(!m_cards.useBlackboard && m_cards.value != null)
        {
            for(int i = 0; i < m_cards.value.Count; ++i)
            {
                Card card = m_cards.value[i].Resolve();
                if(card != null)
                {
                    yield return card;
                }
            }
        }
    }
}
