/*
 * Drives a card carousel plus an optional sub carousel of extra cards, whose cards can be swapped
 * with the carousel's front card. Awake caches the CardContainer and wires the up/down sub
 * buttons. Start subscribes to the CarouselLayout front-index change, which repositions the cards
 * and reassigns select actions. AttachInput hooks navigation and hover handlers onto the
 * carousel's cards: left/right moves the front index, and up/down swaps with the sub carousel.
 * m_subCards tracks which cards belong to the sub carousel, so that swaps, clears and discards
 * stay in step with the containers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(CardContainer))]
public class CarouselBrowser : MonoBehaviour
{
	/// <summary>
	/// Awake only wires the up/down sub buttons when m_subCarouselButtons is assigned.
	/// </summary>
	[Header("Optional Sub Carousel")]
    [SerializeField] CardContainer m_subCarouselContainer = null;
    [SerializeField] UISelectableGroup m_subCarouselButtons = null;
	[SerializeField] UISelectable m_subButtonUp = null;
	[SerializeField] UISelectable m_subButtonDown = null;
	[SerializeField] GameObject m_upButtonAttachPoint = null;
	[SerializeField] GameObject m_downButtonAttachPoint = null;
	/// <summary>
	/// SwapCards uses these for the outgoing front card: the up path for SubUp and the down path
	/// for SubDown.
	/// </summary>
	[SerializeField] FlightPath m_subCarouselUpFlighPath = null;
    [SerializeField] FlightPath m_subCarouselDownFlighPath = null;

	CardContainer m_container = null;
	/// <summary>
	/// Cards currently owned by the sub carousel. It is null until the first non-empty
	/// SetSubCarousel. SwapCards exchanges its entries and DiscardSubCards destroys them.
	/// </summary>
	List<Card> m_subCards = null;

	UISelectableGroup m_selectableGroup = null;

    // properties
    public GameObject SubUpAttachPoint { get { return m_upButtonAttachPoint; } }
    public GameObject SubDownAttachPoint { get { return m_downButtonAttachPoint; } }
    public UISelectableGroup SelectableGroup
    {
        get
        {
            // Fetched on first access and cached afterwards.
            if (m_selectableGroup == null)
            {
                m_selectableGroup = GetComponent<UISelectableGroup>();
            }
            return m_selectableGroup;
        }
    }

    /// <summary>
    /// The as-cast gives null for any other layout type, and the members below use it without
    /// checks, so the container's layout has to be a CarouselLayout.
    /// </summary>
    CarouselLayout Layout { get { return Container.Layout as CarouselLayout; } }
	public CardContainer Container { get { return m_container; } }
	public Card FrontCard
    {
		get
		{
			// An empty container has no front card.
			if (Container.Cards.Count == 0)
			{
				return null;
			}

			if (Layout.FrontCardIndex > Container.Cards.Count)
			{
				return null;
            }

			return Container.Cards[Layout.FrontCardIndex];
		}
	}

	public delegate void CarouselBrowserDelegate(CarouselBrowser a_browser);

    public Card.CardHoverDelegate OnFrontCardHoveredEvent;
    public Card.CardDelegate OnFrontCardSelectedEvent;
    /// <summary>
    /// Forwards to the private m_subCardsDisplayed event. It is raised with true when SubCarouselIn
    /// shows the sub carousel and with false at the start of every ClearSubCarousel.
    /// </summary>
    public event Action<bool> OnSubCardsDisplayed { add => m_subCardsDisplayed += value; remove => m_subCardsDisplayed -= value; }

	void Awake()
	{
		m_container = GetComponent<CardContainer>();

		if (m_subCarouselButtons != null)
		{
			// Adds the sub button group to this browser's selectable group's Groups list.
			SelectableGroup.Groups.Add(m_subCarouselButtons);

            m_subButtonUp.SelectAction = (UISelectable s) =>
            {
                SubUp();
            };

            m_subButtonDown.SelectAction = (UISelectable s) =>
            {
                SubDown();
            };
			// Hovering a sub button forwards the hover to the sub card that button would swap in:
			// the container's top card for up, and the card at index 0 for down.
			m_subButtonUp.OnHoverEvent += (UISelectable s, bool h) => { HoverSubMenu(true, h); };
			m_subButtonDown.OnHoverEvent += (UISelectable s, bool h) => { HoverSubMenu(false, h); };

			// The buttons stay hidden until SubCarouselIn finds sub cards to show.
			m_subButtonUp.gameObject.SetActive(false);
			m_subButtonDown.gameObject.SetActive(false);
		}
	}

	void Start()
	{
		// Every front index change repositions the carousel and moves the front select action to
		// the new front card.
		Layout.OnFrontIndexChanged += OnFrontIndexChanged;
	}

	public void HoverSubMenu(bool a_top, bool a_isOver)
	{
		if (a_top)
		{
			m_subCarouselContainer.TopCard.Hover(null, a_isOver);
		}
		else
		{
			// Index 0 is the same bottom card that SubDown swaps in.
			Card card = m_subCarouselContainer != null && m_subCarouselContainer.Cards.Count > 0 ? m_subCarouselContainer.Cards[0] : null;
			if (card != null)
			{
				card.Hover(null, a_isOver);
			}
		}
	}

	public void SetSubCarousel(List<Card> a_cards)
	{
		// Earlier sub cards are destroyed first, so each call replaces the sub carousel rather
		// than adding to it.
		ClearSubCarousel();
		if (a_cards != null && a_cards.Count > 0)
		{
			// This is a new list, so later changes to the caller's list do not alter the tracked
			// set.
			m_subCards = new List<Card>(a_cards);
			foreach (Card card in a_cards)
			{
				Card.Deal(card, m_subCarouselContainer);
			}
			// Layout and buttons are applied a frame later by SubCarouselIn.
			StartCoroutine(SubCarouselIn());
		}
		else if (m_subCards != null)
		{
			// Null or empty input leaves m_subCards empty, and the buttons stay hidden because
			// ClearSubCarousel has already hidden them.
			m_subCards.Clear();
		}
	}

	System.Collections.IEnumerator SubCarouselIn()
	{
		// Waits one frame after the deals in SetSubCarousel before laying out.
		yield return null;

		// Skips everything if the sub cards were cleared during that frame.
		if (m_subCards.Count > 0)
		{
            CardContainerLayoutPeekOffset peekOffset = m_subCarouselContainer.Layout.GetComponent<CardContainerLayoutPeekOffset>();
            // Replaces any position offsets with just the layout's CardContainerLayoutPeekOffset.
            // ClearSubCarousel empties this list again.
            m_subCarouselContainer.Layout.PosOffsets.Clear();
			m_subCarouselContainer.Layout.PosOffsets.Add(peekOffset);
			m_subCarouselContainer.RepositionCards();

			m_subButtonUp.gameObject.SetActive(true);
			m_subButtonDown.gameObject.SetActive(true);

			if (m_subCardsDisplayed != null) { m_subCardsDisplayed(true); }
		}
	}

	public void SubDown()
	{
		// Index 0 is the bottom of the sub carousel. A missing or empty container gives null, and
		// SwapCards then returns without acting.
		Card subCarouselBottom = m_subCarouselContainer != null && m_subCarouselContainer.Cards.Count > 0 ? m_subCarouselContainer.Cards[0] : null;
		Card carouselFront = FrontCard;
		SwapCards(subCarouselBottom, carouselFront, false);
	}

	public void SubUp()
	{
		// Up swaps in the sub carousel's top card and down swaps in its bottom card. Both trade
		// with the carousel's current front card.
		Card subCarouselTop = m_subCarouselContainer.TopCard;
		Card carouselFront = FrontCard;
		SwapCards(subCarouselTop, carouselFront, true);
	}

	void SwapCards(Card a_subCard, Card a_carouselCard, bool a_up)
	{
		// A swap needs both cards, a non-empty sub list and no transition running in the sub
		// container, so new input is ignored while a swap is still in flight.
		if (a_subCard == null || a_carouselCard == null) { return; }
		if (m_subCards == null || m_subCards.Count == 0) { return; }
		if (m_subCarouselContainer.IsTransitioning()) { return; }

		// The sub card takes over the carousel slot at the front index.
		int carouselIndex = Layout.FrontCardIndex;
		Card.DealData carouselDeal = new Card.DealData
									 {
										 Card = a_subCard,
										 ToContainer = this.Container,
										 Duration = 0.3f,
										 Index = carouselIndex

									 };

		// Up inserts the outgoing front card at index 0, and down appends it at Cards.Count. Each
		// direction uses its own flight path.
		Card.DealData subCarouselDeal = new Card.DealData
										{
											Card = a_carouselCard,
											ToContainer = m_subCarouselContainer,
											Duration = 0.3f,
											FlightPath = a_up ? m_subCarouselUpFlighPath : m_subCarouselDownFlighPath,
											Index = a_up ? 0 : m_subCarouselContainer.Cards.Count
                                        };

		Card.Deal(carouselDeal);
		Card.Deal(subCarouselDeal);

		// Handlers move with the cards: the new front card gains navigation and hover handlers,
		// and the outgoing card loses them.
		a_subCard.Selectable.OnNavigateEvent += OnCardNavigate;
		a_subCard.Selectable.OnHoverEvent += OnCardHovered;
		a_carouselCard.Selectable.OnNavigateEvent -= OnCardNavigate;
		a_carouselCard.Selectable.OnHoverEvent -= OnCardHovered;

		// Keeps m_subCards matching the sub container's membership after the exchange.
		m_subCards.RemoveRef(a_subCard);
		m_subCards.Add(a_carouselCard);

		m_subCarouselContainer.RepositionCards();

		// Re-run so the incoming card gets the front select action.
		UpdateSelectableActions();

		UISelection.TryHover(a_subCard.Selectable);
	}

	public void ClearSubCarousel()
	{
		// Listeners are told false even when nothing was displayed.
		if (m_subCardsDisplayed != null) { m_subCardsDisplayed(false); }
		DiscardSubCards();
		m_subCarouselContainer.Layout.PosOffsets.Clear();
        m_subButtonUp.gameObject.SetActive(false);
        m_subButtonDown.gameObject.SetActive(false);
	}

	public void DiscardSubCards()
	{
		if (m_subCards != null)
		{
			foreach (Card card in m_subCards)
			{
				// Clears the anchor caches of every UIRect under the card, including inactive
				// ones, before the card is removed and destroyed.
				UIRect[] rects = card.gameObject.GetComponentsInChildren<UIRect>(true);
				foreach (UIRect rect in rects)
				{
					rect.ClearAnchorCache();
				}
                card.Container.RemoveCard(card);
				ObjectUtils.Destroy(card.gameObject);
			}
			m_subCards.Clear();
		}
	}

	event Action<bool> m_subCardsDisplayed = null;

	public void AttachInput()
	{
        // Marks the layout initialised and repositions the cards before the handlers are attached.
        Initialise();
		for (int i = 0; i < Container.Cards.Count; ++i)
		{
			Card card = Container.Cards[i];
			card.Selectable.OnNavigateEvent += OnCardNavigate;
			card.Selectable.OnHoverEvent += OnCardHovered;
		}

		UpdateSelectableActions();
	}

	public void DetachInput()
	{
		for (int i = 0; i < Container.Cards.Count; ++i)
		{
			Card card = Container.Cards[i];
			card.Selectable.OnNavigateEvent -= OnCardNavigate;
		}
	}

	/// <summary>
	/// Only the front card selects through OnFrontCardSelected and takes controller navigation.
	/// Every other card brings itself to the front when selected and is skipped by controller
	/// navigation. Example: with 5 cards and FrontCardIndex 2, selecting card 2 raises
	/// OnFrontCardSelectedEvent, while selecting card 4 rotates card 4 to the front.
	/// </summary>
	void UpdateSelectableActions()
	{
		for (int i = 0; i < Container.Cards.Count; ++i)
		{
			Card card = Container.Cards[i];
			if (i == Layout.FrontCardIndex)
			{
                card.Selectable.SelectAction = (UISelectable s) => { OnFrontCardSelected(s.GetComponent<Card>()); };
                card.Selectable.IgnoreControllerNav = false;
            }
			else
			{
                card.Selectable.SelectAction = (UISelectable s) => { BringToFront(s.GetComponent<Card>()); };
                card.Selectable.IgnoreControllerNav = true;
			}
		}
	}

	void OnCardHovered(UISelectable a_selectable, bool a_hover)
	{
		Card card = a_selectable.GetComponent<Card>();
		// Hover is only forwarded for the card at FrontCardIndex. An out-of-range index gives
		// null, which matches no hovered card.
		Card frontCard = (Layout.FrontCardIndex >= 0 && Layout.FrontCardIndex < Container.Cards.Count) ? Container.Cards[Layout.FrontCardIndex] : null;
		if (card == frontCard && OnFrontCardHoveredEvent != null)
		{
			OnFrontCardHoveredEvent(card, a_hover);
		}
	}

	void OnFrontCardSelected(Card a_card)
	{
		if (OnFrontCardSelectedEvent != null)
		{
			OnFrontCardSelectedEvent(a_card);
		}
	}

	public void BringToFront(Card a_card)
	{
		// The card's list index and the card count go to the layout's NextIndex.
		int cardIndex = Container.Cards.IndexOfRef(a_card);
		Layout.NextIndex(cardIndex, Container.Cards.Count);
		// Listeners get a hover of the new front card straight away.
		if (OnFrontCardHoveredEvent != null)
		{
			OnFrontCardHoveredEvent(a_card, true);
		}
	}

	void OnCardNavigate(InputButton a_inputButton)
	{
		if (a_inputButton == InputButton.Up || a_inputButton == InputButton.Down)
		{
			// Up and down only act while the sub carousel holds cards.
			if (m_subCards != null && m_subCards.Count > 0)
			{

				if (a_inputButton == InputButton.Up)
				{
					SubUp();
				}
				else
				{
					SubDown();
				}
			}
		}
		else
		{
			// Left and Right move the index one step. Any other button leaves it unchanged, so the
			// current front card is brought forward again. ClampIndex keeps the result within the
			// card count.
			int index = Layout.FrontCardIndex;
			int next = index;

			switch (a_inputButton)
			{
			case InputButton.Left:
				next--;
				break;

			case InputButton.Right:
				next++;
				break;
			};

			next = Layout.ClampIndex(next, Container.Cards.Count);
			Card card = Container.Cards[next];
			BringToFront(card);

			// Moves hover focus onto the card just brought forward.
			UISelection.TryHover(card.Selectable);
		}
	}

	public void Initialise()
	{
		Layout.Initialised = true;
		Container.RepositionCards();
	}

	void OnFrontIndexChanged(int a_index)
	{
		// Repositions first, then reassigns select actions for the new front index.
		Container.RepositionCards();
		UpdateSelectableActions();
	}

	public void ResetBrowser()
	{
        Layout.ResetLayout();
        // Sets the browser's local rotation to the inverse of the layout's container rotation for
        // index 0.
        transform.localRotation = Quaternion.Inverse(Layout.CalculateContainerRotation(0));
    }
}
