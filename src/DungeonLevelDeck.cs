/*
 * Serializable list of encounter card links tagged with a level index, served as a card holder.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[Serializable]
public class DungeonLevelDeck : ICardHolder
{
	[SerializeField]
	private int m_levelIndex = 0;
	
	[SerializeField, AssetLinkType(typeof(EncounterCard))]
	private List<CardLink> m_cards = new List<CardLink>();

	public int LevelIndex
	{
		get { return m_levelIndex; }
	}

	#region ICardHolder

	public IEnumerable<Card> GetCards()
	{
		for (int i = 0; i < m_cards.Count; i++)
		{
			// Each link is resolved as the enumeration reaches it, so every pass over GetCards
			// resolves the links again.
			yield return m_cards[i].Resolve();
		}
	}

	#endregion
}
