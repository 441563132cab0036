/*
 * Offers to duplicate a card while a chance-card task is running. A temporary yes/no prompt comes
 * first: No ends the action, while Yes opens a card choice. Picking a card there saves it, gives
 * the copy a new instance id and creates it in the choice's container. The optional confirm task
 * then runs, after which the copy is passed to the running ChanceCardTask, and the action ends
 * when that finishes. The owner's string library has the UI library nested into it meanwhile, and
 * OnActionComplete removes it and destroys the prompt object on either path.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

using Fentera.Data;

[Name("Ariadne")]
[Category("Bespoke")]
public class AriadneTask : ActionTask, ITaskHolder
{
    [SerializeField, HideInInspector]
    public ActionTask m_confirmTask = null;

    /// <summary>
    /// Read from the static running task on each access, so it must be non-null by the time AddCard
    /// runs.
    /// </summary>
    private ChanceCardTask ChanceCardTask
    {
        get
        {
            return ChanceCardTask.RunningTask;
        }
    }

    private CardChoice CardChoice
    {
        get
        {
            return UI3D.Instance.CardChoice;
        }
    }

    private StringLibrary StringLibrary
    {
        get
        {
            return (ownerSystem as IStringLibraryOwner).StringLibrary;
        }
    }

    private GameObject m_selectionObject;

    [SerializeField, HideInInspector]
    public StringLink m_promptText = new StringLink();

    [SerializeField, HideInInspector]
    public StringLink m_duplicatePromptText = new StringLink();

    [SerializeField, HideInInspector]
    public StringLink m_confirm = new StringLink();

    [SerializeField, HideInInspector]
    public StringLink m_cancel = new StringLink();

    protected override void OnExecute()
    {
        this.StringLibrary.AddNestedLibrary(UIManager.StringLibrary);

        // Single-selectable group that carries the yes/no prompt; its cancel path is the No
        // answer.
        this.m_selectionObject = new GameObject("Ariadne Selectable");

        UISelectableGroup selectableGroup = this.m_selectionObject.AddComponent<UISelectableGroup>();
        selectableGroup.ContextStringLibrary = this.StringLibrary;
        selectableGroup.TitleContextText = this.m_promptText;
        selectableGroup.CancelContextText = UIStrings.Instance.No;
        selectableGroup.CancelAction = this.OnCancel;

        UISelectable selectable = this.m_selectionObject.AddComponent<UISelectable>();
        selectableGroup.Add(selectable);
        selectableGroup.DefaultSelectable = selectable;

        UISelection.UnlockGroup(selectableGroup);

        if (UISelection.TrySetGroup(selectableGroup, true))
        {
            UISelection.LockGroup(selectableGroup);
            UISelection.LockHoveredObject(selectableGroup);
        }

        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;

        NavBarButton.Data yesData = new NavBarButton.Data
        {
            Action = this.OnConfirm,
            Text = UIStrings.Instance.Yes,
            StringLibrary = UIStrings.Instance.StringLibrary
        };

        navBar.SetF3Button(yesData);
    }

    private void OnConfirm(UISelectable a_selectable)
    {
        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        UISelection.BlockSelection(this.CardChoice.SelectableGroup);

        CardChoice.ChoiceData choiceData = new CardChoice.ChoiceData
        {
            text = this.m_duplicatePromptText,
            continueAction = this.DuplicateCard,
            continueText = this.m_confirm,
            contextStringLibrary = this.StringLibrary
        };

        this.CardChoice.SetupChoice(choiceData);
    }

    private void OnCancel(UISelectable a_selectable)
    {
        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        this.OnActionComplete();
    }

    /// <summary>
    /// Continue action of the card choice; a_selectable is expected to carry a Card component,
    /// which is the card that gets copied.
    /// </summary>
    private void DuplicateCard(UISelectable a_selectable)
    {
        SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
        navBar.ClearF3Button();

        UISelectableGroup cardSelectableGroup = this.CardChoice.SelectableGroup;

        UISelection.UnlockGroup(cardSelectableGroup);
        UISelection.TryClearHover(cardSelectableGroup);
        UISelection.TryClearGroup(cardSelectableGroup);

        UISelection.BlockSelection(cardSelectableGroup);

        Card card = a_selectable.GetComponent<Card>();
        CardData newCardData = card.Save();
        // A fresh GUID is assigned so the copy gets its own instance id rather than the one Save
        // produced.
        newCardData.InstanceId = Guid.NewGuid().ToString();
        newCardData.InstantiatedOnDemand = true;

        Card newCard = Card.Create(newCardData, this.CardChoice.Container);

        if (this.m_confirmTask != null)
        {
            // The copy is added whatever success value the confirm task reports.
            this.m_confirmTask.ExecuteAction(agent, (bool s) => this.AddCard(newCard));
        }
        else
        {
            this.AddCard(newCard);
        }
    }

    /// <summary>
    /// Closes the card choice, then hands the copy (or an empty list if it is null) to the
    /// chance-card task, which calls OnActionComplete when done.
    /// </summary>
    private void AddCard(Card a_card)
    {
        this.CardChoice.EndChoice(true);

        List<Card> cards = new List<Card>();

        if (a_card != null)
        {
            cards.Add(a_card);
        }

        this.ChanceCardTask.AddCards(cards, this.OnActionComplete, true);
    }

    /// <summary>
    /// Shared end of both the cancel and the duplicate paths; undoes the string-library nesting
    /// from OnExecute before ending the action.
    /// </summary>
    private void OnActionComplete()
    {
        UISelectableGroup containerSelectableGroup = this.CardChoice.Container.SelectableGroup;
        UISelection.BlockSelection(containerSelectableGroup);

        this.StringLibrary.RemoveNestedLibtrary(UIManager.StringLibrary);
        ObjectUtils.Destroy(this.m_selectionObject);

        this.EndAction();
    }

    /// <summary>
    /// Exposes the confirm task and everything Task.GetTasks finds under it; yields nothing when
    /// there is no confirm task.
    /// </summary>
    public IEnumerable<Task> Tasks
    {
        get
        {
            if (this.m_confirmTask != null)
            {
                yield return this.m_confirmTask;

                foreach (Task task in Task.GetTasks(this.m_confirmTask))
                {
                    yield return task;
                }
            }
        }
    }
}
