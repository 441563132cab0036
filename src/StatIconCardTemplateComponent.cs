/*
 * Sets the sprite to a stat card's icon name; other card types leave the sprite unchanged.
 */
using UnityEngine;

public class StatIconCardTemplateComponent : CardTemplateComponent
{
	[SerializeField]
	private UISprite m_sprite = null;

	public override void SetCard(Card a_card)
	{
		StatCard statCard = a_card as StatCard;
		if (statCard != null)
		{
			m_sprite.spriteName = statCard.IconName;
		}
	}
}
