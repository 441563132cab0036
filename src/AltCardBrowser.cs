/*
 * Scrolls a paged view over the cards of the serialized CardContainer, whose layout must be an
 * AltCardBrowserLayout. AttachEvents, run from Awake, routes the container's select, scroll, hover
 * and selection-change callbacks into this class. Selecting a card inside the page raises
 * OnPageItemSelected, while selecting a card in the left or right stack, scrolling, or pressing
 * the attached UI arrows shifts the page start by one card. Every shift goes through
 * SetPageStartIndex, which clamps the index, stores it in the layout, repositions the cards and
 * raises OnChangePageIndex. The layout's PageStartIndex is the state that all of these read and
 * write.
 */
using UnityEngine;
using System.Collections.Generic;

public class AltCardBrowser : MonoBehaviour
{
	public delegate void OnChangePageIndexHandler(AltCardBrowser a_browser, int a_index);

    [SerializeField]   private CardContainer m_container = null;

	public System.Action<UISelectable> OnPageItemSelected;
	public OnChangePageIndexHandler OnChangePageIndex;
	public CardContainer.CardHoveredDelegate OnPageCardHovered;

	public CardContainer Container { get { return m_container; } }
	/// <summary>
	/// With a layout of any other type this cast gives null, and every member below reads through
	/// it.
	/// </summary>
	public AltCardBrowserLayout Layout { get { return m_container.Layout as AltCardBrowserLayout; } }

	private void Awake()
	{
		AttachEvents();
	}

	public void AttachEvents()
	{
		Container.OnCardChangedSelectionEvent += OnCardChangedSelection;
		Container.OnCardHoveredEvent += OnContainerCardHovered;

		Container.SelectableGroup.SelectAction = BrowserSelectAction;
		if (Container.SelectableGroup.FallthroughSelectable != null)
		{
			Container.SelectableGroup.FallthroughSelectable.SelectAction = null;
		}
		Container.SelectableGroup.ScrollAction = OnScrolled;
	}

	/// <summary>
	/// Reverses AttachEvents, except that the fallthrough selectable's select action stays null.
	/// </summary>
	public void DetachEvents()
	{
		Container.OnCardChangedSelectionEvent -= OnCardChangedSelection;
		Container.OnCardHoveredEvent -= OnContainerCardHovered;

		Container.SelectableGroup.SelectAction = null;
		Container.SelectableGroup.ScrollAction = null;
	}

	/// <summary>
	/// Only hovers on cards inside the page are forwarded; hovers on stack cards are dropped.
	/// </summary>
	private void OnContainerCardHovered(CardContainer a_container, Card a_card, bool a_tf)
	{
		if (a_card != null)
		{
			AltCardBrowserLayout.CardLocation cardLocation = Layout.GetCardLocation(a_card, a_container.Cards);
			if (cardLocation == AltCardBrowserLayout.CardLocation.Page && OnPageCardHovered != null)
			{
				OnPageCardHovered(a_container, a_card, a_tf);
			}
		}
	}

	/// <summary>
	/// A card inside the page reports its selection outward, while a card in a stack steps the page
	/// one card toward that stack and loses its hover. A selectable without a Card component is
	/// ignored.
	/// </summary>
	private void BrowserSelectAction(UISelectable a_selectable)
	{
		Card card = a_selectable.GetComponent<Card>();
		if (card != null)
		{
			AltCardBrowserLayout.CardLocation cardLocation = Layout.GetCardLocation(card, Container.Cards);
			if (cardLocation == AltCardBrowserLayout.CardLocation.Page)
			{
				if (OnPageItemSelected != null)
				{
					OnPageItemSelected(a_selectable);
				}
			}
			else if (cardLocation == AltCardBrowserLayout.CardLocation.LeftStack)
			{
				PrevItem();
				UISelection.TryClearHover(a_selectable);
			}
			else if (cardLocation == AltCardBrowserLayout.CardLocation.RightStack)
			{
				NextItem();
				UISelection.TryClearHover(a_selectable);
			}
		}
	}

