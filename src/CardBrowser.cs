/*
 * Drives a carousel over the cards of the CardContainer on the same object, whose layout must be a
 * CardBrowserLayout. The layout's CentreIndex is the shared state. Navigating the separate
 * layout-controller selectable, scrolling, or selecting a card in the left or right stack moves it
 * by one, clamped to the card list. The old centre card is then un-hovered, the new one is
 * optionally hovered, and the cards are repositioned. When cards arrive or leave, the index is
 * re-clamped and each card's navigation is hooked or unhooked so that it hands input to the layout
 * controller. Selections and hovers of cards inside the page are reported through the public
 * delegates.
 */
using UnityEngine;

[RequireComponent(typeof(CardContainer))]
public class CardBrowser : MonoBehaviour
{
	public delegate void SimpleDelegate();
	public delegate int ClampDelegate(int a_input);

	[SerializeField] private UISelectable m_layoutController = null;

	private CardContainer m_container = null;

	public SimpleDelegate OnAddToDeckFailed = null;

	public CardContainer.CardHoveredDelegate OnPageCardHovered = null;
	public Card.CardDelegate OnPageCardSelected = null;
	public Card.CardDelegate OnLeftStackCardSelected = null;
	public Card.CardDelegate OnRightStackCardSelected = null;
	public Card.CardDelegate OnLayoutControllerSelected = null;
	
	private CardBrowserLayout BrowserLayout { get { return Container.Layout as CardBrowserLayout; } }

	public CardContainer Container { get { return m_container; } }
	public UISelectable LayoutController { get { return m_layoutController; } }
	/// <summary>
	/// This relies on CentreIndex staying in range, which RefreshCentreIndex restores on every card
	/// acquire and release.
	/// </summary>
	public Card LayoutControllerCard { get { return (Container.Cards.Count > 0) ? Container.Cards[CentreIndex] : null; } }
	public int CentreIndex { get { return BrowserLayout.CentreIndex; } }
	public int PageStartIndex { get { return BrowserLayout.PageStartIndex; } }
	public int PageEndIndex { get { return BrowserLayout.PageEndIndex; } }

	private void Awake()
	{
		m_container = GetComponent<CardContainer>();
		Container.CardAcquiredEvent							+= OnCardAcquired;
		Container.CardReleasedEvent							+= OnCardReleased;
		Container.OnCardHoveredEvent						+= OnContainerCardHovered;
		Container.SelectableGroup.SelectAction				= BrowserSelectAction;

		LayoutController.OnNavigateEvent				+= OnLayoutNavigate;
		LayoutController.OnHoverEvent					+= OnLayoutHover;
	}

	private void Start()
	{
		Container.SelectableGroup.ScrollAction				= OnScrolled;
	}

	public void RefreshCentreIndex(int a_centreIndex)
	{
		BrowserLayout.CentreIndex = ClampIndex(a_centreIndex);
	}

	/// <summary>
	/// A new card's navigation is redirected to the layout controller. The index is re-clamped
	/// because the count changed; for example, after removing one of 5 cards with the centre at 4,
	/// the centre becomes 3.
	/// </summary>
	private void OnCardAcquired(Card a_card)
	{
		a_card.Selectable.OnNavigateEvent += OnContainerNavigate;
		RefreshCentreIndex(CentreIndex);
	}

	private void OnCardReleased(Card a_card)
	{
		a_card.Selectable.OnNavigateEvent -= OnContainerNavigate;
		// Clears any hover the released card still shows.
		a_card.Hover(null, false);
		RefreshCentreIndex(CentreIndex);
	}

	/// <summary>
	/// A stack card steps the centre one card toward its stack without hovering the new centre,
	/// clears its own hover, and then passes itself (not the new centre) to the matching stack
	/// delegate. Selecting the layout controller reports the centre card, which is null when the
	/// container is empty.
	/// </summary>
	private void BrowserSelectAction(UISelectable a_selectable)
	{
		Card card = a_selectable.GetComponent<Card>();
		if (card != null)
		{
			CardLocation cardLocation = GetCardLocation(card);
			if (cardLocation == CardLocation.Page)
			{
				if (OnPageCardSelected != null)
				{
					OnPageCardSelected(card);
				}
			}
			else if (cardLocation == CardLocation.LeftStack)
			{
				OnLayoutNavigate(InputButton.Left, false);
				UISelection.TryClearHover(a_selectable);
				if (OnLeftStackCardSelected != null)
				{
					OnLeftStackCardSelected(card);
				}
			}
			else if (cardLocation == CardLocation.RightStack)
			{
				OnLayoutNavigate(InputButton.Right, false);
				UISelection.TryClearHover(a_selectable);
				if (OnRightStackCardSelected != null)
				{
					OnRightStackCardSelected(card);
				}
			}
		}
		else if(a_selectable == LayoutController)
		{
			if (OnLayoutControllerSelected != null)
			{
				OnLayoutControllerSelected(LayoutControllerCard);
			}
		}
	}

