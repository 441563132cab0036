/*
 * Places a quest card on the map when the action runs. OnExecute picks a target slot in one of
 * four ways: from a grid position, a blackboard slot, a target card, or a distance search from a
 * starting slot. CreateQuestCard then gets the card, either by instantiating the prefab into the
 * encounter deck or from the blackboard. Unless zoom is skipped, the card is shown in the card
 * zoom, and its confirm callback (after any token or shard transfer) leads to OnUnzoom. OnUnzoom
 * records the card on the blackboard and appends it to m_questSlot or deals it off screen. The
 * action ends only from those completion callbacks or an early EndAction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Quest")]
[Category("Card")]
public class QuestTask : ActionTask, ICardHolder, IKeywordOwner
{
	[SerializeField]
	[HideInInspector]
	public CardLink m_questCardPrefab = new CardLink();

	[SerializeField]
	[HideInInspector]
	public BBParameter<CardLink> m_bbQuestCard;

	[SerializeField]
	[HideInInspector]
	public BBParameter<CardLink> m_bbTargetCard;

	[SerializeField]
	[HideInInspector]
	public bool m_useGridPosition;

	[SerializeField]
	[HideInInspector]
	public BBParameter<Vector2> m_targetGridPosition;

	/// <summary>
	/// Path distance limits measured from the starting slot. The first search treats both as
	/// inclusive. The fallback searches need a distance below the maximum and treat a maximum of 0
	/// as no upper limit.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_minDistance;

	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_maxDistance = 5;

	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_placeClosestToDistance;

	[SerializeField]
	[HideInInspector]
	public BBParameter<CardLink> m_bbNewCard;

	[SerializeField]
	[HideInInspector]
	public BBParameter<List<CardLink>> m_bbNewCards = new BBParameter<List<CardLink>>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<MapLayoutSlot> m_targetSlot;

	[SerializeField]
	[HideInInspector]
	public BBParameter<CardLink> m_bbStartingCard;

	/// <summary>
	/// Only the calculated placement path reads this. Values above 1 are clamped to 2..50 there,
	/// and anything else gives a single card.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_quantity;

	/// <summary>
	/// When true, targets are existing incomplete actionable slots rather than new slots beside
	/// occupied ones, and finding none ends the action without a card.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_squashEncounters;

	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_discardOnComplete;

	[SerializeField]
	[HideInInspector]
	public BBParameter<List<CardLink>> m_targetBlockingCards = new BBParameter<List<CardLink>>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<List<Vector2>> m_targetBlockingPositions = new BBParameter<List<Vector2>>();

	[SerializeField]
	[HideInInspector]
	public bool m_skipZoom;

	[SerializeField]
	[HideInInspector]
	public bool m_onlyPlaceOnEmpty;
	
	[SerializeField]
	[HideInInspector]
	public bool m_revealed;
	
	/// <summary>
	/// Raises the new card's activation count, and when no target slot exists, ends the action
	/// without dealing the card off screen.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public bool m_complete;

	/// <summary>
	/// Slot for the card being placed. It is set per card before CreateQuestCardSilent or
	/// CreateQuestCard and read later by OnUnzoom, so it must not change while a zoom is pending.
	/// </summary>
	private MapLayoutSlot m_questSlot;
	/// <summary>
	/// Set only while Keywords is enumerating the prefab's keywords.
	/// </summary>
	private bool m_reentrant;

	protected override void OnExecute()
	{
		// Cleared first so a slot from an earlier run can't carry into this one; the null check
		// below relies on it.
		m_questSlot = null;
		// Spice-blocked slots are excluded from every lookup and search that follows.
		List<MapLayoutSlot> slots = Map.Instance.MapLayout.Slots.Where(s => !s.SpiceBlocked).ToList();

		if (m_useGridPosition && !m_targetGridPosition.isNone)
		{
			for (int i = 0; i < slots.Count; ++i)
			{
				MapLayoutSlot slot = slots[i];
				if (slot.IsAt(m_targetGridPosition.value))
				{
					m_questSlot = slot;
					break;
				}
			}

			// No slot exists at that position yet, so one is created with the coordinates rounded,
			// e.g. (3.6, 1.2) becomes (4, 1).
			if (m_questSlot == null)
			{
				m_questSlot = Map.Instance.MapLayout.CreateSlot(Mathf.RoundToInt(m_targetGridPosition.value.x), Mathf.RoundToInt(m_targetGridPosition.value.y), new MapSlotData
				{
					AllowedCategories = 1
				});
			}
			else
			{
				// An occupied target position ends the action successfully without creating any
				// card.
				if (m_onlyPlaceOnEmpty)
				{
					EndAction(true);
					return;
				}

				// With a blocking list set, the quest is skipped when the target is the last
				// selected slot or when its top card's asset matches any listed card.
				if (m_targetBlockingCards?.value!= null)
				{
					if (m_questSlot == Map.Instance.LastSelectedSlot)
					{
						EndAction(true);
						return;
					}

					string blockingCardGuid = m_questSlot.TopCard.AssetGuid;
					for (int i = 0; i < m_targetBlockingCards.value.Count; ++i)
					{
						if (m_targetBlockingCards.value[i].AssetGuid == blockingCardGuid)
						{
							EndAction(true);
							return;
						}
					}
				}
			}
		}
		else if (m_targetSlot != null && m_targetSlot.value != null)
		{
			m_questSlot = m_targetSlot.value;
		}
		else if (m_bbTargetCard != null && m_bbTargetCard.value != null)
		{
			// Reference comparison against the resolved card; if no top card matches, m_questSlot
			// stays null and the exception below is thrown.
			for (int i = 0; i < slots.Count; ++i)
			{
				MapLayoutSlot slot = slots[i];
				Card card = slot.TopCard;
				if (card == m_bbTargetCard.value.Resolve())
				{
					m_questSlot = slot;
					break;
				}
			}
		}
		else
		{
			// Calculated placement creates the cards and ends the action itself, so it returns
			// before the shared null check.
			CalculatedQuestPlacement(slots);
			return;
		}

		if (m_questSlot == null)
		{
			throw new System.NotSupportedException("No map layout slot found");
		}

		CreateQuestCard();
	}

	/// <summary>
	/// The distance search starts from the last selected slot, or from the slot topped by the
	/// blackboard starting card when one matches.
	/// </summary>
	private void CalculatedQuestPlacement(List<MapLayoutSlot> a_slots)
	{
		int quantity = 1;
		MapLayoutSlot startingSlot = Map.Instance.LastSelectedSlot;

		if (!m_quantity.isNone && m_quantity.value > 1)
		{
			// E.g. a quantity of 80 becomes 50 and 3 stays 3.
			quantity = Mathf.Clamp(m_quantity.value, 2, 50);
		}

		if (m_bbStartingCard != null && m_bbStartingCard.value != null)
		{
			for (int i = 0; i < a_slots.Count; ++i)
			{
				MapLayoutSlot slot = a_slots[i];
				Card card = slot.TopCard;
				if (card == m_bbStartingCard.value.Resolve())
				{
					startingSlot = slot;
					break;
				}
			}
		}

		// Handle multiple quests
		for (int i = 0; i < (quantity - 1); i++)
		{
			// Each extra copy gets a freshly searched slot and goes straight onto the map without
			// zoom. A copy whose search fails is skipped, so fewer cards than requested can
			// appear.
			m_questSlot = FindTargetSlot(a_slots, startingSlot);
			if (m_questSlot != null)
			{
				CreateQuestCardSilent();
			}
		}

		// The last card is the zoomed one. With no slot and squashing on, nothing is created.
		// Otherwise a card with no slot is queued as an encounter (if it is one) and later dealt
		// off screen.
		m_questSlot = FindTargetSlot(a_slots, startingSlot);
		if (m_squashEncounters.isNone == false && m_squashEncounters.value && m_questSlot == null)
		{
			EndAction(true);
		}
		else
		{
			CreateQuestCard(m_questSlot == null);
		}
	}

	/// <summary>
	/// The prefab takes precedence over the blackboard card. With zoom skipped the card is placed
	/// at once; otherwise OnStopZoom runs when the zoom is confirmed. Queueing happens after the
	/// zoom is started or the card placed.
	/// </summary>
	private void CreateQuestCard(bool a_queueCard = false, bool a_addToZoom = true)
	{
		Card newCard = null;
		var questCardPrefab = m_questCardPrefab.Resolve();
		if (questCardPrefab != null)
		{
			newCard = InstantiateQuestCardPrefab();
		}
		else if (m_bbQuestCard != null && m_bbQuestCard.value != null)
		{
			newCard = m_bbQuestCard.value.Resolve();
		}

		if (m_skipZoom)
		{
			OnUnzoom(newCard);
		}
		else
		{
			CardZoom.ZoomData data = new CardZoom.ZoomData
			{
				Card = newCard,
				ConfirmAction = OnStopZoom,
				ConfirmText = UIStrings.Instance.Continue 
			};
			UI3D.Instance.CardZoom.Zoom(data);
		}

		if (a_queueCard && newCard is EncounterCard)
		{
			Encounter.QueuedEncounterCards.Enqueue(newCard as EncounterCard);
		}
	}

	/// <summary>
	/// Blocks selection of the card. If the current encounter card inherits its token appearance
	/// (checked first) or its shard appearance from this card, the transfer is awaited before
	/// OnUnzoom; otherwise OnUnzoom runs immediately.
	/// </summary>
	private void OnStopZoom(Card a_card)
	{
		UISelection.BlockSelection(a_card.Selectable);

		EncounterCard encounterCard = a_card as EncounterCard;
		if (encounterCard != null &&
			!string.IsNullOrEmpty(encounterCard.TokenAppearanceOwner) &&
			Encounter.Instance.EncounterCard.InheritsAppearanceFrom(encounterCard))
		{
			StartCoroutine(WaitForTokens(a_card as EncounterCard));
		}
		else if (encounterCard != null &&
				 !string.IsNullOrEmpty(encounterCard.ShardAppearanceOwner) &&
				 Encounter.Instance.EncounterCard.InheritsShardAppearanceFrom(encounterCard))
		{
			StartCoroutine(WaitForShards(a_card as EncounterCard));
		}
		else
		{
			OnUnzoom(a_card);
		}
	}

	/// <summary>
	/// Waits for the shard transfer from the current encounter card to the new card to finish, then
	/// places the card.
	/// </summary>
	private IEnumerator WaitForShards(EncounterCard a_card)
	{
		yield return StartCoroutine(ShardManager.Instance.TransferShard(Encounter.Instance.EncounterCard, a_card, "shards_transfer"));
		OnUnzoom(a_card);
	}

	/// <summary>
	/// Same as WaitForShards, but for tokens.
	/// </summary>
	private IEnumerator WaitForTokens(EncounterCard a_card)
	{
		yield return StartCoroutine(TokenManager.Instance.TransferTokens(Encounter.Instance.EncounterCard, a_card));
		OnUnzoom(a_card);
	}

	/// <summary>
	/// Uses the same card source as CreateQuestCard but never zooms. The card is added to
	/// m_bbNewCards (not m_bbNewCard) and appended to m_questSlot with no completion callback, so
	/// it never ends the action.
	/// </summary>
	private void CreateQuestCardSilent()
	{
		Card newCard = null;
		var questCardPrefab = m_questCardPrefab.Resolve();
		if (questCardPrefab != null)
		{
			newCard = InstantiateQuestCardPrefab();
		}
		else if (m_bbQuestCard != null && m_bbQuestCard.value != null)
		{
			newCard = m_bbQuestCard.value.Resolve();
		}

		if (m_bbNewCards != null && m_bbNewCards.value != null)
		{
			m_bbNewCards.value.Add(new CardLink(newCard));
		}
		
		if (m_complete && newCard is EncounterCard encounterCardToComplete)
		{
			encounterCardToComplete.IncreaseActivationCount();
		}

		var appendage = MapAppendage.Create(newCard, m_questSlot);
		MapAppendage.Apply(appendage, Map.Instance, null, false, m_revealed);
	}

	/// <summary>
	/// Creates the card from the prefab in the encounter deck and uses it as an EncounterCard, so
	/// the prefab is expected to produce one.
	/// </summary>
	private Card InstantiateQuestCardPrefab()
	{
		EncounterCard newCard = Card.Create(m_questCardPrefab.Resolve(), DeckManager.Instance.EncounterDeck) as EncounterCard;
		newCard.CardData.InstantiatedOnDemand = true;
		newCard.DiscardOnComplete = m_discardOnComplete.value;

		// Marks the new card with any mark inherited through the owning graph system.
		var inheritedMark = CardMark.GetInheritedMark(ownerSystem);
		if (inheritedMark != null)
		{
			newCard.SetMark(inheritedMark);
		}

		// When the card will be zoomed and the current encounter card inherits its token or shard
		// appearance, that visual is hidden. OnStopZoom makes a similar check to run the transfer
		// before placing the card.
		if (m_skipZoom == false)
		{
			if (newCard.GetTokenAppearance() != null && Encounter.Instance.EncounterCard.InheritsAppearanceFrom(newCard))
			{
				newCard.HideToken = true;
			}
			else if (newCard.GetShardAppearance() != null && Encounter.Instance.EncounterCard.InheritsShardAppearanceFrom(newCard))
			{
				newCard.HideShard = true;
			}
		}

		return newCard;
	}

	/// <summary>
	/// Editor summary text. Any non-null blackboard parameter counts as a quest source here, even
	/// when it is isNone.
	/// </summary>
	protected override string info
	{
		get
		{
			string displayText = string.Empty;

			var questCardPrefab = m_questCardPrefab.Resolve();
			if (questCardPrefab != null)
			{
				displayText += "Quest: " + questCardPrefab;
			}
			else if (m_bbQuestCard != null)
			{
				displayText += "Quest from BB";
			}
			else
			{
				displayText += "<b>*SPECIFY QUEST SOURCE*</b>";
			}

			if (m_quantity.isNone == false && m_quantity.value > 1)
			{
				displayText += "\nx" + m_quantity;
			}
			if (m_squashEncounters.isNone == false && m_squashEncounters.value)
			{
				displayText += "\n<b>SQUASHES ENCOUNTERS</b>";
			}
			if (m_useGridPosition && !m_targetGridPosition.isNone)
			{
				displayText += "\n" + m_targetGridPosition;
			}

			return displayText;
		}
	}

	/// <summary>
	/// Final step for the zoomed card. m_bbNewCard holds only this card, while m_bbNewCards also
	/// collects the silent copies. With a slot, the action ends when the appendage arrives; without
	/// one, it ends once the card is dealt off screen, or at once if m_complete is set.
	/// </summary>
	private void OnUnzoom(Card a_card)
	{
		if (m_bbNewCard != null)
		{
			m_bbNewCard.value = new CardLink(a_card);
		}

		if (m_bbNewCards != null && m_bbNewCards.value != null)
		{
			m_bbNewCards.value.Add(new CardLink(a_card));
		}

		if (m_complete && a_card is EncounterCard encounterCard)
		{
			encounterCard.IncreaseActivationCount();
		}

		if (m_questSlot == null)
		{
			if (m_complete)
			{
				EndAction(true);
				return;
			}

			Card.Deal(a_card, DeckManager.Instance.OffscreenContainer, OnQuestCardOffScreen);
		}
		else
		{
			var appendage = MapAppendage.Create(a_card, m_questSlot);
			MapAppendage.Apply(appendage, Map.Instance, OnMapAppendageArrived, false, m_revealed);
		}
	}

	void OnMapAppendageArrived()
	{
		EndAction(true);
	}

	void OnQuestCardOffScreen(Card a_card, CardContainer a_cardContainer)
	{
		EndAction(true);
	}

	/// <summary>
	/// a_slot is the starting slot from which path distances are measured.
	/// </summary>
	private MapLayoutSlot FindTargetSlot(List<MapLayoutSlot> a_slots, MapLayoutSlot a_slot)
	{
		if (m_squashEncounters.isNone == false && m_squashEncounters.value)
		{
			return FindTargetSlotSquash(a_slot);
		}

		return FindTargetSlotEmpty(a_slots, a_slot);
	}

	/// <summary>
	/// Works in three tiers. First, a random slot within the distance range that has a free
	/// neighbour. Otherwise, any slot with a free neighbour, optionally narrowed to those closest
	/// to the range. Both return a new slot beside the chosen one. Otherwise, an existing
	/// actionable slot (not the start or last selected one) whose IsComplete is true, preferring
	/// ones in range; that slot itself is returned.
	/// </summary>
	private MapLayoutSlot FindTargetSlotEmpty(List<MapLayoutSlot> a_slots, MapLayoutSlot a_slot)
	{
		Map map = Map.Instance;
		MapLayout mapLayout = map.MapLayout;
		MapLayoutSlot currentSlot = map.LastSelectedSlot;

		List<MapLayoutSlot> validSlots = new List<MapLayoutSlot>();
		for (int i = 0; i < a_slots.Count; ++i)
		{
			var slot = a_slots[i];
			var path = Map.Instance.FindActionablePath(a_slot.SimplePathNode, slot.SimplePathNode);
			// Unreachable slots get int.MaxValue so they fail the range test. The value is kept on
			// the slot for the second tier.
			slot.scratchDistance = !path.Successful ? int.MaxValue : path.Distance;
			if (slot.scratchDistance >= m_minDistance && slot.scratchDistance <= m_maxDistance && HasEmptyAdjacent(slot, mapLayout))
			{
				validSlots.Add(slot);
			}
		}

		if (validSlots.Count > 0)
		{
			var randomSlot = validSlots[Random.Range(0, validSlots.Count)];
			return CreateMapLayoutSlot(randomSlot);
		}

		validSlots.Clear();
		for (int i = 0; i < a_slots.Count; ++i)
		{
			var slot = a_slots[i];
			if (HasEmptyAdjacent(slot, mapLayout))
			{
				validSlots.Add(slot);
			}
		}

		if (validSlots.Count > 0)
		{
			// Slots here lie outside the range, since any in range with a free neighbour was taken
			// above. The distance to the range replaces scratchDistance: with min 2 and max 5, a
			// distance of 8 becomes 3 and 1 becomes 1. Every slot tied for the smallest value
			// stays a candidate.
			if (m_placeClosestToDistance.value)
			{
				int minDistance = int.MaxValue;
				for (int i = 0; i < validSlots.Count; ++i)
				{
					var slot = validSlots[i];
					if (slot.scratchDistance > m_maxDistance)
					{
						slot.scratchDistance -= m_maxDistance;
					}
					else
					{
						slot.scratchDistance = Mathf.Abs(slot.scratchDistance - m_minDistance);
					}
					minDistance = Mathf.Min(minDistance, validSlots[i].scratchDistance);
				}

				for (int i = validSlots.Count - 1; i >= 0; --i)
				{
					if (validSlots[i].scratchDistance > minDistance)
					{
						validSlots.RemoveAt(i);
					}
				}
			}
			var randomSlot = validSlots[Random.Range(0, validSlots.Count)];
			return CreateMapLayoutSlot(randomSlot);
		}
		else
		{
			// Third tier: no slot anywhere has a free neighbour, so an existing slot is returned
			// instead of a new one.
			List<MapLayoutSlot> complete = new List<MapLayoutSlot>();
			complete.AddRange(map.MapLayout.ActionableSlots.Where(s => s != a_slot && s != currentSlot));

			if (complete.Count > 0)
			{
				List<MapLayoutSlot> incompleteSlots = new List<MapLayoutSlot>();
				for (int i = 0; i < complete.Count; ++i)
				{
					var slot = complete[i];
					if (slot.IsComplete)
					{
						incompleteSlots.Add(slot);
					}
				}

				validSlots.Clear();
				for (int i = incompleteSlots.Count - 1; i >= 0; --i)
				{
					var slot = incompleteSlots[i];
					var path = Map.Instance.FindActionablePath(a_slot.SimplePathNode, slot.SimplePathNode);
					int distance = path.Distance;
					// Unlike the first tier, the maximum is exclusive here and 0 means no upper
					// bound.
					if (distance >= m_minDistance)
					{
						if (m_maxDistance == 0 || distance < m_maxDistance)
						{
							validSlots.Add(slot);
						}
					}
				}

				if (validSlots.Count > 0)
				{
					return validSlots[Random.Range(0, validSlots.Count)];
				}
				else if (incompleteSlots.Count > 0)
				{
					return incompleteSlots[Random.Range(0, incompleteSlots.Count)];
				}
				else
				{
					incompleteSlots.Clear();
				}

			}
		}

        return null;
	}

	/// <summary>
	/// True if any of the four orthogonal neighbours lies inside the grid and passes PositionEmpty;
	/// the bounds checks keep lookups on the grid.
	/// </summary>
	private bool HasEmptyAdjacent(MapLayoutSlot a_slot, MapLayout a_mapLayout)
	{
		var position = a_slot.GridPosition;
		if ((position.y < (a_mapLayout.GridHeight - 1) && PositionEmpty(position.x, position.y + 1, a_mapLayout)) ||
			(position.x < (a_mapLayout.GridWidth - 1) && PositionEmpty((position.x + 1), position.y, a_mapLayout)) ||
			(position.y > 0 && PositionEmpty(position.x, (position.y - 1), a_mapLayout)) ||
			(position.x > 0 && PositionEmpty((position.x - 1), position.y, a_mapLayout)))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A position is empty only if no slot exists there and it is not listed in
	/// m_targetBlockingPositions. Entries are rounded, so (2.4, 3.6) blocks (2, 4).
	/// </summary>
	private bool PositionEmpty(float a_posX, float a_posY, MapLayout a_mapLayout)
	{
		if (a_mapLayout.GetSlot(a_posX, a_posY) != null)
		{
			return false;
		}

		if (m_targetBlockingPositions == null || m_targetBlockingPositions.value == null)
		{
			return true;
		}

		for (int i = 0; i < m_targetBlockingPositions.value.Count; ++i)
		{
			Vector2 blockingPosition = m_targetBlockingPositions.value[i];
			if (Mathf.RoundToInt(blockingPosition.x) == Mathf.RoundToInt(a_posX) &&
				Mathf.RoundToInt(blockingPosition.y) == Mathf.RoundToInt(a_posY))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Picks an existing actionable slot, excluding the start and last selected slots, whose
	/// IsComplete is false and whose top card is not this quest's prefab asset. Slots within the
	/// distance range (exclusive max, 0 meaning unbounded) are preferred; otherwise any such slot
	/// is chosen at random. Returns null when there are none.
	/// </summary>
	private MapLayoutSlot FindTargetSlotSquash(MapLayoutSlot a_slot)
	{
		Map map = Map.Instance;
		MapLayout mapLayout = map.MapLayout;
		MapLayoutSlot currentSlot = map.LastSelectedSlot;

		List<MapLayoutSlot> validSlots = new List<MapLayoutSlot>();
		List<MapLayoutSlot> allAppendableSlots = new List<MapLayoutSlot>();
		allAppendableSlots.AddRange(map.MapLayout.ActionableSlots.Where(s => s != a_slot && s != currentSlot));
		if (allAppendableSlots.Count > 0)
		{
			List<MapLayoutSlot> incompleteSlots = new List<MapLayoutSlot>();
			for (int i = 0; i < allAppendableSlots.Count; ++i)
			{
				var slot = allAppendableSlots[i];
				if (slot.IsComplete == false && slot.TopCard.AssetGuid != m_questCardPrefab.AssetGuid)
				{
					incompleteSlots.Add(slot);
				}
			}

			for (int i = incompleteSlots.Count - 1; i >= 0; --i)
			{
				var slot = incompleteSlots[i];
				var path = Map.Instance.FindActionablePath(a_slot.SimplePathNode, slot.SimplePathNode);
				int distance = path.Distance;
				if (distance >= m_minDistance)
				{
					if (m_maxDistance == 0 || distance < m_maxDistance)
					{
						validSlots.Add(slot);
					}
				}
			}

			if (validSlots.Count > 0)
			{
				return validSlots[Random.Range(0, validSlots.Count)];
			}
			else if (incompleteSlots.Count > 0)
			{
				return incompleteSlots[Random.Range(0, incompleteSlots.Count)];
			}
			else
			{
				incompleteSlots.Clear();
			}
		}

		return null;
	}

	/// <summary>
	/// Creates a new slot at a random free orthogonal neighbour of randomSlot. Callers pass only
	/// slots that passed HasEmptyAdjacent, which applies the same bounds and emptiness checks, so
	/// at least one offset remains.
	/// </summary>
	private MapLayoutSlot CreateMapLayoutSlot(MapLayoutSlot randomSlot)
	{
		Map map = Map.Instance;
		MapLayout mapLayout = map.MapLayout;
		Vector2 gridPosition = randomSlot.GridPosition;

		List<Vector2> potentialEmptyAdjacents = new List<Vector2>();
		potentialEmptyAdjacents.Add(new Vector2(0, 1));
		potentialEmptyAdjacents.Add(new Vector2(1, 0));
		potentialEmptyAdjacents.Add(new Vector2(0, -1));
		potentialEmptyAdjacents.Add(new Vector2(-1, 0));
		// Iterates backwards so RemoveAt doesn't skip entries.
		for (int i = potentialEmptyAdjacents.Count - 1; i >= 0; --i)
		{
			Vector2 localPos = potentialEmptyAdjacents[i];
			float posX = gridPosition.x + localPos.x;
			float posY = gridPosition.y + localPos.y;

			if (posX < 0 || posY < 0 || posX >= mapLayout.GridWidth || posY >= mapLayout.GridHeight || PositionEmpty(posX, posY, mapLayout) == false)
			{
				potentialEmptyAdjacents.RemoveAt(i);
			}
		}

		Vector2 offset = potentialEmptyAdjacents[Random.Range(0, potentialEmptyAdjacents.Count)];
		int positionX = Mathf.RoundToInt(gridPosition.x + offset.x);
		int positionY = Mathf.RoundToInt(gridPosition.y + offset.y);

		return mapLayout.CreateSlot(positionX, positionY, new MapSlotData
		{
			AllowedCategories = 1
		});
	}


    /// <summary>
    /// Returns an error in place of the base result when the prefab doesn't resolve and no non-none
    /// blackboard quest card is set. The message is prefixed with the node ID when the task has a
    /// node.
    /// </summary>
    public override string Validate()
    {
        string errorMessage = base.Validate();

        if (m_questCardPrefab.Resolve() == null)
        {
            if (m_bbQuestCard == null || m_bbQuestCard.isNone)
            {
                return (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> either 'Quest Card Prefab' or 'Quest Card' have to be set and not isNone!'";
            }
        }

        return errorMessage;
    }

    /// <summary>
    /// Exposes the prefab, when it resolves, as the card this task holds.
    /// </summary>
    public IEnumerable<Card> GetCards()
    {
        Card questCardPrefab = m_questCardPrefab.Resolve();
        if (questCardPrefab != null)
            yield return questCardPrefab;
    }

    public IEnumerable<Keyword> Keywords
    {
        get
        {
            Card questCardPrefab = m_questCardPrefab.Resolve();
            if (questCardPrefab != null)
            {
                // A nested enumeration during the outer one yields nothing, which stops endless
                // recursion if the prefab's keywords lead back to this task. The finally block
                // clears the flag even when enumeration stops early.
                if (m_reentrant)
                    yield break;

                m_reentrant = true;
                try
                {
                    foreach (Keyword keyword in questCardPrefab.Keywords)
                        yield return keyword;
                }
                finally
                {
                    m_reentrant = false;
                }
            }
        }
    }
}
