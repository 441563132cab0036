using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Contains level decks that override base level deck. This is only needed until we can save custom encounters to the base deck of a level.
/// </summary>
public class DungeonLevelDecksConfig : MonoBehaviour, ICardHolderProxy
{
	[SerializeField]
	private List<DungeonLevelDeck> m_decks = new List<DungeonLevelDeck>();

	public List<DungeonLevelDeck> Decks
	{
		get { return m_decks; }
	}

	#region ICardHolderProxy

	public IEnumerable<ICardHolder> GetCardHolders()
	{
		// Indexing re-reads Count on every step, so entries added to Decks during iteration are
		// still visited.
		for (int i = 0; i < Decks.Count; i++)
		{
			yield return Decks[i];
		}
	}

	/// <summary>
	/// Holds no nested proxies, so traversal stops at these level decks.
	/// </summary>
	public IEnumerable<ICardHolderProxy> GetCardHolderProxies()
	{
		yield break;
	}

	#endregion
}
