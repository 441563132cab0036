/*
 * Looks up an appearance link for a card type and rarity in a table of bindings configured in the
 * inspector.
 */
using UnityEngine;

public class CardManagerRarityAppearances : MonoBehaviour
{
	[System.Serializable]
	public class Binding
	{
		public CardType CardType;

		public Card.RarityAppearanceLink[] RarityAppearanceLinks;
	}

	[SerializeField]
	private Binding[] m_bindings;

	/// <summary>
	/// Scans linearly, so the first binding with that type and the first link with that rarity win,
	/// and later duplicates are ignored. Every binding for the type is searched before null is
	/// returned.
	/// </summary>
	public CardAppearanceLink GetAppearanceLink(CardType a_cardType, CardRarity a_rarity)
	{
		for (int i = 0; i < m_bindings.Length; i++)
		{
			Binding binding = m_bindings[i];
			if (binding.CardType == a_cardType)
			{
				for (int j = 0; j < binding.RarityAppearanceLinks.Length; j++)
				{
					Card.RarityAppearanceLink rarityAppearanceLink = binding.RarityAppearanceLinks[j];
					if (rarityAppearanceLink.rarity == a_rarity)
					{
						return rarityAppearanceLink.link;
					}
				}
			}
		}
		return null;
	}
}
