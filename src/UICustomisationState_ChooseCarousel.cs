/*
 * Customisation state in which the player picks a card for the active slot from a carousel. On
 * entry, the slot's cards are dealt into the carousel, the carousel's group takes focus, and a
 * coroutine waits until both the carousel and the card zoom are empty. Hovering a front card
 * updates the character preview through TargetValues and, for cards that can have colour, shows
 * colour sub-cards. Selecting a card deals it and the rest of the carousel into the slot's
 * container, then returns to the summary state. The hover, selection and update paths share
 * m_lastZoomedCard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UICustomisationState_ChooseCarousel : UICustomisationState
{
	[SerializeField] private CarouselBrowser m_carouselBrowser;

	[SerializeField] private Vector3 m_choosePosition;
	[SerializeField] private Vector3 m_confirmPosition;

	[SerializeField] private Dialogue m_confirmationPopup;

	private CustomisationCard m_lastZoomedCard;
	private Coroutine m_displaySubCardCoroutine;
	/// <summary>
	/// Sub-cards of the last hovered card; these are cleared whenever a different card is first
	/// hovered.
	/// </summary>
	private List<Card> m_subCards = new List<Card>();

	/// <summary>
	/// These are the same six types UpdateCharacter accepts; any other type makes it throw.
	/// </summary>
	public static CustomisationCard.CustomisationType[] CUSTOMISATION_ORDER = new CustomisationCard.CustomisationType[]
	{
		CustomisationCard.CustomisationType.Gender,
		CustomisationCard.CustomisationType.Origin,
		CustomisationCard.CustomisationType.Style, 
		CustomisationCard.CustomisationType.Sigil,
		CustomisationCard.CustomisationType.Colour,
		CustomisationCard.CustomisationType.Warpaint,
	};

	protected override void TransitionIn()
	{
		AttachEvents();

		// Snapping to the confirm position first makes the group always slide from there to the
		// choose position over half a second; TransitionOut slides it back.
		UICustomisation.SelectableGroup.transform.localPosition = m_confirmPosition;
		Go.to(UICustomisation.SelectableGroup.transform, .5f, new GoTweenConfig().localPosition(m_choosePosition).setEaseType(GoEaseType.SineOut));

		base.TransitionIn();
	}

	protected override void OnEnter()
	{
		BeginCustomisation();
	}

	protected override void TransitionOut()
	{
		DetatchEvents();

		Go.to(UICustomisation.SelectableGroup.transform, .5f, new GoTweenConfig().localPosition(m_confirmPosition).setEaseType(GoEaseType.SineOut));

		base.TransitionOut();
	}

	void Back()
	{
		UICustomisation.SetActiveState<UICustomisationState_Summary>();
	}

	private void AttachEvents()
	{
		m_carouselBrowser.OnFrontCardSelectedEvent += OnFrontCardSelected;
		m_carouselBrowser.OnFrontCardHoveredEvent += OnFrontCardHovered;
	}

	private void DetatchEvents()
	{
		m_carouselBrowser.OnFrontCardSelectedEvent -= OnFrontCardSelected;
		m_carouselBrowser.OnFrontCardHoveredEvent -= OnFrontCardHovered;
	}

	void BeginCustomisation()
	{
		m_carouselBrowser.ResetBrowser();
		NextChoice();
	}

	void NextChoice()
	{
		CustomisationCard.CustomisationType cardType = UICustomisation.ActiveSlot.CardType;
		List<Card> cards = UICustomisation.GetCards(cardType, true);

		// DealCards runs as a coroutine, so NextChoice returns before the cards arrive.
		StartCoroutine(DealCards(UICustomisation.ActiveSlot, cards));
	}

	void FinalChoice()
	{
		UIManager.Instance.TriggerEffect("customisation_zoom");
	}

	void DisplayConfirmation(AbstractGoTween a_action)
	{
		Dialogue confirmationDialog = Dialogue.Show(m_confirmationPopup);

		confirmationDialog.SetOptionAction(0, () =>
		{
			UIManager.Instance.TriggerEffect("customisation_final_confirm");
			confirmationDialog.Close();
			UICustomisation.TriggerCustomisationComplete();
		});

		confirmationDialog.SetOptionAction(1, () =>
		{
			confirmationDialog.Close();

			UIManager.Instance.TriggerEffect("customisation_return");
			UIManager.Instance.TriggerEffect("customisation_final_cancel");

			UISelection.BlockSelection(m_carouselBrowser.Container.SelectableGroup);
			Back();
		});
	}

	IEnumerator DealCards( UICustomisationSlot a_fromSlot, List<Card> cards )
	{
		// Clears the previous carousel contents before the new set is dealt.
		m_carouselBrowser.ResetBrowser();

		CardBatchDeal.Data batchData = new CardBatchDeal.Data
		{
			Cards = cards,
			ToContainer = m_carouselBrowser.Container,
		};

		Card.Deal( batchData );
		// Waits for both the carousel's incoming deals and the slot's own transitions before input
		// is attached, so selection does not start on moving cards.
		yield return StartCoroutine( m_carouselBrowser.Container.WaitForCardTransitions() );
		yield return StartCoroutine( a_fromSlot.Container.WaitForCardTransitions() );

		m_carouselBrowser.AttachInput();

		UISelectableGroup group = m_carouselBrowser.Container.SelectableGroup;
		group.TitleContextText = a_fromSlot.PromptText;
		// Indexing Cards[0] means the slot must supply at least one card.
		group.DefaultSelectable = m_carouselBrowser.Container.Cards[ 0 ].Selectable;

		UISelection.UnlockGroup( group );
		// The group is locked only if focus was actually set on it.
		if ( UISelection.TrySetGroup( group, false ) )
		{
			UISelection.LockGroup( group, null );
		}

		// Wait for choice
		yield return StartCoroutine( WaitForZoomChoices() );
	}

	private IEnumerator WaitForZoomChoices()
	{
		// Polls once per frame until both the zoom container and the carousel are empty, then
		// waits a further 0.3 seconds.
		while (UI3D.Instance.CardZoom.Container.Cards.Count > 0 || m_carouselBrowser.Container.Cards.Count > 0)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.3f);
	}

	private void OnFrontCardHovered(Card a_card, bool a_isOver)
	{
		if (a_isOver)
		{
			bool firstHover = true;
			// A hover counts as new only when the card's CardData.Id differs from the previous
			// card's. Re-hovering the same card therefore updates the character without rebuilding
			// the sub-cards.
			if (m_lastZoomedCard != null && m_lastZoomedCard.CardData.Id == a_card.CardData.Id)
			{
				firstHover = false;
			}

			m_lastZoomedCard = a_card as CustomisationCard;

			UpdateCharacter ();

			if ( firstHover )
			{
				m_carouselBrowser.ClearSubCarousel();

				if (m_subCards != null)
					m_subCards.Clear();

				// Stopping the pending DisplaySubCards keeps an older card's sub-cards from
				// appearing after a newer hover.
				if (m_displaySubCardCoroutine != null)
					StopCoroutine(m_displaySubCardCoroutine);

				m_displaySubCardCoroutine = StartCoroutine(DisplaySubCards());
			}
		}
	}

	IEnumerator DisplaySubCards()
	{
		// Sub-cards are set only after the carousel transitions finish, and only for the latest
		// hovered card if it can have colour.
		yield return StartCoroutine(m_carouselBrowser.Container.WaitForCardTransitions());

		if (m_lastZoomedCard != null && m_lastZoomedCard.CanHaveColour)
		{
			m_subCards = UICustomisation.GetSubCards(m_lastZoomedCard);

			if ( m_subCards != null )
				m_carouselBrowser.SetSubCarousel( m_subCards );
		}
	}

	void OnFrontCardSelected( Card a_card )
	{
		UIManager.Instance.TriggerEffect("customisation_select");

		m_lastZoomedCard = a_card as CustomisationCard;
		StartCoroutine(OnCardChosen());
	}

	void GoBack( UISelectable a_selectable )
	{
		UIManager.Instance.TriggerEffect("customisation_back");

		m_lastZoomedCard = null;
		StartCoroutine(OnCardChosen());
	}

	IEnumerator OnCardChosen()
	{
		if ( m_lastZoomedCard != null )
		{
			UISelection.BlockSelection( m_lastZoomedCard.Selectable );
		}

		// The chosen card and the carousel are blocked and input is detached before dealing, so no
		// further selection happens mid-deal.
		UISelection.BlockSelection( m_carouselBrowser.Container.SelectableGroup );

		m_carouselBrowser.DetachInput();

		CardContainer toContainer = UICustomisation.GetSlot(m_lastZoomedCard.Type).Container;
		
		if ( m_lastZoomedCard != null )
		{
			Card.Deal( new Card.DealData
			{
				Card = m_lastZoomedCard,
				ToContainer = toContainer,
				Index = 0,
			} );
		}


		// The remaining carousel cards go to the same slot container at once, with zero duration
		// and interval; a copy of the list is handed over.
		CardBatchDeal.Data batchData = new CardBatchDeal.Data
		{
			Cards = new List<Card>(m_carouselBrowser.Container.Cards),
			ToContainer = toContainer,
			Duration = 0.0f,
			Interval = 0.0f,
		};

		Card.Deal( batchData );

		m_carouselBrowser.ClearSubCarousel();

		if (m_lastZoomedCard.CanHaveColour)
		{
			// For colourable cards, the slot is refreshed and the chosen card's display colour
			// index is copied to every other card of that type.
			UICustomisation.RefreshFromSlot(m_lastZoomedCard.Type);

			// Keep the display colour index on the cards up to date.
			List<Card> choiceCards = UICustomisation.GetCards(m_lastZoomedCard.Type, false);
			foreach(Card card in choiceCards)
			{
				CustomisationCard custCard = card as CustomisationCard;
				if (custCard != null && custCard != m_lastZoomedCard)
				{
					custCard.DisplayColourIndex = m_lastZoomedCard.DisplayColourIndex;
				}
			}
		}

		m_lastZoomedCard = null;

		// Waits one frame before returning to the summary.
		yield return null;

		Back();
	}

	private void UpdateCharacter()
	{
		int newValue = -1;
		switch (m_lastZoomedCard.Type)
		{
		case CustomisationCard.CustomisationType.Gender:
			// Gender and Origin store enum values as ints, Style and Warpaint store
			// GenderStyleIndex, and Sigil and Colour store CustomisationIndex.
			newValue = (int)m_lastZoomedCard.Gender;
			break;
		case CustomisationCard.CustomisationType.Origin:
			newValue = (int)m_lastZoomedCard.Ethnicity;
			break;
		case CustomisationCard.CustomisationType.Style:
			newValue = m_lastZoomedCard.GenderStyleIndex;

			// A display colour index of -1 leaves the other cards and the hair colour target
			// untouched. For example, with index 2, every other carousel card gets 2 and the
			// HairColour target becomes 2.
			if (m_lastZoomedCard.DisplayColourIndex != -1)
			{
				foreach (Card card in m_carouselBrowser.Container.Cards)
				{
					CustomisationCard custCard = card as CustomisationCard;
					if (custCard != null && custCard != m_lastZoomedCard)
					{
						custCard.DisplayColourIndex = m_lastZoomedCard.DisplayColourIndex;
					}
				}

				UICustomisation.TargetValues.SetValue(CustomisationCard.CustomisationType.HairColour, m_lastZoomedCard.DisplayColourIndex);
			}
			break;
		case CustomisationCard.CustomisationType.Sigil:
		case CustomisationCard.CustomisationType.Colour:
			newValue = m_lastZoomedCard.CustomisationIndex;
            break;
		case CustomisationCard.CustomisationType.Warpaint:
			newValue = m_lastZoomedCard.GenderStyleIndex;

			// Same as Style, but the colour goes to the WarpaintColour target.
			if (m_lastZoomedCard.DisplayColourIndex != -1)
			{
				foreach (Card card in m_carouselBrowser.Container.Cards)
				{
					CustomisationCard custCard = card as CustomisationCard;
					if (custCard != null && custCard != m_lastZoomedCard)
					{
						custCard.DisplayColourIndex = m_lastZoomedCard.DisplayColourIndex;
					}
				}

				UICustomisation.TargetValues.SetValue(CustomisationCard.CustomisationType.WarpaintColour, m_lastZoomedCard.DisplayColourIndex);
			}
			break;
		default:
			throw new Exception("Unhandled customisation card type: " + m_lastZoomedCard.Type);		
		}

		// The type's own target is written after any colour target, and then the preview is
		// refreshed.
		UICustomisation.TargetValues.SetValue(m_lastZoomedCard.Type, newValue);

		UICustomisation.UpdateCharacter(false);
	}
}
