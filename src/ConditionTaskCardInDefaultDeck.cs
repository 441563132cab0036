using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


[Name( "Card in Default Deck" )]
public class ConditionTaskCardInDefaultDeck : ConditionTask
{
	#region Variables

	/// <summary>
	/// The id to check against
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public CardLink[] m_cards;

	/// <summary>
	/// True if any of the cards can be in the container for true, false if they all need to be in there
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public bool m_any;

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			// Any unresolved link shows the placeholder, so the branches below can read gameObject
			// on every card.
			if ( m_cards == null || m_cards.Length == 0 || m_cards.Resolve().Any( c => c == null ) )
			{
				return "<b>*SPECIFY CARD/S*</b>";
			}
			else if ( m_cards.Length == 1 )
			{
				return m_cards[0].Resolve().gameObject.name + " is in the default container";
			}

			string cardName = string.Empty;
			for ( int i = 0; i < m_cards.Length; i++ )
			{
				Card c = m_cards[i].Resolve();
				cardName += c.gameObject.name + " ";

				if ( i < m_cards.Length - 1 )
				{
					if ( m_any )
					{
						cardName += "or ";
					}
					else
					{
						cardName += "and ";
					}
				}
			}
			return cardName + " are in their default containers";
		}
	}

	/// <summary>
	/// In any-mode it passes on the first card found and fails if none is found. In all-mode it
	/// fails on the first missing card. An empty array gives false for any and true for all.
	/// </summary>
	protected override bool OnCheck()
	{
		for ( int i = 0; i < m_cards.Length; i++ )
		{
			Card card = m_cards[i].Resolve();

			// get the default container for the card
			CardContainer container = DeckManager.Instance.GetDefaultContainer( card.CardType );

			// Cards are matched by CardData.Id, so any instance with the same id counts.
			if ( !container.Cards.Any( c => c.CardData.Id == card.CardData.Id ) )
			{
				if ( !m_any )
				{
					return false;
				}
			}
			else if ( m_any )
			{
				return true;
			}
		}

		return m_any == false;
	}

	#endregion // Properties
}