	/// <summary>
	/// This overload is the layout controller's navigate handler and hovers the new centre. Stack
	/// clicks and scrolling pass false instead.
	/// </summary>
	private void OnLayoutNavigate(InputButton a_inputButton)
	{
		OnLayoutNavigate(a_inputButton, true);
	}

	/// <summary>
	/// Buttons other than Left and Right leave the index unchanged. At an end, for example Left at
	/// centre 0, clamping keeps the same index, so nothing happens.
	/// </summary>
	private void OnLayoutNavigate(InputButton a_inputButton, bool a_hoverCentreCard)
	{
		int previousCentreIndex = CentreIndex;

		int newCentreIndex = previousCentreIndex;
		switch (a_inputButton)
		{
			case InputButton.Left:
				newCentreIndex--;
				break;
			case InputButton.Right:
				newCentreIndex++;
				break;
			default:
				break;
		}

		newCentreIndex = ClampIndex(newCentreIndex);
		if (newCentreIndex != previousCentreIndex)
		{
			// Clear current state
			OnLayoutHover(null, false);

			BrowserLayout.CentreIndex = ClampIndex(newCentreIndex);

			// Set new state
			OnLayoutSelectionChanged(a_hoverCentreCard);
		}
	}

	/// <summary>
	/// The upper bound never drops below 0, so an empty container yields 0.
	/// </summary>
	private int ClampIndex(int a_input)
	{
		int input = a_input;
		return Mathf.Clamp(input, 0, Mathf.Max(0, Container.Cards.Count - 1));
	}

	private void OnLayoutHover(UISelectable a_selectable, bool a_hover)
	{
		Card centreCard = LayoutControllerCard;
		if (centreCard != null)
		{
			centreCard.Hover(null, a_hover);
		}
	}

	/// <summary>
	/// Hovering is skipped when the selection's group is not this container's group, but the
	/// reposition always runs.
	/// </summary>
	private void OnLayoutSelectionChanged(bool a_hoverCentreCard)
	{
		bool hoverCentre = a_hoverCentreCard;
		if (Container.SelectableGroup.Selection.SelectedGroup != Container.SelectableGroup)
		{
			hoverCentre = false;
		}

		if (hoverCentre)
		{
			OnLayoutHover(null, true);
		}

		Container.RepositionCards(0.2f);
	}

	/// <summary>
	/// Arrow input on any card moves the hover to the layout controller and replays the button
	/// there, but only if that hover succeeded.
	/// </summary>
	private void OnContainerNavigate(InputButton a_inputButton)
	{
		if (UISelection.TryHover(LayoutController))
		{
			LayoutController.OnInputButton(a_inputButton);
		}
	}

	private void OnScrolled(UISelectable a_selectable, float a_delta)
	{
		if (a_delta > 0.0f)
		{
			OnLayoutNavigate(InputButton.Left, false);
		}
		else if (a_delta < 0.0f)
		{
			OnLayoutNavigate(InputButton.Right, false);
		}
	}

	private void OnContainerCardHovered(CardContainer a_container, Card a_card, bool a_tf)
	{
		if (a_card != null)
		{
			CardLocation cardLocation = GetCardLocation(a_card);
			if (cardLocation == CardLocation.Page && OnPageCardHovered != null)
			{
				OnPageCardHovered(a_container, a_card, a_tf);
			}
		}
	}

	/// <summary>
	/// Un-hovers the current centre before the index becomes 0. Cards are not repositioned here.
	/// </summary>
	public void ResetLayout()
	{
		OnLayoutHover(null, false);
		BrowserLayout.CentreIndex = 0;
	}

	public void UpdateSelection()
	{
		OnLayoutSelectionChanged(LayoutControllerCard != null);
	}

	/// <summary>
	/// The result is relative to the page start and is negative for left-stack cards. For example,
	/// card 7 with page start 5 gives 2.
	/// </summary>
	public int GetCardPageIndex(Card a_card)
	{
		return Container.Cards.IndexOfRef(a_card) - PageStartIndex;
	}

	public int GetActualIndexFromPageIndex(int a_pageIndex)
	{
		return PageStartIndex + a_pageIndex;
	}

	private enum CardLocation
	{
		Page,
		LeftStack,
		RightStack,
	}

	/// <summary>
	/// Both bounds are inclusive for the page, so a card at PageEndIndex still counts as Page.
	/// </summary>
	private CardLocation GetCardLocation(Card a_card)
	{
		int index = Container.Cards.IndexOfRef(a_card);
		if (index < BrowserLayout.PageStartIndex)
		{
			return CardLocation.LeftStack;
		}
		else if (index > BrowserLayout.PageEndIndex)
		{
			return CardLocation.RightStack;
		}
		else
		{
			return CardLocation.Page;
		}
	}
}
