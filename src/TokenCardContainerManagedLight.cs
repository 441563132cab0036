/*
 * Narrows the card-container light so that it also needs the top card's token or reward flags to
 * match a configured value before it shows or replays pending values.
 */
using UnityEngine;

public class TokenCardContainerManagedLight : CardContainerManagedLight
{
	[SerializeField]
	private bool m_OnIfTrue;

	public override bool CanShow
	{
		get
		{
			return base.CanShow && this.ValidateCondition();
		}
	}

	protected override void HandleOnCardArrivedEvent(Card a_card)
	{
		if ((this.IsOn && (this.m_cardContainer.Cards.Count > 0)) && this.ValidateCondition())
		{
			base.ApplyPending();
		}
	}

	/// <summary>
	/// An empty container fails; a challenge card passes if either flag matches m_OnIfTrue, and any
	/// other card passes only by its token flag.
	/// </summary>
	private bool ValidateCondition()
	{
		Card topCard = this.m_cardContainer.TopCard;
		if (topCard != null)
		{
			if (topCard is ChallengeCard)
			{
				ChallengeCard challengeCard = topCard as ChallengeCard;
				bool rewardsMatch = challengeCard.CanGiveRewards == this.m_OnIfTrue;
				bool tokensMatch = challengeCard.CanGiveTokens == this.m_OnIfTrue;
				return (tokensMatch || rewardsMatch);
			}
			return (topCard.CanGiveTokens == this.m_OnIfTrue);
		}
		return false;
	}
}
