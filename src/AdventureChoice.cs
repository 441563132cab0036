/*
 * Offers the player a set of adventure cards and lets them pick one. BeginChoice starts a trial
 * setup on every card, with difficulty rising by position, and waits until each card has reported
 * back before SetupChoice shows them through the shared CardChoice, pushes the menu and may start
 * an audience vote. Picking a card zooms it and slides the others aside. Confirming activates the
 * picked card and discards the rest, while cancelling returns to the choice. m_choiceData is held
 * from BeginChoice until the choice is confirmed.
 */
#region
using System;
using System.Collections.Generic;
using UnityEngine;
#endregion


public class AdventureChoice : MonoBehaviour
{
	/// <summary>
	/// Every entry in Cards must be an AdventureCard, since BeginChoice casts with as and calls
	/// into the result. Callback and CardProcessorOwner are handed to Card.Activate when the choice
	/// is confirmed.
	/// </summary>
	public class ChoiceData
	{
		public List<Card> Cards;
		public ICardProcessorOwner CardProcessorOwner;
		public int BaseDifficulty;
		public int DifficultyOffset;
		public Action<Card> Callback;
	}

	[SerializeField]
	private Menu m_menu;

	[SerializeField]
	private AltCardBrowserLayout m_choiceLayoutPrefab;

	[SerializeField]
	private CardContainerLayout m_zoomLayoutPrefab;

	[SerializeField]
	private Vector3 m_choiceOffset = new Vector3(50.0f, 200.0f, 0.0f);

	[SerializeField]
	private HoverCardTraitSummary m_cardTraitSummary;

	[SerializeField]
	private CardAttachmentGroup m_cardAttachmentGroup;

	[SerializeField]
	private CardAttachmentGroup m_twitchCardAttachmentGroup;

	private ChoiceData m_choiceData;
	private CardChoice m_cardChoice;

	/// <summary>
	/// Cards whose trial setup has not yet reported back; SetupChoice runs once this list becomes
	/// empty.
	/// </summary>
	private List<Card> m_initialisingCards = new List<Card>();

	private IStringLibraryReader ChoiceText
	{
		get
		{
			if (Challenge.Instance.AdventuresTrackingData.CompletedAdventures.Count == 0)
			{
				return UIStrings.Instance.AdventureChoiceFirst;
			}

			return UIStrings.Instance.AdventureChoiceNext;
		}
	}

	private void Start()
	{
		// BeginChoice uses m_cardChoice, so it relies on Start having already run.
		m_cardChoice = UI3D.Instance.CardChoice;
	}

	public void BeginChoice(ChoiceData a_data)
	{
		CardTableManager.Instance.EncounterPanel.TriggerEffect("adventure_deckbuild_start");
		m_cardChoice.Container.OnCardHoveredEvent += OnChoiceCardHovered;

		m_choiceData = a_data;

		// The list is copied so that removals in OnAdventureTrialInit leave m_choiceData.Cards
		// intact.
		m_initialisingCards = new List<Card>(m_choiceData.Cards);

		for (int i = 0; i < m_choiceData.Cards.Count; ++i)
		{
			AdventureCard card = m_choiceData.Cards[i] as AdventureCard;

			// Difficulty rises with position: a base of 3 with an offset of 2 gives the three
			// cards 3, 5 and 7.
			int difficulty = a_data.BaseDifficulty + (i * a_data.DifficultyOffset);
			card.RunTrialInit(difficulty, OnAdventureTrialInit);
		}

		Voice.Instance.PostTrigger(Voice.Trigger.AdventureChoose);
	}

	private void OnAdventureTrialInit(Trial a_trial, TrialCard a_card)
	{
		// With an empty Cards list no callback ever arrives, so SetupChoice is not reached.
		m_initialisingCards.Remove(a_card as AdventureCard);
		if (m_initialisingCards.Count == 0)
		{
			SetupChoice();
		}
	}

