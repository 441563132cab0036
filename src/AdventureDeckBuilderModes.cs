/*
 * Runs one stage of building an adventure deck, in which the player picks cards from random pages
 * drawn from a pool. The abstract mode holds the pool, the committed picks and the current Choice.
 * Init loads the pool and required total from the build data. BeginChoice builds a page and asks
 * the deck builder to lay it out, ChooseCard and DismissCard move cards between page and deck, and
 * EndChoice commits the picks and calls NextChoice. Basic modes deal picks to default containers
 * and send leftovers to stockpile refill containers; the trials mode waits for every trial to
 * initialise before finishing Init, and activates picked trials in a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AdventureDeckBuilderMode : MonoBehaviour
{
	[SerializeField]
	private StringLink m_title;

	[SerializeField]
	private StringLink m_description;

	/// <summary>
	/// Number of cards offered on each page; the trials mode can widen it to the whole pool.
	/// </summary>
	[SerializeField]
	private int m_choiceSize = 5;

	[SerializeField]
	private Voice.Trigger m_voiceTrigger = Voice.Trigger.None;

	/// <summary>
	/// Init replaces this with the list from GetSourceCardList. For encounters and equipment that
	/// is the build data's own list, so the removals in EndChoice also change the build data's
	/// pool.
	/// </summary>
	private List<Card> m_cardPool = new List<Card>();

	private List<Card> m_chosenCards = new List<Card>();

	private AdventureDeckBuilder m_deckBuilder;

	/// <summary>
	/// A negative total marks the mode as optional (trials use -1), and then any number of picks
	/// satisfies HasRequiredCards.
	/// </summary>
	private int m_totalRequired;

	private AdventureDeckBuilderMode.Choice m_currentChoice;

	/// <summary>
	/// Unpicked cards from the previous page; the next Choice offers these only after fresh cards
	/// run out.
	/// </summary>
	private List<Card> m_lastChoiceCards = new List<Card>();

	private bool m_canEnd;

	public AdventureDeckBuilderMode.ChoiceDelegate OnCurrentChoiceSet;

	public AdventureDeckBuilderMode.ModeDelegate OnUpdated;

	public IStringLibraryReader Title
	{
		get
		{
			return m_title;
		}
	}

	public IStringLibraryReader Description
	{
		get
		{
			return m_description;
		}
	}

	public List<Card> CardPool
	{
		get
		{
			return this.m_cardPool;
		}
	}

	public List<Card> ChosenCards
	{
		get
		{
			return this.m_chosenCards;
		}
	}

	protected AdventureDeckBuilder DeckBuilder
	{
		get
		{
			return this.m_deckBuilder;
		}
	}

	public bool Optional
	{
		get
		{
			return (this.m_totalRequired < 0);
		}
	}

	public bool CanEnd
	{
		get
		{
			return this.m_canEnd;
		}
		set
		{
			this.m_canEnd = value;
		}
	}

	public int TotalRequired
	{
		get
		{
			return this.m_totalRequired;
		}
	}

	public abstract int ChoiceRequired
	{
		get;
	}

	public virtual int ChoiceSize
	{
		get
		{
			return this.m_choiceSize;
		}
	}

	public abstract bool ClearDeckBrowser
	{
		get;
	}

	public AdventureDeckBuilderMode.Choice CurrentChoice
	{
		get
		{
			return this.m_currentChoice;
		}
		set
		{
			this.m_currentChoice = value;
			if (OnCurrentChoiceSet != null)
			{
				OnCurrentChoiceSet(m_currentChoice);
			}
		}
	}

	public int Progress
	{
		get
		{
			// Counts committed picks plus picks on the open page. For example, 4 committed and 1
			// picked on the current page gives 5.
			int result = ChosenCards.Count;
			if (CurrentChoice != null)
			{
				result += CurrentChoice.ChosenCards.Count;
			}
			return result;
		}
	}

	public bool IsDone
	{
		get
		{
			if (!HasRequiredCards)
			{
				return false;
			}
			if (!CanEnd)
			{
				return false;
			}
			return true;
		}
	}

	private bool HasRequiredCards
	{
		get
		{
			// An empty pool counts as satisfied, so a drained pool never blocks the end. For
			// example, with 10 required, 6 chosen and 0 left in the pool, this returns true.
			if (this.m_cardPool.Count == 0)
			{
				return true;
			}
			if (this.m_totalRequired < 0)
			{
				return true;
			}
			return (this.m_chosenCards.Count >= this.m_totalRequired);
		}
	}

	public bool CanBuild(AdventureDeckBuilder.Data a_buildData)
	{
		List<Card> sourceCardList = GetSourceCardList(a_buildData);
		if (sourceCardList.Count == 0)
		{
			return false;
		}
		return true;
	}

	public void Init(AdventureDeckBuilder a_deckBuilder, Action<AdventureDeckBuilderMode> a_callback)
	{
		// The required total must be set before CanEnd because Optional reads it; an optional mode
		// starts with CanEnd false. OnUpdated fires before OnInit, so listeners see the new pool
		// before the init callback.
		m_cardPool = GetSourceCardList(a_deckBuilder.BuildData);
		m_chosenCards.Clear();
		m_totalRequired = CalculateTotalRequired(a_deckBuilder.BuildData);
		CanEnd = !Optional;
		m_deckBuilder = a_deckBuilder;
		if (OnUpdated != null)
		{
			OnUpdated(this);
		}
		OnInit(a_callback);
	}

	/// <summary>
	/// The base version completes at once; the trials mode defers this until its cards are
	/// initialised.
	/// </summary>
	protected virtual void OnInit(Action<AdventureDeckBuilderMode> a_callback)
	{
		a_callback(this);
	}

	public abstract List<Card> GetSourceCardList(AdventureDeckBuilder.Data a_buildData);

	public abstract int CalculateTotalRequired(AdventureDeckBuilder.Data a_buildData);

	public abstract void Apply(Action a_callback);

	public abstract void Discard();

	public abstract CardTraitSummary GetTraitSummary(Card a_card);

	public abstract IStringLibraryReader Instructions
	{
		get;
	}

	public abstract object[] InstructionsParams
	{
		get;
	}

	public abstract bool CanRemove
	{
		get;
	}

	protected virtual List<Card> SortChoiceCards(List<Card> a_cards)
	{
		return a_cards.OrderBy((Card c) => { return c.CachedTitle; }).ToList<Card>();
	}

	/// <summary>
	/// Returns the index of the first card whose title sorts after a_card, so inserting there keeps
	/// title order and puts equal titles after existing ones. For example, with titles A, C, E,
	/// inserting D returns 2; if no title is larger, it returns the count.
	/// </summary>
	public virtual int GetCardChoiceIndex(Card a_card, List<Card> a_cards)
	{
		int count = a_cards.Count;
		for (int i = 0; i < count; i++)
		{
			Card card = a_cards[i];
			int comparison = a_card.CachedTitle.CompareTo(card.CachedTitle);
			if (comparison < 0)
			{
				return i;
			}
		}
		return count;
	}

	/// <summary>
	/// The base mode inserts deck cards at the front.
	/// </summary>
	public virtual int GetDeckIndex(Card a_card, List<Card> a_cards)
	{
		return 0;
	}

	public abstract bool CirculateCards
	{
		get;
	}

	public void BeginChoice()
	{
		if (m_voiceTrigger != Voice.Trigger.None)
		{
			Voice.Instance.PostTrigger(m_voiceTrigger, new object[0]);
		}
		// Setting the property fires OnCurrentChoiceSet. SelectChoiceBrowser runs as the callback
		// once the page's cards are prepared.
		CurrentChoice = new AdventureDeckBuilderMode.Choice(CardPool, m_lastChoiceCards, ChoiceRequired, ChoiceSize);
		DeckBuilder.PrepareChoiceCards(this, m_currentChoice.Cards, SelectChoiceBrowser);
	}

	public void SelectChoiceBrowser()
	{
		// Focus goes to the choice browser, or to the deck browser if the page is empty. The deck
		// builder's group is unlocked around TrySetGroup and locked again afterwards.
		CardContainer container = DeckBuilder.ChoiceBrowser.Container;
		if (container.Cards.Count == 0)
		{
			container = this.DeckBuilder.DeckBrowser.Container;
		}
		DeckBuilder.UpdateDefaultSelections();
		UISelection.UnlockGroup(DeckBuilder.SelectableGroup);
		UISelection.TrySetGroup(container.SelectableGroup, false);
		UISelection.LockGroup(DeckBuilder.SelectableGroup, DeckBuilder.SelectableGroup);
	}

	public void SelectDeckBrowser()
	{
		// Mirror of SelectChoiceBrowser: it prefers the deck browser and falls back to the choice
		// browser.
		CardContainer container = this.DeckBuilder.DeckBrowser.Container;
		if (container.Cards.Count == 0)
		{
			container = this.DeckBuilder.ChoiceBrowser.Container;
		}
		DeckBuilder.UpdateDefaultSelections();
		UISelection.UnlockGroup(DeckBuilder.SelectableGroup);
		UISelection.TrySetGroup(container.SelectableGroup, false);
		UISelection.LockGroup(DeckBuilder.SelectableGroup, DeckBuilder.SelectableGroup);
	}

	public void ChooseCard(Card a_card)
	{
		// The deck builder adds the card before the page records it. OnUpdated then fires, so
		// Progress already includes the pick. A finished page is committed at once; otherwise
		// focus returns to the page.
		DeckBuilder.AddCard(this, a_card);
		m_currentChoice.ChooseCard(a_card);
		if (OnUpdated != null)
		{
			OnUpdated(this);
		}
		if (!m_currentChoice.IsDone)
		{
			SelectChoiceBrowser();
		}
		else
		{
			EndChoice();
		}
	}

	public void DismissCard(Card a_card)
	{
		// Reverses ChooseCard. It never ends the page, and focus moves to the deck.
		DeckBuilder.RemoveCard(this, a_card);
		m_currentChoice.DismissCard(a_card);
		SelectDeckBrowser();
		if (OnUpdated != null)
		{
			OnUpdated(this);
		}
	}

	public void EndChoice()
	{
		// Picks leave the pool for good; unpicked cards stay in the pool for later pages.
		for (int i = 0; i < CurrentChoice.ChosenCards.Count; i++)
		{
			Card a_card = m_currentChoice.ChosenCards[i];
			ChosenCards.Add(a_card);
			CardPool.Remove(a_card);
		}
		// Picked cards were already removed from CurrentChoice.Cards, so this saves only the
		// unpicked cards as repeats. Clearing the choice fires OnCurrentChoiceSet with null before
		// NextChoice runs.
		m_lastChoiceCards = new List<Card>(CurrentChoice.Cards);
		CurrentChoice = null;
		DeckBuilder.NextChoice();
	}

	public void OnBrowserCardHovered(CardContainer a_container, Card a_card, bool a_hovered)
	{
		// Shows the mode's trait summary for the hovered card, set with the deck builder's
		// highlighted traits, and hides it again when hover ends.
		CardTraitSummary traitSummary = GetTraitSummary(a_card);
		if (a_hovered)
		{
			traitSummary.Set(a_card, DeckBuilder.HighlightTraits);
			traitSummary.Transition.SetAutoShow();
		}
		else
		{
			traitSummary.Transition.SetAutoHide(true);
		}
	}

	public delegate void ChoiceDelegate(AdventureDeckBuilderMode.Choice a_choice);

	public delegate void ModeDelegate(AdventureDeckBuilderMode a_mode);

	/// <summary>
	/// One page of offered cards, together with the cards picked from it.
	/// </summary>
	public class Choice
	{
		private List<Card> m_cards = new List<Card>();

		private List<Card> m_chosenCards = new List<Card>();

		private int m_required;

		public AdventureDeckBuilderMode.ChoiceDelegate OnChoiceUpdated;

		public Choice(List<Card> a_cardPool, List<Card> a_lastChoiceCards, int a_required, int a_pageSize)
		{
			// The copy keeps the caller's pool intact. The backward loop lets RemoveAt run without
			// skipping entries.
			List<Card> freshCards = new List<Card>(a_cardPool);
			List<Card> repeatedCards = new List<Card>();
			for (int i = freshCards.Count - 1; i >= 0; i--)
			{
				Card item = freshCards[i];
				if (a_lastChoiceCards.Contains(item))
				{
					freshCards.RemoveAt(i);
					repeatedCards.Add(item);
				}
			}
			// Fresh cards are drawn at random first, then repeats. For example, with 6 cards in
			// the pool, 3 of them shown last time, and a page size of 5, the page gets all 3 fresh
			// cards and then 2 random repeats.
			while (Cards.Count < a_pageSize && (freshCards.Count > 0 || repeatedCards.Count > 0))
			{
				Card item2 = null;
				if (freshCards.Count > 0)
				{
					// Unity's integer Range excludes the maximum, so the index is always within
					// the list.
					int index = UnityEngine.Random.Range(0, freshCards.Count);
					item2 = freshCards[index];
					freshCards.RemoveAt(index);
				}
				else
				{
					int index2 = UnityEngine.Random.Range(0, repeatedCards.Count);
					item2 = repeatedCards[index2];
					repeatedCards.RemoveAt(index2);
				}
				Cards.Add(item2);
			}
			this.m_required = a_required;
			if (OnChoiceUpdated != null)
			{
				OnChoiceUpdated(this);
			}
		}

		public List<Card> Cards
		{
			get
			{
				return this.m_cards;
			}
		}

		public List<Card> ChosenCards
		{
			get
			{
				return this.m_chosenCards;
			}
		}

		public int Required
		{
			get
			{
				return this.m_required;
			}
		}

		public void ChooseCard(Card a_card)
		{
			Cards.Remove(a_card);
			ChosenCards.Add(a_card);
			if (OnChoiceUpdated != null)
			{
				OnChoiceUpdated(this);
			}
		}

		public void DismissCard(Card a_card)
		{
			// A dismissed card rejoins the end of the offered list.
			Cards.Add(a_card);
			ChosenCards.Remove(a_card);
			if (OnChoiceUpdated != null)
			{
				OnChoiceUpdated(this);
			}
		}

		public bool IsDone
		{
			get
			{
				// A page finishes only when at least one pick is required, once the required count
				// is reached or nothing is left to offer. For example, with 2 required and 5
				// offered, it finishes after 2 picks. With 0 or -1 required (trials), it never
				// finishes on its own.
				if (this.m_required > 0)
				{
					if (Cards.Count == 0)
					{
						return true;
					}
					if (ChosenCards.Count >= this.m_required)
					{
						return true;
					}
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Wraps a mode's Apply so it can run as a step in a Sequence; it always reports itself valid.
	/// </summary>
	public class ApplySequencable : ISequencable
	{
		private AdventureDeckBuilderMode m_mode;

		public ApplySequencable(AdventureDeckBuilderMode a_mode)
		{
			m_mode = a_mode;
		}

		public void Begin(Action a_callback)
		{
			m_mode.Apply(a_callback);
		}

		public bool IsValid()
		{
			return true;
		}
	}
}

public abstract class AdventureDeckBuilderModeBasic : AdventureDeckBuilderMode
{
	[SerializeField]
	private int m_choiceRequired = 2;

	[SerializeField]
	private CardTraitSummary m_encounterTraitSummary;

	[SerializeField]
	private CardTraitSummary m_equipmentTraitSummary;

	[SerializeField]
	private StringLink m_instructions;

	public override int ChoiceRequired
	{
		get
		{
			return m_choiceRequired;
		}
	}

	public override bool ClearDeckBrowser
	{
		get
		{
			return false;
		}
	}

	public override bool CirculateCards
	{
		get
		{
			return true;
		}
	}

	public override IStringLibraryReader Instructions
	{
		get
		{
			return m_instructions;
		}
	}

	public override object[] InstructionsParams
	{
		get
		{
			// Reads CurrentChoice, so it needs an open page. The values are the required picks and
			// the picks made so far.
			return new object[]
			{
				CurrentChoice.Required,
				CurrentChoice.ChosenCards.Count
			};
		}
	}

	public override bool CanRemove
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Picks the summary by card type; any other card type gets null.
	/// </summary>
	public override CardTraitSummary GetTraitSummary(Card a_card)
	{
		if (a_card is EncounterCard)
		{
			return m_encounterTraitSummary;
		}
		if (a_card is EquipmentCard)
		{
			return m_equipmentTraitSummary;
		}
		return null;
	}

	public override void Apply(Action a_callback)
	{
		// Deals a snapshot of the picks to each card's default container and calls a_callback
		// through the batch's queue callback.
		CardBatchDeal.Data a_data = new CardBatchDeal.Data
		{
			Cards = new List<Card>(ChosenCards),
			GetContainer = new CardBatchDeal.GetContainerDelegate(DeckManager.Instance.GetDefaultContainer),
			QueueCallback = delegate
			{
				a_callback();
			}
		};
		Card.Deal(a_data);
	}

	public override void Discard()
	{
		// Returns every card left in the pool to its type's stockpile refill container, with the
		// batch's total duration capped at 1.
		CardBatchDeal.Data a_data = new CardBatchDeal.Data
		{
			Cards = new List<Card>(CardPool),
			GetContainer = delegate(Card c)
			{
				return DeckManager.Instance.GetStockpileDeck(c.CardType).RefillContainer;
			},
			MaxTotalDuration = 1f
		};
		Card.Discard(a_data);
	}
}

public class AdventureDeckBuilderModeEncounters : AdventureDeckBuilderModeBasic
{
	public override List<Card> GetSourceCardList(AdventureDeckBuilder.Data a_buildData)
	{
		// Returns the build data's list itself, not a copy.
		return a_buildData.EncounterCardPool;
	}

	public override int CalculateTotalRequired(AdventureDeckBuilder.Data a_buildData)
	{
		return a_buildData.RequiredEncounterCards;
	}
}

public class AdventureDeckBuilderModeEquipment : AdventureDeckBuilderModeBasic
{
	public override List<Card> GetSourceCardList(AdventureDeckBuilder.Data a_buildData)
	{
		return a_buildData.EquipmentCardPool;
	}

	public override int CalculateTotalRequired(AdventureDeckBuilder.Data a_buildData)
	{
		return a_buildData.RequiredEquipmentCards;
	}
}

/// <summary>
/// Optional mode with no per-page pick limit: pages never finish on their own, cards can be removed
/// again, and picks are appended to the deck.
/// </summary>
public class AdventureDeckBuilderModeTrials : AdventureDeckBuilderMode
{
	[SerializeField]
	private CardTraitSummary m_traitSummary;

	[SerializeField]
	private StringLink m_instructions;

	private Action<AdventureDeckBuilderMode> m_initCallback;

	/// <summary>
	/// Trial cards whose initialisation has not yet called back.
	/// </summary>
	private List<TrialCard> m_intialisingTrialCards = new List<TrialCard>();

	public override int ChoiceRequired
	{
		get
		{
			return -1;
		}
	}

	public override bool ClearDeckBrowser
	{
		get
		{
			return true;
		}
	}

	public override bool CirculateCards
	{
		get
		{
			return false;
		}
	}

	public override IStringLibraryReader Instructions
	{
		get
		{
			return m_instructions;
		}
	}

	public override object[] InstructionsParams
	{
		get
		{
			return null;
		}
	}

	public override bool CanRemove
	{
		get
		{
			return true;
		}
	}

	public override int ChoiceSize
	{
		get
		{
			// The debug cheat offers the whole pool on one page.
			if (DebugMenu_Cheats.AllTrials)
			{
				return CardPool.Count;
			}
			return base.ChoiceSize;
		}
	}

	public override List<Card> GetSourceCardList(AdventureDeckBuilder.Data a_buildData)
	{
		// Copies the list, so EndChoice removals do not touch the build data.
		List<Card> cards = new List<Card>();
		for (int i = 0; i < a_buildData.OptionalTrialCards.Count; i++)
		{
			cards.Add(a_buildData.OptionalTrialCards[i]);
		}
		return cards;
	}

	public override int CalculateTotalRequired(AdventureDeckBuilder.Data a_buildData)
	{
		return -1;
	}

	public override CardTraitSummary GetTraitSummary(Card a_card)
	{
		return m_traitSummary;
	}

	public override int GetCardChoiceIndex(Card a_card, List<Card> a_cards)
	{
		// Orders by trial difficulty, then by title. For example, inserting (2, B) into [(1, A),
		// (2, A), (2, C), (3, D)] returns 2. Every card must be a TrialCard.
		int count = a_cards.Count;
		for (int i = 0; i < count; i++)
		{
			TrialCard trialCard = a_cards[i] as TrialCard;
			int difficultyComparison = (a_card as TrialCard).Trial.Difficulty.CompareTo(trialCard.Trial.Difficulty);
			if (difficultyComparison < 0)
			{
				return i;
			}
			if (difficultyComparison == 0)
			{
				int titleComparison = a_card.CachedTitle.CompareTo(trialCard.CachedTitle);
				if (titleComparison < 0)
				{
					return i;
				}
			}
		}
		return count;
	}

	public override int GetDeckIndex(Card a_card, List<Card> a_cards)
	{
		return a_cards.Count;
	}

	protected override void OnInit(Action<AdventureDeckBuilderMode> a_callback)
	{
		m_initCallback = a_callback;
		// The pending list is filled completely before any init starts, so a callback that runs
		// synchronously cannot empty it early.
		for (int i = 0; i < CardPool.Count; i++)
		{
			m_intialisingTrialCards.Add(CardPool[i] as TrialCard);
		}
		for (int j = 0; j < CardPool.Count; j++)
		{
			TrialCard trialCard = CardPool[j] as TrialCard;
			// Difficulty rises with pool position; for example, a base of 3 and an offset of 2
			// give 3, 5 and 7.
			int a_difficultyOverride = DeckBuilder.BuildData.BaseTrialDifficulty + DeckBuilder.BuildData.TrialDifficultyOffset * j;
			trialCard.RunTrialInit(a_difficultyOverride, OnTrialInit);
		}
	}

	private void OnTrialInit(Trial a_trial, TrialCard a_trialCard)
	{
		m_intialisingTrialCards.Remove(a_trialCard);
		// When the last trial reports back, the base OnInit hands over the stored callback and
		// then clears it.
		if (m_intialisingTrialCards.Count == 0)
		{
			base.OnInit(m_initCallback);
			m_initCallback = null;
		}
	}

	public override void Apply(Action a_callback)
	{
		// Plays a voice line when every trial was taken or none was. The chosen cards are then
		// activated one after another, and a_callback runs when the sequence ends.
		if (CardPool.Count == 0)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.AdventureSelectTrialsAll, new object[0]);
		}
		else if (ChosenCards.Count == 0)
		{
			Voice.Instance.PostTrigger(Voice.Trigger.AdventureSelectTrialsNone, new object[0]);
		}
		List<ISequencable> sequencables = new List<ISequencable>();
		for (int i = 0; i < ChosenCards.Count; i++)
		{
			Card.ActivateSequenceable item = new Card.ActivateSequenceable(ChosenCards[i], DeckBuilder);
			sequencables.Add(item);
		}
		Sequence.Begin(sequencables, a_callback);
	}

	public override void Discard()
	{
		// Adds the untaken trials to the refused count before discarding them.
		Challenge.Instance.AdventuresTrackingData.RefusedOptionalTrials += CardPool.Count;
		CardBatchDeal.Data a_data = new CardBatchDeal.Data
		{
			Cards = new List<Card>(CardPool)
		};
		Card.Discard(a_data);
	}
}
