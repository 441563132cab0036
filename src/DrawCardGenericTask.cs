/*
 * Draws cards one at a time into blackboard variables until the requested count is reached, no
 * candidate is left, or player health drops to zero. Candidates come either from a list of prefab
 * links, matched by card data Id and created on demand when no copy is found, or from a card type
 * filtered by an optional condition task. OnExecute clears the per-run lists and counts the
 * distinct reachable monsters. DrawCards then calls GetNextDrawCardInfo repeatedly; each call
 * picks containers by category, takes the first matching card and records it in m_usedCards,
 * m_bbCard and m_bbCards. A negative count means no limit.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0649

[Name("Get Card(s) (LEGACY)")]
[Category("Card")]
public class DrawCardGenericTask : ActionTask, IKeywordOwner, ITaskAssignable<ConditionTask>, ITaskHolder, ICardHolder
{
	/// <summary>
	/// Members start at 1, so a serialized zero matches none of them and GetNextDrawCardInfo then
	/// adds no container to search.
	/// </summary>
	public enum CARD_CATEGORY
	{
		Default = 1,
		Discard,
		Inventory,
		Specific
	}
	
	/// <summary>
	/// Members start at 1; any value other than Prefab, including zero, is handled as Conditions by
	/// the default branch in GetNextDrawCardInfo.
	/// </summary>
	public enum CONDITION_TYPE
	{
		Prefab = 1,
		Conditions
	}

	[SerializeField]
	[HideInInspector]
	public BBParameter<CARD_CATEGORY> m_cardCategory = new BBParameter<CARD_CATEGORY>(CARD_CATEGORY.Default);

	[SerializeField]
	[HideInInspector]
	public BBParameter<CONDITION_TYPE> m_conditionType = new BBParameter<CONDITION_TYPE>(CONDITION_TYPE.Conditions);

	[SerializeField]
	[HideInInspector]
	public BBParameter<CardContainer> m_container = new BBParameter<CardContainer>();

	/// <summary>
	/// Number of cards to draw; any negative value removes the limit, turns the title into Get All
	/// Cards and switches fallback off.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_num = 1;

	/// <summary>
	/// Either this or m_includeFallback turns on fallback drawing, as combined in UseFallback.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public bool m_useFallbacks = true;

	/// <summary>
	/// Overwritten with each drawn card, so after a run it holds the last one drawn.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<CardLink> m_bbCard = new BBParameter<CardLink>();

	/// <summary>
	/// Each drawn card is appended when the list exists; cards already in it are never drawn, and
	/// in monster mode it also drives the uniqueness check.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<List<CardLink>> m_bbCards = new BBParameter<List<CardLink>>();

	[SerializeField]
	[HideInInspector]
	public CardLink[] m_cardPrefabs;
	
	/// <summary>
	/// When set, a prefab picked once in a run is dropped from later picks, so each prefab entry is
	/// picked at most once per run.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public bool m_prefabsExhaustive = true;

	[SerializeField]
	[HideInInspector]
	public CardType m_cardType;

	/// <summary>
	/// Prefab mode only: picks a random remaining prefab instead of the first one.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public bool m_random;

	/// <summary>
	/// In the Default category this adds the discard container only while fallback is off; the
	/// monster count includes the discard container when either this or fallback is set.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_includeDiscard;

	[SerializeField]
	[HideInInspector]
	public BBParameter<bool> m_includeFallback;

	[SerializeField]
	[HideInInspector]
	public bool m_drawUnique;

	/// <summary>
	/// Optional extra filter in Conditions mode; each candidate card becomes the agent the
	/// condition is checked against.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	public ConditionTask m_condition;

	/// <summary>
	/// Cards drawn this run; its count is compared with m_num and its entries are excluded from
	/// later draws, matched by reference.
	/// </summary>
	protected List<Card> m_usedCards = new List<Card>();

	/// <summary>
	/// Cleared on each execution and excluded by both candidate filters, matched by reference.
	/// </summary>
	protected List<Card> m_ignoreCards = new List<Card>();
	
	/// <summary>
	/// Distinct monsters reachable at the start of a run, decremented after each draw attempt;
	/// while it is positive, monster draws skip anything that matches a monster already in
	/// m_bbCards.
	/// </summary>
	private int m_uniqueMonsterDeckCount = 0;

	/// <summary>
	/// Set while Keywords walks a prefab's keywords, so a nested request for this task's keywords
	/// stops instead of recursing.
	/// </summary>
	private bool m_reentrant = false;

	/// <summary>
	/// Prefabs already picked in this run; consulted only when m_prefabsExhaustive is set.
	/// </summary>
	private List<Card> m_usedPrefabs = new List<Card>();

	public Task task
	{
		get
		{
			return m_condition;
		}
		set
		{
			// Assigning a task that is not a ConditionTask throws InvalidCastException.
			m_condition = (ConditionTask)value;
		}
	}

	public IEnumerable<Task> Tasks
	{
		get
		{
			if (m_condition != null)
			{
				yield return m_condition;
				// Yields the condition itself, then whatever GetTasks returns for it; with no
				// condition nothing is yielded.
				foreach (var t in GetTasks(m_condition))
				{
					yield return t;
				}
			}
		}
	}

	public BBParameter<CARD_CATEGORY> CardCategory
	{
		get { return m_cardCategory; }
	}
	
	public BBParameter<CONDITION_TYPE> ConditionType
	{
		get { return m_conditionType; }
	}
	
	private bool UseFallback
	{
		// A negative m_num turns fallback off even when a fallback flag is set.
		get { return (m_useFallbacks || m_includeFallback.value) && (int)m_num >= 0; }
	}

	public override IEnumerable<string> IconNames
	{
		get
		{
			yield return "task_getcard";
		}
	}

	protected virtual string Title
	{
		get
		{
			if ((int)m_num < 0)
			{
				return "Get All Cards";
			}
			else
			{
				// Example: m_num 2 in Conditions mode with the Monster type gives Get 2
				// <b>Monster</b> cards; with m_num 1 the trailing s is dropped.
				string title = "Get " + m_num;
				if (m_conditionType == CONDITION_TYPE.Conditions)
				{
					title += " <b>" + m_cardType + "</b>";
				}
				title += " card" + ((int)m_num <= 1 ? string.Empty : "s");
				return title;
			}
		}
	}

	protected override string info
	{
		get 
		{			
			string info = Title;
			// Prefab names are joined with or, and an entry that fails to resolve shows an error
			// marker; without prefabs the condition summary is shown instead.
			if (m_cardPrefabs != null && m_cardPrefabs.Length > 0)
			{
				for (int i = 0; i < m_cardPrefabs.Length; i++)
				{
					Card cardPrefab = m_cardPrefabs[i] == null ? null : m_cardPrefabs[i].Resolve();
					if (cardPrefab != null)
					{
						info += "\n<i>" + cardPrefab.gameObject.name + "</i>";
					}
					else
					{
						info += "\n<i>!!!NULL!!! ERROR!</i>";
					}
					
					if (i < m_cardPrefabs.Length - 1)
					{
						info += " or";
					}
				}
			}
			else if (m_condition != null)
			{
				info += "\n<i>" + m_condition.summaryInfo + "</i>";
			}
			
			info += "\nStored in: ";
			if (m_bbCard != null && !m_bbCard.isNone && m_bbCard.useBlackboard)
			{
				info += m_bbCard.ToString();
			}
			if (m_bbCards != null && m_bbCards.value != null && !m_bbCards.isNone)
			{
				info += m_bbCards.ToString();
			}
			
			return info;
		}
	}

	protected sealed override void OnExecute()
	{
		base.OnExecute();
		
		// These lists are cleared before the count because DeckDrawCondition, which the count
		// uses, reads them.
		m_usedCards.Clear();
		m_ignoreCards.Clear();
		m_usedPrefabs.Clear();
		
		PopulateUniqueMonsterDeckCount();
		
		DrawCards();
	}
	
	/// <summary>
	/// Only Conditions mode with the Monster type keeps a count; otherwise the count stays 0 and
	/// the uniqueness filter is off.
	/// </summary>
	private void PopulateUniqueMonsterDeckCount()
	{
		m_uniqueMonsterDeckCount = 0;
		if (m_conditionType.value != CONDITION_TYPE.Conditions || m_cardType != CardType.Monster)
		{
			return;
		}
		
		// A positive value turns on the uniqueness filter in DeckDrawCondition while the pool
		// below is gathered, so monsters that match ones already in m_bbCards are left out of the
		// count.
		m_uniqueMonsterDeckCount = 999;
		
		List<Card> cardsToCheck = new List<Card>();
		cardsToCheck.AddRange(DeckManager.Instance.GetDefaultContainer(m_cardType).Cards.Where((Card c) => DeckDrawCondition(c)));
		if (m_includeDiscard.value || UseFallback)
		{
			cardsToCheck.AddRange(DeckManager.Instance.GetDefaultContainer(m_cardType).RefillContainer.Cards.Where((Card c) => DeckDrawCondition(c)));
		}
		
		Challenge challenge = Challenge.Instance;
		if (challenge != null && UseFallback)
		{
			List<CardSet> fallbackCardSets = new List<CardSet>();
			foreach (CardSet cardSet in challenge.FallbackCardSets)
			{
				fallbackCardSets.Add(cardSet);
			}
			
			// A challenge without its own fallback sets uses the manager's default set; hidden
			// cards in these sets are skipped.
			if (fallbackCardSets.Count == 0)
			{
				fallbackCardSets.Add(ChallengeManager.Instance.DefaultFallbackCardSet);
			}
			
			for (int fallbackCardSetIndex = 0; fallbackCardSetIndex < fallbackCardSets.Count; fallbackCardSetIndex++)
			{
				CardSet cardSet = fallbackCardSets[fallbackCardSetIndex];
				
				foreach (Card card in cardSet.Cards)
				{
					if (!card.CardData.Hidden && DeckDrawCondition(card))
					{
						cardsToCheck.Add(card);
					}
				}
			}
		}
		
		// Pairwise pass: a monster is kept only if no kept monster shares its creature type, AI
		// class and category, and non-monster cards are skipped. Example: cards A, A2 and B, where
		// A and A2 match, give a count of 2.
		List<MonsterCard> uniqueMonsters = new List<MonsterCard>();
		
		for (int i = 0; i < cardsToCheck.Count; i++)
		{
			bool isUnique = true;
			MonsterCard monsterCard = cardsToCheck[i] as MonsterCard;
			
			if (monsterCard == null)
			{
				continue;
			}
			
			for (int j = 0; j < uniqueMonsters.Count; j++)
			{
				if (CompareMonsterUniqueness(uniqueMonsters[j], monsterCard))
				{
					isUnique = false;
					break;
				}
			}
			
			if (isUnique)
			{
				uniqueMonsters.Add(monsterCard);
			}
		}
		
		m_uniqueMonsterDeckCount = uniqueMonsters.Count;
	}

	private void DrawCards()
	{
		// The first draw decides through DrawAsSet which loop runs; both loops keep calling
		// GetNextDrawCardInfo, which does the drawing and recording, until it returns null or
		// player health is no longer above zero.
		DrawCardInfo info = GetNextDrawCardInfo();
		if (info != null)
		{
			if (DrawAsSet(info))
			{
				List<Card> cardsToUse = new List<Card>();
				
				while (info != null && Player.Instance.Health.Get() > 0f)
				{
					cardsToUse.Add(info.Card);
					info = GetNextDrawCardInfo();
				}
			}
			else
			{
				while (info != null && Player.Instance.Health.Get() > 0f)
				{
					info = GetNextDrawCardInfo();
				}
			}
		}
		
		// Ends with success even when nothing was drawn.
		EndAction(true);
	}

	private DrawCardInfo GetNextDrawCardInfo()
	{
		// Example: with m_num 3, null is returned once three cards are used; with -1 this check
		// never applies and only an empty pool stops the loop.
		if (m_usedCards.Count >= (int)m_num && (int)m_num >= 0)
		{
			// already hit limit!
			return null;
		}
		
		Card cardPrefab = null;
		
		Func<Card, bool> condition;
		
		CardType cardType;
		
		switch (m_conditionType.value)
		{
			case CONDITION_TYPE.Prefab:
			{
				List<Card> possibleCards = new List<Card>();
				possibleCards.AddRange(m_cardPrefabs.Resolve<CardLink, Card>());
				
				if (m_prefabsExhaustive)
				{
					for (int i = 0; i < m_usedPrefabs.Count; i++)
					{
						possibleCards.Remove(m_usedPrefabs[i]);
					}
				}
				
				if (possibleCards.Count == 0)
				{
					return null;
				}
				
				// Picks a random remaining prefab or the first one; the pick is recorded before
				// any search so exhaustive mode skips it next time.
				cardPrefab = m_random ? possibleCards[UnityEngine.Random.Range(0, possibleCards.Count)] : possibleCards[0];
				m_usedPrefabs.Add(cardPrefab);
				
				cardType = cardPrefab.CardType;
				
				// Matches copies by card data Id rather than by reference, skipping cards already
				// used, ignored or listed in m_bbCards.
				condition = (Card c) =>
				{
					return c.CardData.Id == cardPrefab.CardData.Id
					&& !m_usedCards.ContainsRef(c)
					&& !m_ignoreCards.ContainsRef(c)
					&& DrawUniqueCondition(c);
				};
				break;
			}
			case CONDITION_TYPE.Conditions:
			default:
			{
				cardType = m_cardType;
				
				condition = DeckDrawCondition;
				break;
			}
		}
		
		bool drawRespectsTempDisable = false;
		
		List<CardContainer> containersToCheck = new List<CardContainer>();
		// Default searches the type's default container, plus its refill container only when
		// discard is included and fallback is off. Inventory searches the inventory and the
		// reserve deck and, like a MapLayoutSlot target, asks GetCard to respect temporary
		// disabling.
		switch (m_cardCategory.value)
		{
			case CARD_CATEGORY.Default:
				containersToCheck.Add(DeckManager.Instance.GetDefaultContainer(cardType));
				if (m_includeDiscard.value && !UseFallback)
				{
					containersToCheck.Add(DeckManager.Instance.GetDefaultContainer(cardType).RefillContainer);
				}
				break;
			case CARD_CATEGORY.Discard:
				containersToCheck.Add(DeckManager.Instance.GetDefaultContainer(cardType).RefillContainer);
				break;
			case CARD_CATEGORY.Inventory:
				containersToCheck.Add(DeckManager.Instance.InventoryContainer);
				containersToCheck.Add(DeckManager.Instance.ReserveDeck);
				drawRespectsTempDisable = true;
				break;
			case CARD_CATEGORY.Specific:
				if (m_container.value is MapLayoutSlot)
				{
					drawRespectsTempDisable = true;
				}
				containersToCheck.Add(m_container.value);
				break;
		}
		
		DrawCardInfo info = null;
		// Containers are tried in order and the first hit wins.
		for (int i = 0; i < containersToCheck.Count; i++)
		{
			info = CardContainer.GetCard(containersToCheck[i], condition, UseFallback, UseFallback, drawRespectsTempDisable);
			if (info != null)
			{
				break;
			}
		}
		
		// create a one off if we want our prefab
		if (info == null && m_cardCategory.value != CARD_CATEGORY.Inventory && containersToCheck.Count > 0 && m_conditionType.value == CONDITION_TYPE.Prefab && cardPrefab != null)
		{
			// Reached only in prefab mode outside the Inventory category; the new card goes into
			// the first container, is flagged as instantiated on demand, and an encounter card
			// takes the mark inherited from ownerSystem.
			CardContainer container = containersToCheck[0];
			Card card = Card.Create(cardPrefab, container);
			card.CardData.InstantiatedOnDemand = true;
			
			CardMark mark = CardMark.GetInheritedMark(ownerSystem);
			if (mark != null && card is EncounterCard)
			{
				card.SetMark(mark);
			}
			
			info = new DrawCardInfo(card, container, container);
		}
		
		if (info != null)
		{
			// Found and created cards are recorded alike, which feeds the limit and exclusion
			// checks of the next call.
			m_usedCards.Add(info.Card);
			if (m_bbCard != null)
			{
				m_bbCard.value = new CardLink(info.Card);
			}
			
			if (m_bbCards != null && m_bbCards.value != null)
			{
				m_bbCards.value.Add(new CardLink(info.Card));
			}
		}

		// Decremented on every call that reaches this point, whether or not a card was found.
		--m_uniqueMonsterDeckCount;
		
		return info;
	}
	
	/// <summary>
	/// Checks run in order: card type, used, ignored, cards whose data is marked Default, monster
	/// uniqueness, membership in m_bbCards, then the optional condition task.
	/// </summary>
	private bool DeckDrawCondition(Card c)
	{
		if (c.CardType != m_cardType)
		{
			return false;
		}
		
		if (m_usedCards.ContainsRef(c))
		{
			return false;
		}
		
		if (m_ignoreCards.ContainsRef(c))
		{
			return false;
		}
		
		if (c.CardData.Default)
		{
			return false;
		}
		
		if (m_conditionType.value == CONDITION_TYPE.Conditions && m_cardType == CardType.Monster)
		{
			MonsterCard monsterCard = c as MonsterCard;
			// Example: with the count at 2 and a monster already in m_bbCards, another monster
			// with the same creature type, class and category is rejected.
			if (m_uniqueMonsterDeckCount > 0 && monsterCard != null && m_bbCards != null && m_bbCards.value != null && !m_bbCards.isNone)
			{
				var usedCards = m_bbCards.value;
				for (int i = 0; i < usedCards.Count; ++i)
				{
					CardLink cardLink = usedCards[i];
					if (cardLink != null && CompareMonsterUniqueness(monsterCard, cardLink.Resolve() as MonsterCard))
					{
						return false;
					}
				}
			}
		}
		
		if (!DrawUniqueCondition(c))
		{
			return false;
		}
		
		if (m_condition == null)
		{
			return true;
		}
		
		return m_condition.CheckCondition(Agent.Make(c), blackboard, nestedBlackboards);
	}
	
	/// <summary>
	/// Compares by reference against the resolved links, so any card already in the list is
	/// rejected, including one placed there before this execution.
	/// </summary>
	private bool DrawUniqueCondition(Card c)
	{
		if (m_bbCards != null && m_bbCards.value != null && !m_bbCards.isNone)
		{
			var usedCards = m_bbCards.value;
			for (int i = 0; i < usedCards.Count; ++i)
			{
				if (usedCards[i].Resolve() == c)
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Two monsters count as the same only when creature type, primary AI class and monster
	/// category all match; a null on either side is never a match.
	/// </summary>
	private bool CompareMonsterUniqueness(MonsterCard first, MonsterCard second)
	{
		if (first == null || second == null)
		{
			return false;
		}
		
		if (second.PrimaryAIRef.CreatureRef.CreatureType != first.PrimaryAIRef.CreatureRef.CreatureType)
		{
			return false;
		}
		
		if (second.PrimaryAIRef.Class != first.PrimaryAIRef.Class)
		{
			return false;
		}
		
		if (second.MonsterCategory != first.MonsterCategory)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Virtual hook; here it is true when the first drawn card is a monster and the count is
	/// non-zero.
	/// </summary>
	protected virtual bool DrawAsSet(DrawCardInfo a_firstDrawCardInfo)
	{
		return m_num != 0 && a_firstDrawCardInfo != null && a_firstDrawCardInfo.Card != null && a_firstDrawCardInfo.Card is MonsterCard;
	}

	/// <summary>
	/// Only prefab mode is checked: a null array, or the first entry that fails to resolve,
	/// produces a message naming the node and the task.
	/// </summary>
	public override string Validate()
	{
		string result = base.Validate();
		if (m_conditionType.value == CONDITION_TYPE.Prefab)
		{
			if (m_cardPrefabs == null)
			{
				return node == null ? result : (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> m_cardPrefabs is null!'";
			}
			
			for (int i = 0; i < m_cardPrefabs.Length; i++)
			{
				Card cardPrefab = m_cardPrefabs[i] == null ? null : m_cardPrefabs[i].Resolve();
				if (cardPrefab == null)
				{
					return (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> m_cardPrefabs[" + i + "] is null!'";
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Prefab mode yields the keywords of each prefab that resolves; the other mode yields the
	/// card-type keyword plus keywords from the condition, or from each condition of a
	/// ConditionList.
	/// </summary>
	public IEnumerable<Keyword> Keywords
	{
		get
		{
			if (m_conditionType == CONDITION_TYPE.Prefab)
			{
				for (int i = 0; i < m_cardPrefabs.Length; i++)
				{
					Card cardPrefab = m_cardPrefabs[i] == null ? null : m_cardPrefabs[i].Resolve();
		            if (cardPrefab != null)
		            {
						// yield break ends the whole enumeration, so a reentrant request yields
						// nothing; the finally block clears the flag even if the caller stops
						// early.
						if (m_reentrant)
						{
							yield break;
						}
						m_reentrant = true;
						try
						{
							foreach (Keyword key in cardPrefab.Keywords)
							{
								yield return key;
							}
						}
						finally
						{
							m_reentrant = false;
						}
					}
				}
			}
			else
			{
				// Card types without a case here add no keyword.
				switch (m_cardType)
				{
					case CardType.Monster:		yield return Keyword.Monster; break;
					case CardType.Equipment:	yield return Keyword.Equipment; break;
					case CardType.Gain:			yield return Keyword.Gain; break;
					case CardType.Blessing:		yield return Keyword.Blessing; break;
					case CardType.Curse:		yield return Keyword.Curse; break;
					case CardType.Pain:			yield return Keyword.Pain; break;
				}

				if (m_condition != null)
				{
					ConditionList conditionList = m_condition as ConditionList;

					if (conditionList != null)
					{
						foreach (ConditionTask condition in conditionList.conditions)
						{
							IKeywordOwner keywordOwner = condition as IKeywordOwner;
							if (keywordOwner != null)
							{
								foreach (Keyword key in keywordOwner.Keywords)
								{
									yield return key;
								}
							}
						}
					}
					else
					{
						IKeywordOwner keywordOwner = m_condition as IKeywordOwner;
						if (keywordOwner != null)
						{
							foreach (Keyword key in keywordOwner.Keywords)
							{
								yield return key;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the prefabs that resolve, in order and whatever the condition type; null links and
	/// links that fail to resolve are skipped.
	/// </summary>
	public IEnumerable<Card> GetCards()
	{
		if (m_cardPrefabs != null)
		{
			for (int i = 0; i < m_cardPrefabs.Length; i++)
			{
				Card card = m_cardPrefabs[i] == null ? null : m_cardPrefabs[i].Resolve();
				if (card != null)
				{
					yield return card;		
				}
			}
		}
	}
}
