/*
 * Runs the character-customisation screen. It builds a shuffled pool of instantiated customisation
 * cards grouped by type, shows and lays out only the slots its settings enable, deals each type's
 * cards into its slot, and keeps the model display in step with the chosen values. Awake hides the
 * character lights and hands this object to the state machine. InitFromSettings stores the
 * settings, generates the cards (setting up slots and the shared carousel order first) and waits
 * for the model display before a forced character update. StartCustomisation then registers the
 * slot selectables and enters the In state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using UnityEngine;

public class UICustomisation : MonoBehaviour, ICardSetHolder
{
	/// <summary>
	/// Each flag enables one slot and its card type. Slots, InitialiseSlots and ShouldAddCard all
	/// read the copy held in m_customisationSettings.
	/// </summary>
	public struct CustomisationSettings
	{
		public bool Gender;

		public bool Origin;

		public bool Style;

		public bool Sigil;

		public bool Colour;

		public bool Warpaint;
	}

	public delegate void CustomisationDelegate();

	/// <summary>
	/// Everything but Sigil is on. Because the struct is copied into m_customisationSettings,
	/// InitialiseSlots turning Warpaint off leaves this default unchanged.
	/// </summary>
	public static CustomisationSettings DEFAULT_SETTINGS = new CustomisationSettings
	{
		Gender = true,
		Origin = true,
		Style = true,
		Sigil = false,
		Colour = true,
		Warpaint = true
	};

	/// <summary>
	/// Profile key under which GenerateCards stores how many cards the player's own customisation
	/// set holds.
	/// </summary>
	public static string NUM_CUSTOMISATION_CARDS = "NUM_CUSTOMISATION_CARDS";

	[SerializeField]
	private UICustomisationStateMachine m_stateMachine;

	[SerializeField]
	private UISelectableGroup m_selectableGroup;

	[SerializeField]
	private CardSet m_customisationCardSet;

	[SerializeField]
	private Armour m_defaultArmour;

	[SerializeField]
	private UICustomisationSlot m_genderSlot;

	[SerializeField]
	private UICustomisationSlot m_originSlot;

	[SerializeField]
	private UICustomisationSlot m_styleSlot;

	[SerializeField]
	private UICustomisationSlot m_sigilSlot;

	[SerializeField]
	private UICustomisationSlot m_colourSlot;

	[SerializeField]
	private UICustomisationSlot m_warpaintSlot;

	[SerializeField]
	private UIGrid m_slotGrid;

	[SerializeField]
	private CarouselBrowser m_carouselBrowser;

	[SerializeField]
	private CardContainer m_cardStartContainer;

	[SerializeField]
	private DealSequenceCardContainerController m_cardEndContainer;

	[Header("Grid Spacing")]
	[SerializeField]
	private Vector3 m_gridSpacing;

	[SerializeField]
	private Vector3 m_gridRotation;

	[SerializeField]
	private float m_totalGridSize;

	[Header("Reveal Sequence")]
	[SerializeField]
	private float m_hoodAnimationDelay = 1f;

	[SerializeField]
	private float m_hoodLightsUpDelay = 1f;

	[SerializeField]
	private float m_hoodRemoveDelay = 1f;

	private UICustomisationSlot m_activeSlot;

	private CustomisedModelDisplay m_customModelDisplay;

	/// <summary>
	/// Working copy of the settings; InitialiseSlots may clear Warpaint here, which also drops it
	/// from Slots and ShouldAddCard.
	/// </summary>
	private CustomisationSettings m_customisationSettings;

	private PlayerGender m_prevGender;

	private PlayerEthnicity m_prevEthnicity;

	/// <summary>
	/// Values the model currently shows; UpdateCharacter overwrites them from m_targetValues only
	/// after pushing the target to the model.
	/// </summary>
	private CustomisationValues m_currentValues = new CustomisationValues();

	/// <summary>
	/// Pending choices, compared against m_currentValues to decide whether the model needs
	/// updating. GenerateCards replaces both with fresh copies of the saved values.
	/// </summary>
	private CustomisationValues m_targetValues = new CustomisationValues();

	private int m_numSlots;

	/// <summary>
	/// Instantiated cards per type, built by GenerateCards and replaced per type by
	/// RefreshFromSlot. A type has a key only if at least one of its cards was accepted.
	/// </summary>
	private Dictionary<CustomisationCard.CustomisationType, List<Card>> m_cardPool;

	public CustomisationDelegate OnCustomisationComplete;

	public UICustomisationSlot ActiveSlot
	{
		get
		{
			return m_activeSlot;
		}
		set
		{
			m_activeSlot = value;
		}
	}

	public UISelectableGroup SelectableGroup
	{
		get
		{
			return m_selectableGroup;
		}
	}

	public UICustomisationSlot GenderSlot
	{
		get
		{
			return m_genderSlot;
		}
	}

	public UICustomisationSlot OriginSlot
	{
		get
		{
			return m_originSlot;
		}
	}

	public UICustomisationSlot StyleSlot
	{
		get
		{
			return m_styleSlot;
		}
	}

	public UICustomisationSlot SigilSlot
	{
		get
		{
			return m_sigilSlot;
		}
	}

	public UICustomisationSlot ColourSlot
	{
		get
		{
			return m_colourSlot;
		}
	}

	public UICustomisationSlot WarpaintSlot
	{
		get
		{
			return m_warpaintSlot;
		}
	}

	public CustomisationValues CurrentValues
	{
		get
		{
			return m_currentValues;
		}
	}

	public CustomisationValues TargetValues
	{
		get
		{
			return m_targetValues;
		}
	}

	public CardSet CardSet
	{
		get
		{
			return m_customisationCardSet;
		}
	}

	public CustomisedModelDisplay Model
	{
		get
		{
			return m_customModelDisplay;
		}
	}

	public int NumSlots
	{
		get
		{
			return m_numSlots;
		}
	}

	/// <summary>
	/// Yields the enabled slots in the fixed order Gender, Origin, Style, Sigil, Colour, Warpaint,
	/// which matches the carousel order built in InitialiseSlots. The settings are read anew on
	/// every enumeration.
	/// </summary>
	public IEnumerable<UICustomisationSlot> Slots
	{
		get
		{
			if (m_customisationSettings.Gender)
			{
				yield return m_genderSlot;
			}
			if (m_customisationSettings.Origin)
			{
				yield return m_originSlot;
			}
			if (m_customisationSettings.Style)
			{
				yield return m_styleSlot;
			}
			if (m_customisationSettings.Sigil)
			{
				yield return m_sigilSlot;
			}
			if (m_customisationSettings.Colour)
			{
				yield return m_colourSlot;
			}
			if (m_customisationSettings.Warpaint)
			{
				yield return m_warpaintSlot;
			}
		}
	}

	/// <summary>
	/// The lights go off first, so the character stays dark until an introduction calls
	/// ShowCharacter(true).
	/// </summary>
	private void Awake()
	{
		ShowCharacter(false);
		m_stateMachine.Init(this);
	}

	public void Init()
	{
		InitFromSettings(DEFAULT_SETTINGS);
	}

	/// <summary>
	/// The first character update waits for the display's OnInitialised event, because
	/// UpdateCharacter pushes values into the models.
	/// </summary>
	public void InitFromSettings(CustomisationSettings a_settings)
	{
		m_customisationSettings = a_settings;
		GenerateCards();
		m_customModelDisplay = CustomisationManager.Instance.CustomModelDisplay;
		m_customModelDisplay.Init();
		m_customModelDisplay.OnInitialised += OnCustomisationModelsInitialised;
	}

	/// <summary>
	/// Unsubscribes itself, so the forced update runs once per initialisation.
	/// </summary>
	private void OnCustomisationModelsInitialised()
	{
		m_customModelDisplay.OnInitialised -= OnCustomisationModelsInitialised;
		UpdateCharacter(true);
	}

	/// <summary>
	/// The fallthrough selectable is added after all enabled slots, so it ends up last in the
	/// group.
	/// </summary>
	private void InitSelectionGroups()
	{
		foreach (UICustomisationSlot slot in Slots)
		{
			SelectableGroup.Add(slot.Selectable);
		}
		SelectableGroup.Add(SelectableGroup.FallthroughSelectable);
	}

	public void StartCustomisation()
	{
		InitSelectionGroups();
		SetActiveState<UICustomisationState_In>();
	}

	public void SetActiveState<T>() where T : UICustomisationState
	{
		m_stateMachine.SetActiveState<T>();
	}

	public void TriggerCustomisationComplete()
	{
		m_customModelDisplay.SaveCustomisation();
		if (OnCustomisationComplete != null)
		{
			OnCustomisationComplete();
		}
	}

	/// <summary>
	/// Warpaint is switched off when the player's set holds no Warpaint card; every card in that
	/// set must be a CustomisationCard or the cast throws. The type list follows the call order and
	/// is stored in ChooseCarousel's static order.
	/// </summary>
	private void InitialiseSlots()
	{
		List<CustomisationCard.CustomisationType> a_typeList = new List<CustomisationCard.CustomisationType>();
		SetupSlot(GenderSlot, m_customisationSettings.Gender, ref a_typeList);
		SetupSlot(OriginSlot, m_customisationSettings.Origin, ref a_typeList);
		SetupSlot(StyleSlot, m_customisationSettings.Style, ref a_typeList);
		SetupSlot(SigilSlot, m_customisationSettings.Sigil, ref a_typeList);
		SetupSlot(ColourSlot, m_customisationSettings.Colour, ref a_typeList);
		if (m_customisationSettings.Warpaint && Enumerable.FirstOrDefault(Player.Instance.CustomisationCardSet.Cards, (Card c) => ((CustomisationCard)c).Type == CustomisationCard.CustomisationType.Warpaint) == null)
		{
			m_customisationSettings.Warpaint = false;
		}
		SetupSlot(WarpaintSlot, m_customisationSettings.Warpaint, ref a_typeList);
		UICustomisationState_ChooseCarousel.CUSTOMISATION_ORDER = a_typeList.ToArray();
		m_numSlots = UICustomisationState_ChooseCarousel.CUSTOMISATION_ORDER.Length;
		AlignSlots();
	}

	/// <summary>
	/// Positions only active children, so it must run after SetupSlot has shown or hidden each
	/// slot. If count times spacing is narrower than m_totalGridSize, the spacing is stretched to
	/// fill it. With 5 slots, spacing 80 and total 600, spacing becomes 120 and the slots sit at x
	/// -240, -120, 0, 120, 240. The stretched value stays in m_gridSpacing for later calls.
	/// </summary>
	[ContextMenu("Update Grid")]
	private void AlignSlots()
	{
		int childCount = m_slotGrid.transform.childCount;
		Vector3 vector = Vector3.zero;
		int activeCount = 0;
		for (int i = 0; i < childCount; i++)
		{
			Transform child = m_slotGrid.transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		float gridWidth = (float)activeCount * m_gridSpacing.x;
		if (gridWidth < m_totalGridSize)
		{
			m_gridSpacing.x = m_totalGridSize / (float)activeCount;
			gridWidth = m_gridSpacing.x * (float)(activeCount - 1);
		}
		vector.x -= gridWidth / 2f;
		for (int j = 0; j < childCount; j++)
		{
			Transform child2 = m_slotGrid.transform.GetChild(j);
			if (child2.gameObject.activeSelf)
			{
				child2.transform.localPosition = vector;
				vector += m_gridSpacing;
				child2.transform.localRotation = Quaternion.Euler(m_gridRotation);
			}
		}
	}

	/// <summary>
	/// A type is listed only when enabled, so the list order follows the calls; a hidden slot also
	/// loses its collider.
	/// </summary>
	private void SetupSlot(UICustomisationSlot a_slot, bool a_add, ref List<CustomisationCard.CustomisationType> a_typeList)
	{
		if (a_add)
		{
			a_typeList.Add(a_slot.CardType);
		}
		a_slot.Selectable.GetComponent<BoxCollider>().enabled = a_add;
		a_slot.gameObject.SetActive(a_add);
	}

	/// <summary>
	/// Slots are set up first, so ShouldAddCard sees the final Warpaint flag. Cards from this
	/// screen's set and the player's set are merged and shuffled. Each accepted card is then cloned
	/// into the start container on this object's layer and pooled by type, so the order within a
	/// type is random.
	/// </summary>
	private void GenerateCards()
	{
		InitialiseSlots();
		m_currentValues = new CustomisationValues();
		m_currentValues.SetToCurrentValues();
		m_targetValues = new CustomisationValues();
		m_targetValues.SetToCurrentValues();
		m_cardPool = new Dictionary<CustomisationCard.CustomisationType, List<Card>>();
		List<Card> cards = CardSet.Cards.ToList();
		List<Card> cards2 = Player.Instance.CustomisationCardSet.Cards;
		cards.AddRange(cards2);
		KeyData keyData = ProfileManager.Instance.Profile.KeyData;
		keyData.SetInt(NUM_CUSTOMISATION_CARDS, cards2.Count);
		cards.Shuffle();
		for (int i = 0; i < cards.Count; i++)
		{
			CustomisationCard customisationCard = cards[i] as CustomisationCard;
			if (customisationCard != null && ShouldAddCard(customisationCard))
			{
				CustomisationCard customisationCard2 = Card.Create(customisationCard, m_cardStartContainer, true, customisationCard.CardData) as CustomisationCard;
				ObjectUtils.SetLayerRecursively(customisationCard2.gameObject, base.gameObject.layer);
				// Style clones show the current hair colour and Warpaint clones the current
				// warpaint colour; other colour-capable types keep their default.
				if (customisationCard.CanHaveColour)
				{
					switch (customisationCard.Type)
					{
					case CustomisationCard.CustomisationType.Style:
						customisationCard2.DisplayColourIndex = m_currentValues.GetValue(CustomisationCard.CustomisationType.HairColour);
						break;
					case CustomisationCard.CustomisationType.Warpaint:
						customisationCard2.DisplayColourIndex = m_currentValues.GetValue(CustomisationCard.CustomisationType.WarpaintColour);
						break;
					}
				}
				List<Card> value;
				if (!m_cardPool.TryGetValue(customisationCard.Type, out value))
				{
					value = new List<Card>();
				}
				value.Add(customisationCard2);
				m_cardPool[customisationCard.Type] = value;
			}
		}
	}

	/// <summary>
	/// For a colour-capable Style or Warpaint card, builds one card per remaining colour, stepping
	/// DisplayColourIndex on from the card's own; otherwise it returns null. With NumHairColours 4
	/// and index 1, it makes three cards assigned 2, 3 and 4, each named with its index as a
	/// suffix.
	/// </summary>
	public List<Card> GetSubCards(CustomisationCard a_card)
	{
		if (a_card.CanHaveColour)
		{
			int colourIndex = 0;
			int colourCount = 0;
			bool hasColour = false;
			switch (a_card.Type)
			{
			case CustomisationCard.CustomisationType.Style:
			{
				PlayerStyleSet playerStyleSet = null;
				// Uses the player's loaded gender set when the genders match; otherwise it loads
				// the card's gender set for this lookup.
				playerStyleSet = ((Player.Instance.Customisation.Gender == a_card.Gender) ? Player.Instance.Customisation.GenderSet.LoadStyleSet(a_card.GenderStyleIndex) : Player.Instance.Customisation.LoadGenderSet(a_card.Gender).LoadStyleSet(a_card.GenderStyleIndex));
				hasColour = playerStyleSet.m_hasColour;
				colourCount = Player.Instance.Customisation.NumHairColours - 1;
				colourIndex = a_card.DisplayColourIndex;
				break;
			}
			case CustomisationCard.CustomisationType.Warpaint:
				// Warpaint cards have colour variants only when GenderStyleIndex is zero or more.
				hasColour = a_card.GenderStyleIndex >= 0;
				colourCount = Player.Instance.Customisation.NumWarpaintColours - 1;
				colourIndex = a_card.DisplayColourIndex;
				break;
			}
			if (hasColour)
			{
				List<Card> subCards = new List<Card>();
				for (int i = 0; i < colourCount; i++)
				{
					colourIndex++;
					CustomisationCard customisationCard = Card.Create(a_card.CardData, m_cardStartContainer, true) as CustomisationCard;
					ObjectUtils.SetLayerRecursively(customisationCard.gameObject, base.gameObject.layer);
					customisationCard.DisplayColourIndex = colourIndex;
					// Reading the index back carries any adjustment made by the setter into the
					// next step.
					colourIndex = customisationCard.DisplayColourIndex;
					customisationCard.name += "_" + customisationCard.DisplayColourIndex;
					subCards.Add(customisationCard);
				}
				return subCards;
			}
		}
		return null;
	}

	/// <summary>
	/// Replaces the type's pool list with a copy of the slot's cards, so later dealing out or
	/// destroying acts on what the slot now holds.
	/// </summary>
	public void RefreshFromSlot(CustomisationCard.CustomisationType a_cardType)
	{
		m_cardPool[a_cardType] = new List<Card>(GetSlot(a_cardType).Container.Cards);
	}

	/// <summary>
	/// Each enabled slot's deal Duration grows by 2/slotCount from a start of 1, so 5 slots get 1,
	/// 1.4, 1.8, 2.2 and 2.6. The Max keeps the division finite when no slot is enabled. When
	/// gender isn't choosable, Style cards are filtered to the current gender.
	/// </summary>
	public void DealCardsToStacks()
	{
		int slotCount = Mathf.Max(Enumerable.Count(Slots), 1);
		float duration = 1f;
		float durationStep = 2f / (float)slotCount;
		foreach (UICustomisationSlot slot in Slots)
		{
			List<Card> cards = GetCards(slot.CardType, !m_customisationSettings.Gender);
			Card.Deal(new CardBatchDeal.Data
			{
				Cards = cards,
				ToContainer = slot.Container,
				Duration = duration
			});
			duration += durationStep;
		}
	}

	/// <summary>
	/// Deals each type's pooled list to the end container, one deal per type.
	/// </summary>
	public void TransitionSceneOut()
	{
		foreach (KeyValuePair<CustomisationCard.CustomisationType, List<Card>> item in m_cardPool)
		{
			List<Card> value = item.Value;
			CardBatchDeal.Data data = new CardBatchDeal.Data();
			data.Cards = value;
			data.ToContainer = m_cardEndContainer.Container;
			data.Arrange = false;
			data.Direction = CardBatchDeal.Direction.BackToFront;
			CardBatchDeal.Data data2 = data;
			Card.Deal(data2);
		}
	}

	/// <summary>
	/// Cleans the pooled cards first, then anything left in the start container; that list is
	/// copied so removals don't alter the list being walked.
	/// </summary>
	public void DestroyCards()
	{
		foreach (KeyValuePair<CustomisationCard.CustomisationType, List<Card>> item in m_cardPool)
		{
			List<Card> value = item.Value;
			CleanCards(value);
		}
		CleanCards(new List<Card>(m_cardStartContainer.Cards));
		m_carouselBrowser.DiscardSubCards();
	}

	/// <summary>
	/// Each card's motion is cancelled and its cached anchors cleared before it leaves its
	/// container and is destroyed; every card must still be in a container.
	/// </summary>
	private void CleanCards(List<Card> a_cards)
	{
		for (int i = 0; i < a_cards.Count; i++)
		{
			Card card = a_cards[i];
			card.MotionController.Cancel();
			UIRect[] componentsInChildren = card.gameObject.GetComponentsInChildren<UIRect>(true);
			foreach (UIRect uIRect in componentsInChildren)
			{
				uIRect.ClearAnchorCache();
			}
			a_cards[i].Container.RemoveCard(a_cards[i], 0f);
			ObjectUtils.Destroy(a_cards[i].gameObject);
		}
	}

	/// <summary>
	/// Waits on the start container, then on each enabled slot in turn, so the waits run one after
	/// another.
	/// </summary>
	public IEnumerator WaitForCards()
	{
		yield return StartCoroutine(m_cardStartContainer.WaitForCardTransitions());
		foreach (UICustomisationSlot slot in Slots)
		{
			yield return StartCoroutine(slot.Container.WaitForCardTransitions());
		}
	}

	/// <summary>
	/// Plays the hood animation after m_hoodAnimationDelay, lights the character after
	/// m_hoodLightsUpDelay more, and hides the hood after m_hoodRemoveDelay; with the defaults, the
	/// hood hides 3 seconds in.
	/// </summary>
	public IEnumerator DoFoolIntroduction()
	{
		yield return new WaitForSeconds(m_hoodAnimationDelay);
		m_customModelDisplay.CurrentModel.PlayAnimation(CustomisationModel.Anim_CustomizationHood);
		yield return new WaitForSeconds(m_hoodLightsUpDelay);
		ShowCharacter(true);
		yield return new WaitForSeconds(m_hoodRemoveDelay);
		m_customModelDisplay.CurrentModel.HideHood();
	}

	/// <summary>
	/// Only plays the turn animation after the delay; the lights are left as they are.
	/// </summary>
	public IEnumerator DoDefaultIntroduction()
	{
		yield return new WaitForSeconds(m_hoodAnimationDelay);
		m_customModelDisplay.CurrentModel.PlayAnimation(CustomisationModel.Anim_CustomisationTurn);
	}

	/// <summary>
	/// Types outside the six slot types return false, so their cards are never pooled.
	/// </summary>
	private bool ShouldAddCard(CustomisationCard a_card)
	{
		switch (a_card.Type)
		{
		case CustomisationCard.CustomisationType.Gender:
			return m_customisationSettings.Gender;
		case CustomisationCard.CustomisationType.Origin:
			return m_customisationSettings.Origin;
		case CustomisationCard.CustomisationType.Style:
			return m_customisationSettings.Style;
		case CustomisationCard.CustomisationType.Sigil:
			return m_customisationSettings.Sigil;
		case CustomisationCard.CustomisationType.Colour:
			return m_customisationSettings.Colour;
		case CustomisationCard.CustomisationType.Warpaint:
			return m_customisationSettings.Warpaint;
		default:
			return false;
		}
	}

	/// <summary>
	/// A filtered Style request builds a new list. Otherwise the pool's own list is returned,
	/// reordered in place so the card matching the current value comes first. A type with no pool
	/// entry throws KeyNotFoundException.
	/// </summary>
	public List<Card> GetCards(CustomisationCard.CustomisationType a_type, bool a_filtered)
	{
		List<Card> cards = ((a_type == CustomisationCard.CustomisationType.Style && a_filtered) ? GetStyleCards((PlayerGender)m_currentValues.GetValue(CustomisationCard.CustomisationType.Gender)) : m_cardPool[a_type]);
		Card card = FindTopCard(a_type, cards);
		if (card != null)
		{
			cards.Remove(card);
			cards.Insert(0, card);
		}
		return cards;
	}

	/// <summary>
	/// Matches on the field where each type stores its value; Style cards must also match the
	/// current gender. Returns null when nothing matches.
	/// </summary>
	public Card FindTopCard(CustomisationCard.CustomisationType a_type, List<Card> a_cards)
	{
		int currentValue = m_currentValues.GetValue(a_type);
		switch (a_type)
		{
		case CustomisationCard.CustomisationType.Gender:
			return a_cards.Find((Card c) => (int)((CustomisationCard)c).Gender == currentValue);
		case CustomisationCard.CustomisationType.Origin:
			return a_cards.Find((Card c) => (int)((CustomisationCard)c).Ethnicity == currentValue);
		case CustomisationCard.CustomisationType.Style:
			return a_cards.Find((Card c) => (int)((CustomisationCard)c).Gender == m_currentValues.GetValue(CustomisationCard.CustomisationType.Gender) && ((CustomisationCard)c).GenderStyleIndex == currentValue);
		case CustomisationCard.CustomisationType.Sigil:
		case CustomisationCard.CustomisationType.Colour:
			return a_cards.Find((Card c) => ((CustomisationCard)c).CustomisationIndex == currentValue);
		case CustomisationCard.CustomisationType.Warpaint:
			return a_cards.Find((Card c) => ((CustomisationCard)c).GenderStyleIndex == currentValue);
		default:
			return null;
		}
	}

	/// <summary>
	/// Releasing and then reacquiring at index 0 puts the card on top; a null card or container
	/// does nothing.
	/// </summary>
	public void SendCardToFront(Card a_card, CardContainer a_container)
	{
		if (!(a_card == null) && !(a_container == null))
		{
			a_container.ReleaseCard(a_card);
			a_container.AcquireCard(a_card, 0);
			a_container.RepositionCards(0f, 0f);
		}
	}

	public UICustomisationSlot GetSlot(CustomisationCard.CustomisationType a_type)
	{
		UICustomisationSlot result = null;
		switch (a_type)
		{
		case CustomisationCard.CustomisationType.Gender:
			result = m_genderSlot;
			break;
		case CustomisationCard.CustomisationType.Origin:
			result = m_originSlot;
			break;
		case CustomisationCard.CustomisationType.Style:
			result = m_styleSlot;
			break;
		case CustomisationCard.CustomisationType.Sigil:
			result = m_sigilSlot;
			break;
		case CustomisationCard.CustomisationType.Colour:
			result = m_colourSlot;
			break;
		case CustomisationCard.CustomisationType.Warpaint:
			result = m_warpaintSlot;
			break;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		return result;
	}

	public IEnumerable<CardSet> GetCardSets()
	{
		if (m_customisationCardSet != null)
		{
			yield return m_customisationCardSet;
		}
	}

	/// <summary>
	/// Keeps pooled Style cards of the given gender whose index fits the current model's gender
	/// set, sorted by index; the bound ignores a_gender. With 3 style sets, indices 0 to 2 pass
	/// while 5 and -1 are dropped.
	/// </summary>
	public List<Card> GetStyleCards(PlayerGender a_gender)
	{
		List<Card> pool = m_cardPool[CustomisationCard.CustomisationType.Style];
		string[] styleSets = m_customModelDisplay.CurrentModel.CurrentGenderSet.StyleSets;
		int styleSetCount = ((styleSets != null) ? styleSets.Length : 0);
		List<Card> styleCards = new List<Card>();
		for (int i = 0; i < pool.Count; i++)
		{
			CustomisationCard customisationCard = pool[i] as CustomisationCard;
			if (customisationCard.Gender == a_gender && customisationCard.GenderStyleIndex >= 0 && customisationCard.GenderStyleIndex < styleSetCount)
			{
				styleCards.Add(customisationCard);
			}
		}
		styleCards.Sort((Card a, Card b) => ((CustomisationCard)a).GenderStyleIndex.CompareTo(((CustomisationCard)b).GenderStyleIndex));
		return styleCards;
	}

	/// <summary>
	/// Brings the Style card matching the current values to the front of the Style slot; nothing
	/// moves when none matches.
	/// </summary>
	private void SortStyleCards()
	{
		Card card = FindTopCard(CustomisationCard.CustomisationType.Style, StyleSlot.Container.Cards);
		SendCardToFront(card, StyleSlot.Container);
	}

	private bool HasStyleCard(PlayerGender a_targetGender, int a_index)
	{
		List<Card> styleCards = GetStyleCards(a_targetGender);
		foreach (Card item in styleCards)
		{
			CustomisationCard customisationCard = item as CustomisationCard;
			if (customisationCard != null && customisationCard.GenderStyleIndex == a_index)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs when the targets differ or when forced. On a gender change the style is clamped for the
	/// new gender, falling back to 0 when no card has that index; style 5 clamped to 3 stays 3 only
	/// if a card with index 3 exists. Current values are copied from the targets only after the
	/// model updates.
	/// </summary>
	public void UpdateCharacter(bool a_forceUpdate = false)
	{
		if (!TargetValues.IsEqualTo(m_currentValues) || a_forceUpdate)
		{
			int gender = m_targetValues.GetValue(CustomisationCard.CustomisationType.Gender);
			bool genderChanged = m_currentValues.GetValue(CustomisationCard.CustomisationType.Gender) != gender;
			if (genderChanged)
			{
				int style = m_currentValues.GetValue(CustomisationCard.CustomisationType.Style);
				int clampedStyle = m_customModelDisplay.ClampStyle(style, (PlayerGender)gender);
				if (style != clampedStyle)
				{
					if (HasStyleCard((PlayerGender)gender, clampedStyle))
					{
						TargetValues.SetValue(CustomisationCard.CustomisationType.Style, clampedStyle);
					}
					else
					{
						TargetValues.SetValue(CustomisationCard.CustomisationType.Style, 0);
					}
				}
				else if (!HasStyleCard((PlayerGender)gender, style))
				{
					TargetValues.SetValue(CustomisationCard.CustomisationType.Style, 0);
				}
			}
			m_customModelDisplay.UpdateModels(TargetValues);
			m_currentValues.Apply(TargetValues);
			if (genderChanged)
			{
				SortStyleCards();
			}
		}
	}

	public void ShowCharacter(bool show)
	{
		LightIntensityTween[] characterLights = CustomisationManager.Instance.CharacterLights;
		foreach (LightIntensityTween lightIntensityTween in characterLights)
		{
			if (show)
			{
				lightIntensityTween.Show(0f);
			}
			else
			{
				lightIntensityTween.Hide();
			}
		}
	}
}
