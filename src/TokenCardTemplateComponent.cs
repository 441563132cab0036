/*
 * Keeps token models on a card in step with whether it can hand out tokens, and registers with
 * TokenManager while it is bound to a card. A challenge card can carry two models, one for the
 * token owner and one for the reward token. Other cards carry at most one model, taken from their
 * token appearance. The bet, return and win callbacks all lead to OnTokenSpriteRefresh.
 */
using UnityEngine;

public class TokenCardTemplateComponent : CardTemplateComponent
{
	private Card m_card;

	private Model m_currentTokenInstance;

	private Model m_challengeTokenInstance;

	public override void SetCard(Card a_card)
	{
		m_card = a_card;
		OnTokenSpriteRefresh(a_card);
		TokenManager.Instance.Add(this);
	}

	protected override void OnFree(Card a_card)
	{
		if ((bool)TokenManager.Instance)
		{
			TokenManager.Instance.Remove(this);
		}
		m_card = null;
		ClearTokenModels();
	}

	/// <summary>
	/// Bet and return refresh only for this exact card instance; win refreshes for any card and
	/// relies on the Id check below.
	/// </summary>
	public void OnCardBet(Card a_card)
	{
		if (a_card.CardData.InstanceId == m_card.CardData.InstanceId)
		{
			OnTokenSpriteRefresh(a_card);
		}
	}

	public void OnCardReturn(Card a_card)
	{
		if (a_card.CardData.InstanceId == m_card.CardData.InstanceId)
		{
			OnTokenSpriteRefresh(a_card);
		}
	}

	public void OnCardWin(Card a_card)
	{
		OnTokenSpriteRefresh(a_card);
	}

	public void OnTokenSpriteRefresh(Card a_card)
	{
		// Another card with the same data Id also passes this check.
		if (a_card.CardData.Id != m_card.CardData.Id)
		{
			return;
		}
		if (a_card is ChallengeCard)
		{
			ChallengeCard challengeCard = a_card as ChallengeCard;
			// The owner's token is shown only while the card can give tokens and TokenManager does
			// not already hold the owner's token instance as pending.
			if (challengeCard.TokenOwner != null && challengeCard.CanGiveTokens && !TokenManager.Instance.PendingChallengeTokens.Contains(challengeCard.TokenOwner.TokenInstance))
			{
				if (m_currentTokenInstance == null)
				{
					Transform tokenScale = a_card.CardTemplate.AnimatedProp.Model.FindAttachNode("token_scale");
					m_currentTokenInstance = SpawnTokenModel(challengeCard.TokenOwner.AppearancePrefab, a_card, tokenScale);
				}
			}
			else if (m_currentTokenInstance != null)
			{
				Object.DestroyImmediate(m_currentTokenInstance.gameObject);
				m_currentTokenInstance = null;
			}
			if (challengeCard.ChallengeRewardToken != null && challengeCard.CanGiveRewards && !TokenManager.Instance.PendingChallengeTokens.Contains(challengeCard.ChallengeRewardToken.TokenInstance))
			{
				if (m_challengeTokenInstance == null)
				{
					// When the owner token is already shown, the reward token goes to the
					// token_scale_silver node; otherwise it takes token_scale.
					Transform rewardTokenScale = a_card.CardTemplate.AnimatedProp.Model.FindAttachNode((!(m_currentTokenInstance != null)) ? "token_scale" : "token_scale_silver");
					m_challengeTokenInstance = SpawnTokenModel(challengeCard.ChallengeRewardToken.AppearancePrefab, a_card, rewardTokenScale);
				}
			}
			else if (m_challengeTokenInstance != null)
			{
				Object.DestroyImmediate(m_challengeTokenInstance.gameObject);
				m_challengeTokenInstance = null;
			}
		}
		else
		{
			TokenAppearance tokenAppearance = a_card.GetTokenAppearance();
			if (tokenAppearance != null)
			{
				if (m_currentTokenInstance == null)
				{
					Transform tokenScale = a_card.CardTemplate.AnimatedProp.Model.FindAttachNode("token_scale");
					m_currentTokenInstance = SpawnTokenModel(tokenAppearance, a_card, tokenScale);
				}
			}
			else if (m_currentTokenInstance != null)
			{
				ObjectUtils.Destroy(m_currentTokenInstance.gameObject);
				m_currentTokenInstance = null;
			}
		}
	}

	private Model SpawnTokenModel(TokenAppearance a_appearance, Card a_card, Transform transformPos)
	{
		Model model = Model.CreateFromPool(a_appearance.ModelPrefab, transformPos, a_card.CardTemplate.AnimatedProp);
		model.Animator.SetTrigger("idle_card");
		return model;
	}

	/// <summary>
	/// Destroys both models and clears the fields, so the next SetCard spawns fresh ones.
	/// </summary>
	private void ClearTokenModels()
	{
		if (m_challengeTokenInstance != null)
		{
			Object.DestroyImmediate(m_challengeTokenInstance.gameObject);
			m_challengeTokenInstance = null;
		}
		if (m_currentTokenInstance != null)
		{
			ObjectUtils.Destroy(m_currentTokenInstance.gameObject);
			m_currentTokenInstance = null;
		}
	}
}