	/// <summary>
	/// Re-centres the page on the newly selected card. For example, with PageCentreOffset 2,
	/// selecting card 7 asks for page start 5, which SetPageStartIndex then clamps.
	/// </summary>
	private void OnCardChangedSelection(CardContainer a_container, UISelectable a_from, UISelectable a_to)
	{
		Card card = a_to.GetComponent<Card>();
		if (card != null)
		{
			int centreIndex = a_container.Cards.IndexOfRef(card);
			SetPageStartIndex(centreIndex - Layout.PageCentreOffset);
		}
	}

	/// <summary>
	/// A positive delta (wheel up or the UI left button) steps back one card, and a negative one
	/// steps forward. Zero does nothing.
	/// </summary>
	private void OnScrolled(UISelectable a_selectable, float a_delta)
	{
		if (a_delta > 0.0f)
		{
			PrevItem();
		}
		else if (a_delta < 0.0f)
		{
			NextItem();
		}
	}

	private void PrevItem()
	{
		SetPageStartIndex(Layout.PageStartIndex - 1);
	}

	private void NextItem()
	{
		SetPageStartIndex(Layout.PageStartIndex + 1);
	}

	/// <summary>
	/// The hovered card is derived from the requested index, not the clamped one. For example, with
	/// 10 cards, page size 5 and centre offset 2, GoTo(8) clamps the page start to 5 but hovers
	/// card Min(10, 9) = 9.
	/// </summary>
	public void GoTo(int a_pageStartIndex)
	{
		SetPageStartIndex(a_pageStartIndex);

		int cardIndex = Mathf.Min(a_pageStartIndex + Layout.PageCentreOffset, Container.Cards.Count - 1);
		UISelection.TryHover(Container.Cards[cardIndex].Selectable);
	}

	/// <summary>
	/// Clamps into 0..Count - pageSize and uses the threshold as the page size when the cards
	/// number no more than PageThreshold. For example, 10 cards with page size 5 give a maximum of
	/// 5, so a request for 7 becomes 5.
	/// </summary>
	private void SetPageStartIndex(int a_index)
	{
		int pageSize = Layout.PageSize;
		if (Container.Cards.Count <= Layout.PageThreshold)
		{
			pageSize = Layout.PageThreshold;
		}
		
		int maxIndex = Container.Cards.Count - pageSize;
		int clampedIndex = Mathf.Clamp(a_index, 0, maxIndex);
		// When the clamped index equals the current one, nothing is repositioned and no event
		// fires.
		if (Layout.PageStartIndex != clampedIndex)
		{
			Layout.PageStartIndex = clampedIndex;

			m_container.RepositionCards(0.2f);

			if (OnChangePageIndex != null)
			{
				OnChangePageIndex(this, Layout.PageStartIndex);
			}
		}
	}

	/// <summary>
	/// Writes the layout directly, without repositioning the cards or raising OnChangePageIndex.
	/// </summary>
	public void ResetLayout()
	{
		Layout.PageStartIndex = 0;
		Layout.CardCount = 0;
	}

	/// <summary>
	/// Below PageThreshold this returns Container.Cards itself instead of building a new list.
	/// Otherwise it collects PageSize cards starting at PageStartIndex. The test here is &lt; while
	/// SetPageStartIndex uses &lt;=.
	/// </summary>
	public List<Card> GetPageCards()
	{
		AltCardBrowserLayout layout = Layout;
		if (Container.Cards.Count < layout.PageThreshold)
		{
			return Container.Cards;
		}

		List<Card> result = new List<Card>();
		for (int i = layout.PageStartIndex; i < layout.PageStartIndex + layout.PageSize; ++i)
		{
			result.Add(Container.Cards[i]);
		}
		return result;
	}

	/// <summary>
	/// Gives the UI this browser, then wires both press and press-and-hold on its Left and Right
	/// buttons to the same one-card scroll as the wheel.
	/// </summary>
	public void AttachUI(UIAltCardBrowser a_ui)
	{
		a_ui.Set(this);
		a_ui.Left.SelectAction = OnUILeft;
		a_ui.Left.PressHoldAction = OnUILeft;
		a_ui.Right.SelectAction = OnUIRight;
		a_ui.Right.PressHoldAction = OnUIRight;
	}

	private void OnUILeft(UISelectable a_selectable)
	{
		OnScrolled(null, 1.0f);
	}

	private void OnUIRight(UISelectable a_selectable)
	{
		OnScrolled(null, -1.0f);
	}
}
