/*
 * Shows the blackboard stock as a sorted, browsable card choice in the shop and records which card
 * the player picks. OnExecute builds the choice with callbacks. Selecting a card opens a zoomed
 * examine view: confirm stores that card, and cancel deals it back into the browser. Backing out
 * of the browser stores no card. Confirm and back both go through OnChoiceComplete, which tears
 * down the shop menus, saves the cards left in the browser and ends the task. m_cardChoice and the
 * nested string library are shared across these callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Shop"), Name("Shop Card Browser")]
public class ShopCardBrowserTask : ActionTask
{
    /// <summary>
    /// None leaves price out of the ordering, so cards tie-break straight on title.
    /// </summary>
    public enum SortType
    {
        None = 0,
        Ascending,
        Descending
    }

    [SerializeField]
    public SortType m_sortBy;
    
    /// <summary>
    /// Cached in OnExecute and used by every later callback until OnChoiceComplete ends the choice.
    /// </summary>
    private CardChoice m_cardChoice;

    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_stock = new BBParameter<List<CardLink>>();

    [SerializeField, HideInInspector]
    public BBParameter<CardLink> m_selectedCard = new BBParameter<CardLink>();

    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_remainingCards = new BBParameter<List<CardLink>>();

    [SerializeField]
    public BBParameter<StringLink> m_navBarText = new BBParameter<StringLink>();

    [SerializeField]
    public BBParameter<StringLink> m_transactionButtonText = new BBParameter<StringLink>();

    [SerializeField]
    public BBParameter<bool> m_allowBack = new BBParameter<bool>(true);

    /// <summary>
    /// Read from the owning graph system through its IStringLibraryOwner interface.
    /// </summary>
    private StringLibrary StringLibrary { get { return (ownerSystem as IStringLibraryOwner).StringLibrary; } }

    protected override string info
    {
        get
        {
            return "Browse Shop stock in " + m_stock;
        }
    }

    protected override void OnExecute()
    {
        Shop shop = Encounter.Instance.Shop;
        m_cardChoice = UI3D.Instance.CardChoice;

        if (m_stock.value.Count > 0)
        {
            // When back isn't allowed, both cancel and fallthrough cancel stay null, so within
            // this task the only exit is confirming a card in the examine view.
            Action<UISelectable> cancelAction = null;
            if (m_allowBack.value)
            {
                cancelAction = OnChoiceCancelled;
            }

            // Nested so context strings can also resolve UI keys; OnChoiceComplete removes it
            // again, so the two calls must stay paired.
            StringLibrary.AddNestedLibrary(UIManager.StringLibrary);

            IStringLibraryReader navBarText = m_navBarText.value;
            // A blackboard nav bar string with no key falls back to the shop's own nav bar text.
            if (navBarText == null || !navBarText.HasKey)
            {
                navBarText = shop.GetNavbarText();
            }

            // Sorting works on a new resolved list, so the blackboard stock keeps its order;
            // prices are compared in the shop's active currency.
            List<Card> cardChoices = m_stock.value.Resolve().ToList();
            cardChoices.Sort((a, b) => { return Compare(a, b, shop.ActiveState.Currency); });

            CardChoice.ChoiceData choiceData = new CardChoice.ChoiceData
            {
                cards = cardChoices,
                text = navBarText,
                contextStringLibrary = StringLibrary,
                continueAction = OnChoiceSelected,
                continueText = UIStrings.Instance.Inspect,
                cancelAction = cancelAction,
                cancelText = UIStrings.Instance.Back,
                fallthroughCancelAction = cancelAction,
                fallthroughCancelText = UIStrings.Instance.Back,
                allowNavBar = true,
            };

            // OnChoiceSetup runs once the choice is ready and pushes the shop menu over it.
            m_cardChoice.SetupChoice(choiceData, OnChoiceSetup);
        }
        else
        {
            // Empty stock shows no UI: the selection is cleared, m_remainingCards is left
            // untouched and the task ends at once.
            m_selectedCard.value = null;
            EndAction();
        }
    }

    /// <summary>
    /// Three-level ordering where the first nonzero result decides: equipment category order, then
    /// price, then title. Example: two equipment cards of one category priced 10 and 20 give -1
    /// under Ascending, putting the 10 first, and 1 under Descending.
    /// </summary>
    int Compare(Card a_cardA, Card a_cardB, ShopState.ShopCurrency a_currency)
    {
        int firstCompare = CompareEquipmentType(a_cardA, a_cardB);
        if (firstCompare != 0)
        {
            return firstCompare;
        }

        int secondCompare = ComparePurchaseable(a_cardA, a_cardB, a_currency);
        if (secondCompare != 0 )
        {
            return secondCompare;
        }

        // Title is the last tie-break, used only when the first card and its title are present;
        // otherwise the pair counts as equal.
        if (a_cardA != null && a_cardB != null && a_cardA.CachedTitle != null)
        {
            return a_cardA.CachedTitle.CompareTo(a_cardB.CachedTitle);
        }

        return 0;
    }

    /// <summary>
    /// Only pairs in which both cards are equipment of different categories are ordered here, by
    /// GetEquipmentOrder; any other pair returns 0 and defers to price.
    /// </summary>
    int CompareEquipmentType(Card a_cardA, Card a_cardB)
    {
        EquipmentCard eCardA = a_cardA as EquipmentCard;
        if (eCardA != null)
        {
            EquipmentCard eCardB = a_cardB as EquipmentCard;
            if (eCardB != null)
            {
                if (eCardA.EquipmentCategory != eCardB.EquipmentCategory)
                {
                    return EquipmentCard.GetEquipmentOrder(eCardA.EquipmentCategory).CompareTo(EquipmentCard.GetEquipmentOrder(eCardB.EquipmentCategory));
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Price ordering applies only when both cards are IPurchasable and m_sortBy is not None.
    /// </summary>
    int ComparePurchaseable(Card a_cardA, Card a_cardB, ShopState.ShopCurrency a_currency)
    {
        IPurchasable purchaseableA = a_cardA as IPurchasable;
        if (purchaseableA != null)
        {
            IPurchasable purchaseableB = a_cardB as IPurchasable;
            if (purchaseableB != null)
            {
                if (m_sortBy == SortType.Ascending)
                {
                    int compareValue = purchaseableA.Value(a_currency);
                    return compareValue.CompareTo(purchaseableB.Value(a_currency));
                }
                else if (m_sortBy == SortType.Descending)
                {
                    return purchaseableB.Value(a_currency).CompareTo(purchaseableA.Value(a_currency));
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Callback from SetupChoice: pushes the shop menu and hands the browser to the shop UI.
    /// </summary>
    void OnChoiceSetup()
    {
        MenuManager.Instance.Push(UIShop.Instance.Menu);
        UIShop.Instance.InitValues(m_cardChoice.Browser);
    }

    /// <summary>
    /// Examine step: swaps the shop values for the examine menu, darkens the strip and zooms the
    /// chosen card.
    /// </summary>
    void OnChoiceSelected(UISelectable a_selectable)
    {
        UIShop.Instance.CleanupValues();
        MenuManager.Instance.Push(UIShop.Instance.ExamineMenu);

        Card card = a_selectable.GetComponent<Card>();
        UI3D.Instance.DarkenStrip(true);

        Player.Instance.SeeCard(card);

        if (card is EquipmentCard || card is ModifierCard)
        {
            UI2D.Instance.NewCardInfoPanel.Set(card);
        }

        // Selection on the picked card is blocked while it is examined.
        UISelection.BlockSelection(a_selectable);

        // Zoom card
        Action<Card> confirmAction = null;
        IStringLibraryReader confirmText = null;

        // Confirm is offered only when the shop can transact this card; otherwise the zoom offers
        // Back alone. A card that isn't IPurchasable reaches CanTransact as null.
        if (Encounter.Instance.Shop.CanTransact(card as IPurchasable))
        {
            confirmAction = ExamineChoice_Confirm;
            confirmText = m_transactionButtonText.value;

            // As with the nav bar, a keyless blackboard string falls back to the shop's button
            // text.
            if (confirmText == null || !confirmText.HasKey)
            {
                confirmText = Encounter.Instance.Shop.GetButtonText();
            }
        }

        CardZoom.ZoomData zoomData = new CardZoom.ZoomData
        {
            Card = card,
            ConfirmAction = confirmAction,
            ConfirmText = confirmText,
            CancelAction = ExamineChoice_Cancel,
            CancelText = UIStrings.Instance.Back,
        };

        UI3D.Instance.CardZoom.Zoom(zoomData);
    }

    void ExamineChoice_Confirm(Card a_card)
    {
        MenuManager.Instance.Pop(UIShop.Instance.ExamineMenu.Priority);
        UI2D.Instance.NewCardInfoPanel.Set(null);
        // The confirmed card is wrapped in a new CardLink for the blackboard.
        m_selectedCard.value = new CardLink(a_card);
        OnChoiceComplete();
    }

    /// <summary>
    /// Back from the examine view returns to the browser rather than ending the task.
    /// </summary>
    void ExamineChoice_Cancel(Card a_card)
    {
        UISelection.BlockSelection(a_card.Selectable);
        MenuManager.Instance.Pop(UIShop.Instance.ExamineMenu.Priority);
        UI2D.Instance.NewCardInfoPanel.Set(null);

        // Deals the card back into the choice container at its last removed index; selection is
        // restored only after that deal finishes.
        Card.Deal(a_card, m_cardChoice.Container, m_cardChoice.Container.LastRemovedIndex, (c, cc) =>
        {
            ExamineChoice_CancelComplete(c);
        });

        UI3D.Instance.DarkenStrip(false);
    }

    void ExamineChoice_CancelComplete(Card a_card)
    {
        UIShop.Instance.RefreshValues();

        UISelectable cardSelectable = a_card.Selectable;
        // SelectableInMotion is forced true while the groups are unlocked and switched, then set
        // back to its earlier value.
        bool prevInMotion = cardSelectable.SelectableInMotion;
        cardSelectable.SelectableInMotion = true;

        UISelectableGroup selectableGroup = m_cardChoice.SelectableGroup;
        UISelection.UnlockHoveredObject(selectableGroup);
        UISelection.UnlockGroup(selectableGroup);

        // The choice group is locked again only if switching to the container's group succeeded.
        if (UISelection.TrySetGroup(m_cardChoice.Container.SelectableGroup))
        {
            UISelection.LockGroup(selectableGroup, selectableGroup);
        }

        cardSelectable.SelectableInMotion = prevInMotion;
    }

    /// <summary>
    /// Back from the browser: no card is chosen.
    /// </summary>
    void OnChoiceCancelled(UISelectable a_cancelContext)
    {
        m_selectedCard.value = null;
        OnChoiceComplete();
    }

    void OnChoiceComplete()
    {
        UIShop.Instance.Cleanup();
        MenuManager.Instance.Pop(UIShop.Instance.Menu.Priority);

        UISelection.BlockSelection(m_cardChoice.SelectableGroup);

        // EndChoice returns the cards still in the browser.
        List<Card> cards = m_cardChoice.EndChoice(true);

        // The remaining list is cleared and refilled with new links, and is skipped entirely when
        // unset.
        if (m_remainingCards.value != null)
        {
            m_remainingCards.value.Clear();
            for (int i = 0; i < cards.Count; i++)
            {
                m_remainingCards.value.Add(new CardLink(cards[i]));
            }
        }

        // Undoes the nesting added in OnExecute.
        StringLibrary.RemoveNestedLibtrary(UIManager.StringLibrary);

        EndAction();
    }
}
