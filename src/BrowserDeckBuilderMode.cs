/*
 * Deck builder mode that shows the card set and the player's deck in two CardBrowser views and
 * moves cards between them by dealing. Selecting a card in the set browser tries to add it to the
 * deck. Selecting a card in the deck removes it, unless the card is pinned, in which case a
 * dialogue is shown instead. After each move, SetSelection moves focus to the other browser's
 * group, starting from the moved card's old index. AttachSelectionEvents and DetachSelectionEvents
 * must run in pairs so that each handler is subscribed once, and cancel in either browser ends the
 * build.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class BrowserDeckBuilderMode<T> : DeckBuilderMode<T> where T : Card
{
	[SerializeField] private CardBrowser m_cardSetBrowser;
	[SerializeField] private CardBrowser m_deckBrowser;
	[SerializeField] private StringLink m_addText;

	public override CardContainer PlayerDeckContainer
	{
		get { return m_deckBrowser.Container; }
	}

	/// <summary>
	/// Every card maps to the same set container, so a_card is not used.
	/// </summary>
	protected override CardContainer GetCardSetContainer(Card a_card)
	{
		return m_cardSetBrowser.Container;
	}

	public override void SelectBuild()
	{
		UISelectableGroup group = m_cardSetBrowser.Container.SelectableGroup;

		// Focus falls back to the deck only when the set is empty and the deck is not; if both are
		// empty, the set group is still used.
		if ( m_cardSetBrowser.Container.Cards.Count == 0 && m_deckBrowser.Container.Cards.Count > 0 )
		{
			group = m_deckBrowser.Container.SelectableGroup;
		}

		// Unlock, set selection and lock the selection.
		UISelection.UnlockHoveredObject( group );
		UISelection.UnlockGroup( group );
		UISelection.TryClearGroup( group );
		UISelection.TrySetGroup( group, false );
		UISelection.LockGroup( group, DeckBuilder.Instance.BrowserSelectableGroup );
	}

	public override void ResumeSelectBuild()
	{
		// Resuming recomputes which browser should get focus, exactly as the first selection does.
		SelectBuild();
	}

	protected override bool TryAddToDeck( Card a_card )
	{
		if ( CanAddToDeck && PlayerDeckUtils.CheckRequirements( a_card, PlayerDeckDataOwner, Source, RarityRules ) == null )  // HACK: This is a hack to clear he hover so if the selection doesn't automatically transision after the card is added. If that fails to happen, but it supposed to, delete these lines of code
		{
			UISelection.TryClearHover( m_cardSetBrowser.Container.SelectableGroup );
		}

		return base.TryAddToDeck( a_card );
	}

	protected override void OnAddToDeck(Card a_card)
	{
		// The card lands in the deck at the slot matching its on-page position in the set browser.
		// Clamping to 0..Count keeps this a valid insert index, where Count means append; for
		// example, an actual index of 12 with 8 deck cards becomes 8.
		int pageIndex = m_cardSetBrowser.GetCardPageIndex( a_card );
		int index = m_deckBrowser.GetActualIndexFromPageIndex( pageIndex );
		index = Mathf.Clamp( index, 0, m_deckBrowser.Container.Cards.Count );

		Card.Deal( new Card.DealData
			{
				Card = a_card,
				ToContainer = m_deckBrowser.Container,
				Index = index,
				Duration = 0.2f,
			} );

		// Closes the gap the card left in the set browser, over the same 0.2 seconds as the deal.
		m_cardSetBrowser.Container.RepositionCards( 0.2f );
    }

	protected override void OnRemoveFromDeck(Card a_card)
	{
		// By default the card goes to the last existing position in the deck's card pool
		// container, which is -1 when that pool is empty.
		CardContainer toContainer = Deck.CardPoolContainer;
		int index = toContainer.Cards.Count - 1;

		// If the card should go back into the main card pool, find it's origin index
		if ( CheckActiveCategories( a_card ) )
		{
			toContainer = m_cardSetBrowser.Container;
			index = GetCardIndex( a_card, toContainer.Cards );
		}

		// The card is dealt back instantly with duration 0; only the deck's closing-up is
		// animated.
		Card.Deal( new Card.DealData
			{
				Card = a_card,
				ToContainer = toContainer,
				Index = index,
				Duration = 0
			} );

		m_deckBrowser.Container.RepositionCards( 0.2f );
	}

	protected override void AttachSelectionEvents()
	{
        // Action on pool selected.
		m_deckBrowser.Container.SelectableGroup.OnChildHoveredEvent += OnContainerChildHovered;
		m_deckBrowser.OnPageCardSelected += OnDeckPageCardSelected;
		m_deckBrowser.OnLayoutControllerSelected += OnDeckLayoutControllerCardSelected;
        // Cancel in either browser goes to OnBrowserCardCancelled, and the fallthrough selectable
        // is given no select action.
        m_deckBrowser.Container.SelectableGroup.CancelAction = OnBrowserCardCancelled;
		m_deckBrowser.Container.SelectableGroup.FallthroughSelectable.SelectAction = null;
		m_deckBrowser.OnPageCardHovered += OnBuildCardHovered;

		m_cardSetBrowser.Container.SelectableGroup.OnChildHoveredEvent += OnContainerChildHovered;
		m_cardSetBrowser.OnPageCardSelected += OnCardSetPageCardSelected;
        m_cardSetBrowser.OnLayoutControllerSelected += OnCardSetLayoutControllerSelected;
        m_cardSetBrowser.Container.SelectableGroup.CancelAction = OnBrowserCardCancelled;
		m_cardSetBrowser.Container.SelectableGroup.FallthroughSelectable.SelectAction = null;
		m_cardSetBrowser.OnPageCardHovered += OnBuildCardHovered;

		base.AttachSelectionEvents();
	}

	protected override void DetachSelectionEvents()
	{
		m_deckBrowser.Container.SelectableGroup.OnChildHoveredEvent -= OnContainerChildHovered;
		m_deckBrowser.OnPageCardSelected -= OnDeckPageCardSelected;
		m_deckBrowser.OnLayoutControllerSelected -= OnDeckLayoutControllerCardSelected;
		m_deckBrowser.Container.SelectableGroup.CancelAction = null;
		m_deckBrowser.OnPageCardHovered -= OnBuildCardHovered;

		m_cardSetBrowser.Container.SelectableGroup.OnChildHoveredEvent -= OnContainerChildHovered;
		m_cardSetBrowser.OnPageCardSelected -= OnCardSetPageCardSelected;
        m_cardSetBrowser.OnLayoutControllerSelected -= OnCardSetLayoutControllerSelected;
        m_cardSetBrowser.Container.SelectableGroup.CancelAction = null;
		m_cardSetBrowser.OnPageCardHovered -= OnBuildCardHovered;

		base.DetachSelectionEvents();
	}

	protected override void OnPopulatePlayerCardSet()
	{
		// Repopulating the player's card set resets the set browser's layout.
		m_cardSetBrowser.ResetLayout();
	}

	void OnDeckPageCardSelected(Card a_card)
	{
		// Page selections pass false and layout controller selections pass true, which decides
		// whether SetSelection also receives the deck's layout controller.
		OnDeckCardSelected(a_card, false);
	}

	void OnDeckLayoutControllerCardSelected(Card a_card)
	{
		OnDeckCardSelected(a_card, true);
	}

	void OnDeckCardSelected(Card a_card, bool a_selectLayoutController)
	{
		if ( a_card != null )
		{
			// Pinned cards are not removed: a dialogue and a voice trigger are shown and the deck
			// is left unchanged.
			if ( a_card.CardData.Pinned )
			{
				Dialogue dialogue = Dialogue.Show(PinnedDialoguePrefab);

				if ( a_card.PinnedTip != null && string.IsNullOrEmpty( a_card.PinnedTip.Key ) )
				{
					dialogue.SetText( a_card.PinnedTip );
				}

				Voice.Instance.PostTrigger( Voice.Trigger.DeckBuilderPinned );
				return;
			}

			UISelection.TryClearHover( m_deckBrowser.Container.SelectableGroup );

			List<Card> cards = m_deckBrowser.Container.Cards;
			// The index is read before RemoveFromDeck, so SetSelection works from the position the
			// card held.
			int currentIndex = cards.IndexOfRef( a_card );

			RemoveFromDeck( a_card );
			SetSelection( cards, currentIndex, m_cardSetBrowser.Container.SelectableGroup, !a_selectLayoutController ? null : m_deckBrowser.LayoutController );
		}
	}

	void OnCardSetPageCardSelected(Card a_card)
	{
		// Only a successful add moves focus to the deck group; on failure, OnAddToDeckFailed runs
		// if it is set.
		if ( TryAddToDeck( a_card ) )
		{
			List<Card> cardSetCards = m_cardSetBrowser.Container.Cards;
			int currentIndex = cardSetCards.IndexOfRef( a_card );

			SetSelection( cardSetCards, currentIndex, m_deckBrowser.Container.SelectableGroup, null );
		}
		else if ( m_cardSetBrowser.OnAddToDeckFailed != null )
		{
			m_cardSetBrowser.OnAddToDeckFailed();
		}
	}

	void OnCardSetLayoutControllerSelected( Card a_card )
	{
		// Unlike the page handler, this one ignores a null card before TryAddToDeck is called.
		if ( a_card == null )
			return;

		if ( TryAddToDeck( a_card ) )
		{
			List<Card> cardSetCards = m_cardSetBrowser.Container.Cards;
			int currentIndex = cardSetCards.IndexOfRef( a_card );

			SetSelection( cardSetCards, currentIndex, m_deckBrowser.Container.SelectableGroup, m_cardSetBrowser.LayoutController );
		}
		else if ( m_cardSetBrowser.OnAddToDeckFailed != null )
		{
			m_cardSetBrowser.OnAddToDeckFailed();
		}
	}

	void OnBrowserCardCancelled(UISelectable a_selectable)
	{
		// Cancelling ends the build by passing null to DeckBuilder.Instance.Build.
		DeckBuilder.Instance.Build( null );
	}
}