	private void SetupChoice()
	{
		CardChoice.ChoiceData choiceData = new CardChoice.ChoiceData
		{
			cards = new List<Card>(m_choiceData.Cards),
			continueAction = OnChoice,
			text = ChoiceText,
			layoutPrefab = m_choiceLayoutPrefab
		};

		m_cardChoice.SetupChoice(choiceData);

		TwitchManager twitchManager = TwitchManager.Instance;

		if (twitchManager != null && twitchManager.IsConnected && twitchManager.CanVoteOnAdventure)
		{
			twitchManager.StartAdventureVote(m_choiceData.Cards);
		}

		m_cardAttachmentGroup.Set(m_choiceData.Cards);
		m_twitchCardAttachmentGroup.Set(m_choiceData.Cards);

		MenuManager.Instance.Push(m_menu);

		m_cardAttachmentGroup.Show();
		m_twitchCardAttachmentGroup.Show();
	}

	private void OnChoice(UISelectable a_selectable)
	{
		UISelection.BlockSelection(a_selectable.Group);

		Card card = a_selectable.GetComponent<Card>();

		CardZoom.ZoomData zoomData = new CardZoom.ZoomData
		{
			Card = card,
			ConfirmAction = OnConfirmChoice,
			ConfirmText = UIStrings.Instance.Continue,
			CancelAction = OnCancelChoice,
			CancelText = UIStrings.Instance.Back,
			InfoPanel = UI2D.Instance.NewCardInfoPanel,
			TitleText = ChoiceText,
			Position = CardZoom.PositionType.Left,
			LayoutPrefab = m_zoomLayoutPrefab
		};

		int index = m_cardChoice.Container.Cards.IndexOf(card);

		for (int i = 0; i < m_cardChoice.Container.Cards.Count; ++i)
		{
			Card choiceCard = m_cardChoice.Container.Cards[i];

			Vector3 offset = m_choiceOffset;
			// Cards after the picked one move left and the rest move right. With the default (50,
			// 200, 0) and a pick at index 1 of 3, cards 0 and 1 move by +50 in x and card 2 by
			// -50, and all three rise by 200.
			if (i > index)
			{
				offset.x = -offset.x;
			}

			Vector3 toPosition = choiceCard.transform.localPosition;
			toPosition += offset;

			MotionTarget target = new MotionTarget
			{
				Transform = choiceCard.transform,
				Parent = choiceCard.transform.parent,
				ToPosition = toPosition,
				ToRotation = choiceCard.transform.localRotation,
				ToScale = choiceCard.transform.localScale,
				Duration = 0.5f
			};

			choiceCard.MotionController.SetTarget(target);
		}

		UI3D.Instance.CardZoom.Zoom(zoomData);

		m_cardAttachmentGroup.Hide();
		m_twitchCardAttachmentGroup.Hide();
	}

	private void OnConfirmChoice(Card a_card)
	{
		MenuManager.Instance.Pop(m_menu.Priority);

		Card.Activate(a_card, m_choiceData.CardProcessorOwner, m_choiceData.Callback);

		// The cards handed back by EndChoice are discarded. m_choiceData is read above, before it
		// is cleared below.
		List<Card> cards = m_cardChoice.EndChoice(false);

		Card.Discard(new CardBatchDeal.Data
		{
			Cards = cards,
		});

		// Undoes the subscription made in BeginChoice.
		m_cardChoice.Container.OnCardHoveredEvent -= OnChoiceCardHovered;

		m_choiceData = null;

		m_cardAttachmentGroup.Show();
		m_twitchCardAttachmentGroup.Show();
	}

	private void OnCancelChoice(Card a_card)
	{
		// The container is laid out again so that the cards slid aside in OnChoice return to their
		// places.
		m_cardChoice.ResumeChoice(a_card);
		m_cardChoice.Container.RepositionCards();

		m_cardAttachmentGroup.Show();
		m_twitchCardAttachmentGroup.Show();
	}

	private void OnChoiceCardHovered(CardContainer a_container, Card a_card, bool a_hover)
	{
		if (a_hover)
		{
			m_cardTraitSummary.Set(a_card);
			m_cardTraitSummary.Transition.SetAutoShow();
		}
		else
		{
			m_cardTraitSummary.Set(null);
			m_cardTraitSummary.Transition.SetAutoHide(true);
		}
	}
}
