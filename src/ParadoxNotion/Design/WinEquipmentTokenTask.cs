/*
 * Graph action that awards a token from the player's equipped item or companion matching the
 * task's card. A coroutine finds the player's card with the same CardData id and checks
 * TokenOwner.CanGiveTokens against the profile. If allowed, it falls back to reserve equipment,
 * then waits for TokenManager to award the token before ending the action.
 */
using System.Collections;
using UnityEngine;

namespace ParadoxNotion.Design
{
	[Category("Tokens"), Name("Win Equipped Token")]
    public class WinEquipmentTokenTask : ActionTaskCard
	{
		[SerializeField, HideInInspector]
		public bool					m_allowReserved;

		protected override string info
		{
			get 
			{
				var result = base.info;
				
				if ( m_allowReserved )
				{
					result += "\n<b>Allow Reserved</b>";
				}
				
				return result;
			}
		}
	
		protected override void OnExecute()
		{
			base.OnExecute();
			var card = Card;

			if (card == null)
			{
				EndAction();
			}
			
			StartCoroutine(WinTokenBet(card));
		}

		private IEnumerator WinTokenBet(Card a_Card)
		{
			bool canWinToken = false;

			if (a_Card is EquipmentCard || a_Card is CompanionCard)
			{
				var equippedCard = GetEquippedCard(a_Card);
				
				if (equippedCard != null && equippedCard.TokenOwner != null)
				{
					canWinToken = TokenOwner.CanGiveTokens(equippedCard.TokenOwner, ProfileManager.Instance.Profile);
				}

				// The reserve is checked only when the equipped card cannot give a token; for
				// companions GetReservedCard returns null.
				if (m_allowReserved && !canWinToken)
				{
					equippedCard = GetReservedCard(a_Card);
					
					if (equippedCard != null && equippedCard.TokenOwner != null)
					{
						canWinToken = TokenOwner.CanGiveTokens(equippedCard.TokenOwner, ProfileManager.Instance.Profile);
					}
				}

				if (canWinToken)
				{
					// EndAction runs only after the award coroutine finishes.
					yield return StartCoroutine(TokenManager.Instance.WinEquippedToken(equippedCard));
				}
			}

			EndAction();
		}

		/// <summary>
		/// Returns the first equipped equipment card whose CardData id matches, or the companion
		/// when ids match; null otherwise.
		/// </summary>
		private Card GetEquippedCard(Card a_card)
		{
			string id = a_card.CardData.Id;
			
			if (a_card is EquipmentCard)
			{
				foreach (EquipmentCard equip in Player.Instance.InventoryData.EquippedCards)
				{
					if (equip.CardData.Id == id)
					{
						return equip;
					}
				}
			}
			else if (a_card is CompanionCard)
			{
				var companion = Player.Instance.CompanionCard;

				if (companion != null && companion.CardData.Id == id)
				{
					return companion;
				}
			}

			return null;
		}
		
		private Card GetReservedCard(Card a_card)
		{
			string id = a_card.CardData.Id;
			
			if (a_card is EquipmentCard)
			{
				foreach (EquipmentCard equip in Player.Instance.InventoryData.Reserve)
				{
					if (equip.CardData.Id == id)
					{
						return equip;
					}
				}
			}

			return null;
		}
	}
}
