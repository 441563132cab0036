/*
 * Keeps a shard model on a card while the card reports a shard appearance, and removes the model
 * otherwise. The component registers with ShardManager in SetCard and unregisters in OnFree. The
 * bet, return and win callbacks all lead to Refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShardCardTemplateComponent : CardTemplateComponent
{
	private Card m_card;

	private Model m_currentShardAppearance;

	public override void SetCard(Card a_card)
	{
		m_card = a_card;
		Refresh(m_card);
		ShardManager.Instance.Add(this);
	}

	protected override void OnFree(Card a_card)
	{
		if ((bool)ShardManager.Instance)
		{
			ShardManager.Instance.Remove(this);
		}
		m_card = null;
		ClearShardModels();
	}

	/// <summary>
	/// Bet and return refresh only when the event's card is this exact instance.
	/// </summary>
	public void OnCardBet(Card a_card)
	{
		if (a_card.CardData.InstanceId == m_card.CardData.InstanceId)
		{
			Refresh(a_card);
		}
	}

	public void OnCardReturn(Card a_card)
	{
		if (a_card.CardData.InstanceId == m_card.CardData.InstanceId)
		{
			Refresh(a_card);
		}
	}

	/// <summary>
	/// Win refreshes for any card and relies on the Id check in Refresh.
	/// </summary>
	public void OnCardWin(Card a_card)
	{
		Refresh(a_card);
	}

	/// <summary>
	/// Another card with the same data Id also passes this check. An existing model is kept, not
	/// replaced, even if the appearance changes.
	/// </summary>
	public void Refresh(Card a_card)
	{
		if (a_card.CardData.Id == m_card.CardData.Id)
		{
			TokenAppearance shardAppearance = a_card.GetShardAppearance();
			if (shardAppearance != null)
			{
				if (m_currentShardAppearance == null)
				{
					// The model hangs from the card model's shard_scale attach node.
					Transform transform = a_card.CardTemplate.AnimatedProp.Model.FindAttachNode("shard_scale");
					m_currentShardAppearance = SpawnShardModel(shardAppearance, a_card, transform);
				}
			}
			else if (m_currentShardAppearance != null)
			{
				ObjectUtils.Destroy(m_currentShardAppearance.gameObject);
				m_currentShardAppearance = null;
			}
		}
	}

	private Model SpawnShardModel(TokenAppearance a_appearance, Card a_card, Transform transformPos)
	{
		Model model = Model.CreateFromPool(a_appearance.ModelPrefab, transformPos, a_card.CardTemplate.AnimatedProp);
		model.Animator.SetTrigger("idle_card");
		return model;
	}

	private void ClearShardModels()
	{
		if (m_currentShardAppearance != null)
		{
			ObjectUtils.Destroy(m_currentShardAppearance.gameObject);
			m_currentShardAppearance = null;
		}
	}
}
