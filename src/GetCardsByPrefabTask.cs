/*
 * Specialises the draw loop of GetCardsTask so that each draw targets one chosen prefab.
 * PrepareDraw picks that prefab, either the first or a random one, from a single link or from a
 * list. CheckConditions then accepts only cards whose data id matches it, and GetBackupCard can
 * create a new card from it when none is found. m_usedPrefabs is cleared in Init and lets
 * exhaustive mode skip list prefabs already picked. GetCards and Keywords expose the prefabs and
 * their keywords.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Name("Get Card(s) By Prefab")]
[Category("Card")]
public class GetCardsByPrefabTask : GetCardsTask, ICardHolder, IKeywordOwner
{
	/// <summary>
	/// Chooses whether PrepareDraw, Keywords and the summary use m_cardPrefab alone or pick from
	/// m_cardPrefabList.
	/// </summary>
	public enum SourceType
	{
		Prefab,
		PrefabList
	}

	#region Fields

	[SerializeField, HideInInspector]
	public SourceType m_sourceType;

	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_cardPrefab = new BBParameter<CardLink>();

	[SerializeField, HideInInspector]
	public BBParameter<List<CardLink>> m_cardPrefabList = new BBParameter<List<CardLink>>();

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_random = new BBParameter<bool>(true);

	/// <summary>
	/// Applies only to the list source: a prefab already picked since Init is left out of later
	/// draws.
	/// </summary>
	[SerializeField, HideInInspector]
	public BBParameter<bool> m_exhaustive = new BBParameter<bool>(true);

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_createBackup = new BBParameter<bool>(true);

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_backupIsTransient = new BBParameter<bool>(true);

	/// <summary>
	/// Prefabs picked since Init, compared by reference.
	/// </summary>
	private List<Card> m_usedPrefabs = new List<Card>();
	/// <summary>
	/// Prefab picked by the latest PrepareDraw, or null when none was eligible; CardType and
	/// CheckConditions dereference it.
	/// </summary>
	private Card m_nextCardPrefab;
	/// <summary>
	/// Set while a prefab's keywords are being enumerated, so a nested Keywords enumeration on this
	/// task yields nothing instead of recursing.
	/// </summary>
	private bool m_reentrant;

	#endregion

	protected override CardType CardType
	{
		get { return m_nextCardPrefab.CardType; }
	}

	protected override bool IncludeFallback
	{
		get { return false; }
	}

	protected override string info
	{
		get
		{
			string info = base.info;
			if (m_sourceType == SourceType.Prefab)
			{
				info += "\n" + m_cardPrefab;
			}
			else if (m_sourceType == SourceType.PrefabList)
			{
				if (m_cardPrefabList.useBlackboard)
				{
					info += "\n" + m_cardPrefabList;
				}
				else if (m_cardPrefabList.value != null)
				{
					for (int i = 0; i < m_cardPrefabList.value.Count; i++)
					{
						CardLink cardLink = m_cardPrefabList.value[i];
						if (cardLink != null)
						{
							info += "\n" + cardLink;
						}
						else
						{
							info += "\nNULL";
						}
					}
				}
			}

			return info;
		}
	}

	protected override bool CheckConditions(Card a_card, List<Card> a_usedCards)
	{
		if (!base.CheckConditions(a_card, a_usedCards))
		{
			return false;
		}

		// Rejects cards of other prefabs by comparing data ids, so every instance of the chosen
		// prefab matches.
		if (a_card.CardData.Id != m_nextCardPrefab.CardData.Id)
		{
			return false;
		}

		return true;
	}

	protected override void Init(List<Card> a_usedCards)
	{
		base.Init(a_usedCards);
		m_usedPrefabs.Clear();
	}

	protected override bool PrepareDraw()
	{
		m_nextCardPrefab = null;
		var prefabs = new List<Card>();
		if (m_sourceType == SourceType.Prefab)
		{
			if (m_cardPrefab.value != null)
			{
				Card card = m_cardPrefab.value.Resolve();
				if (card != null)
				{
					prefabs.Add(card);
				}
			}
		}
		else if (m_sourceType == SourceType.PrefabList)
		{
			for (int i = 0; i < m_cardPrefabList.value.Count; i++)
			{
				CardLink cardLink = m_cardPrefabList.value[i];
				if (cardLink != null)
				{
					Card card = cardLink.Resolve();
					if (card != null)
					{
						// Example: the list is [A, B] and exhaustive is on. The first draw picks A
						// and the second sees only B. The third finds no prefab, returns false and
						// ends the loop.
						var exhaust = m_exhaustive.value && m_usedPrefabs.ContainsRef(card);
						if (!exhaust)
						{
							prefabs.Add(card);
						}
					}
				}
			}
		}

		if (prefabs.Count > 0)
		{
			int nextIndex = 0;
			if (m_random.value)
			{
				nextIndex = UnityEngine.Random.Range(0, prefabs.Count);
			}

			m_nextCardPrefab = prefabs[nextIndex];
			// Recorded as used even if no card is then found or created for it.
			m_usedPrefabs.Add(m_nextCardPrefab);
		}

		if (m_nextCardPrefab == null)
		{
			return false;
		}
		return base.PrepareDraw();
	}

	protected override Card GetBackupCard()
	{
		if (m_createBackup.value)
		{
			// The backup is created in the agent's backup container for the prefab's card type;
			// with no container, no backup is made.
			var backupContainer = agentObject.GetBackupContainer(m_nextCardPrefab.CardType);
			if (backupContainer != null)
			{
				var backupCard = Card.Create(m_nextCardPrefab, backupContainer);
				backupCard.CardData.InstantiatedOnDemand = m_backupIsTransient.value;

				// Only encounter cards receive the mark inherited from the owning system.
				var inheritedCardMark = CardMark.GetInheritedMark(this.ownerSystem);
				if (inheritedCardMark != null && backupCard is EncounterCard)
				{
					backupCard.SetMark(inheritedCardMark);
				}

				return backupCard;
			}
		}

		return null;
	}

	public override string Validate()
	{
		var error = base.Validate();
		// Its own checks take precedence: the base error is returned only when both prefab checks
		// pass.
		if (m_cardPrefab.isNone && m_cardPrefabList.isNone) 
		{
			return (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> no card prefab/s specified'";
		}
		if (m_cardPrefabList.value != null)
		{
			for (int i = 0; i < m_cardPrefabList.value.Count; i++)
			{
				CardLink cardLink = m_cardPrefabList.value[i];
				if (cardLink == null || cardLink.Resolve() == null)
				{
					return (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> m_cardPrefabList[" + i + "] is null'";
				}
			}
		}
		return error;
	}

	public IEnumerable<Card> GetCards()
	{
		// Yields from both the single link and the list, whatever m_sourceType is.
		if (m_cardPrefab.value != null && !m_cardPrefab.value.IsNull)
		{
			var card = m_cardPrefab.value.Resolve();
			if (card != null)
			{
				yield return card;
			}
		}

		if (m_cardPrefabList.value != null)
		{
			for (int i = 0; i < m_cardPrefabList.value.Count; i++)
			{
				var card = m_cardPrefabList.value[i].Resolve();
				if (card != null)
				{
					yield return card;
				}
			}
		}
	}

	public IEnumerable<Keyword> Keywords
	{
		get
		{
			if (m_sourceType == SourceType.Prefab)
			{
				if (m_cardPrefab.value != null)
				{
					var cardPrefab = m_cardPrefab.value.Resolve();
					if (cardPrefab != null)
					{
						if (m_reentrant)
						{
							yield break;
						}

						m_reentrant = true;
						try
						{
							foreach (var keyword in cardPrefab.Keywords)
							{
								yield return keyword;
							}
						}
						finally
						{
							// The finally block also runs when the caller disposes the enumerator
							// early, so the flag is cleared then too.
							m_reentrant = false;
						}
					}
				}
			}
			else if (m_sourceType == SourceType.PrefabList)
			{
				if (m_cardPrefabList.value != null)
				{
					for (int i = 0; i < m_cardPrefabList.value.Count; i++)
					{
						var cardLink = m_cardPrefabList.value[i];
						if (cardLink != null)
						{
							var cardPrefab = cardLink.Resolve();
							if (cardPrefab != null)
							{
								// A detected nested enumeration ends the whole enumeration, not
								// just the current prefab.
								if (m_reentrant)
								{
									yield break;
								}

								m_reentrant = true;
								try
								{
									foreach (var keyword in cardPrefab.Keywords)
									{
										yield return keyword;
									}
								}
								finally
								{
									m_reentrant = false;
								}
							}
						}
					}
				}
			}
		}
	}
}
