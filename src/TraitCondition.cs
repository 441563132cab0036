/*
 * Visibility conditions that traits test against a card. The base condition always passes.
 * Subclasses test how many challenges the profile has completed, whether the player's deck or
 * loadout holds a card, or whether a card's token or shard has already been obtained. Those that
 * look at a card use either the card being checked or a linked card, depending on
 * m_useOwnerAsCard.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentera.Data;

public class TraitCondition : ScriptableObject
{
	[SerializeField] protected bool m_useOwnerAsCard = false;

	//-------------------------------------
	public virtual bool Validate(Card a_card)
	{
		return true;
	}
}

[CreateAssetMenu(fileName = "TraitCondition_NumChallenges", menuName = "Fentera/Traits/Conditions/Num Completed Challenges")]
public class TraitCondition_NumChallenges : TraitCondition
{
	[SerializeField] private int m_numChallenges;
	[SerializeField] private bool m_hideWhenMet;
	
	//-------------------------------------
	public override bool Validate(Card a_card)
	{
		// Without a profile the condition fails, whatever m_hideWhenMet says.
		if (ProfileManager.Instance == null || ProfileManager.Instance.Profile == null)
		{
			return false;
		}

		List<ChallengeData> challengeData = ProfileManager.Instance.Profile.ChallengeData;
		bool condition = HasMetTarget(challengeData, m_numChallenges);
		// m_hideWhenMet inverts the result, so the trait stays shown only until the target is
		// reached.
		return m_hideWhenMet ? !condition : condition;
	}

	private bool HasMetTarget(List<ChallengeData> a_challengeData, int a_target)
	{
		foreach (ChallengeData challengeData in a_challengeData)
		{
			// Counts challenges completed at least once and returns as soon as the target is
			// reached. For example, a target of 2 with completion counts 3, 0, 1 passes at the
			// third entry. A target of zero or less still needs one completed challenge.
			if (challengeData.TimesCompleted > 0)
			{
				a_target--;
				if (a_target <= 0)
				{
					return true;
				}
			}
		}

		return false;
	}
}

//-------------------------------------
[CreateAssetMenu(fileName = "TraitCondition_PlayerHasCard", menuName = "Fentera/Traits/Conditions/Player Has Card")]
public class TraitCondition_PlayerHasCard : TraitCondition
{
	[SerializeField] private CardLink m_cardLink = null;
	[SerializeField] private bool m_playerHasCard;
	
	//-------------------------------------
	public override bool Validate(Card a_card)
	{
		Card forCard = a_card;
		if (!m_useOwnerAsCard)
		{
			forCard = m_cardLink.Resolve();
		}

		if (forCard == null || Player.Instance == null || Player.Instance.DeckCardSet == null)
		{
			return false;
		}

		// Matches by card ID in either the deck or the loadout, then compares that with the
		// expected presence.
		bool playerHasCard = Player.Instance.DeckCardSet.Cards.Exists(c => c.CardData.Id == forCard.CardData.Id) 
							 || Player.Instance.LoadoutCardSet.Cards.Exists(c => c.CardData.Id == forCard.CardData.Id);
		return playerHasCard == m_playerHasCard;
	}
}

//-------------------------------------
[CreateAssetMenu(fileName = "TraitCondition_PlayerHasToken", menuName = "Fentera/Traits/Conditions/Player Has Token or Shard")]
public class TraitCondition_Token : TraitCondition
{
	[SerializeField] private CardLink m_cardLink = null;
	[SerializeField] private bool m_playerHasTokenOrShard = false;
	
	//-------------------------------------
	public override bool Validate(Card a_card)
	{
		Card selectedCard = a_card;
		if (!m_useOwnerAsCard)
		{
			selectedCard = m_cardLink.Resolve();
		}

		if (selectedCard == null || ProfileManager.Instance == null)
		{
			return false;
		}

		if (selectedCard.TokenOwner != null)
		{
			// Having the token is read as the inverse of CanGiveTokens. With
			// m_playerHasTokenOrShard true, the condition passes whenever the token cannot be
			// given, which also covers an owner without rewards.
			bool givenCanGive = TokenOwner.CanGiveTokens(selectedCard.TokenOwner, ProfileManager.Instance.Profile);
			return givenCanGive == !m_playerHasTokenOrShard;
		}

		if (selectedCard.ShardType != null)
		{
			bool givenCanGive = ShardManager.CanGiveShard(selectedCard, ProfileManager.Instance.Profile);
			return givenCanGive == !m_playerHasTokenOrShard;
		}

		// A card with neither a token owner nor a shard type always fails.
		return false;
	}
}
