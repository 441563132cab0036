/*
 * Plays named effects on the animated prop of the card that owns this effect: m_applyEffect on
 * Apply and m_revertEffect on Revert. Nothing plays when no card or card template is found.
 */
using UnityEngine;

public class CombatEffectCardEffect : CombatEffect
{
	[SerializeField]
	private string m_applyEffect;

	[SerializeField]
	private string m_revertEffect;

	/// <summary>
	/// Tries an Equipment parent's Card first, then a Modifier parent whose Owner is a Card;
	/// otherwise logs an error and returns null, on every access.
	/// </summary>
	private Card Card
	{
		get
		{
			Equipment parent = ObjectUtils.GetParent<Equipment>(base.transform.parent);
			if (parent != null)
			{
				return parent.Card;
			}
			Modifier parent2 = ObjectUtils.GetParent<Modifier>(base.transform.parent);
			if (parent2 != null)
			{
				Card card = parent2.Owner as Card;
				if (card != null)
				{
					return card;
				}
			}
			Debug.LogError("Could not find card for effect " + base.name, this);
			return null;
		}
	}

	protected override void Apply(ApplyContext a_context)
	{
		Card card = Card;
		if (!(card != null))
		{
			return;
		}
		CardTemplate cardTemplate = card.CardTemplate;
		if (cardTemplate != null)
		{
			cardTemplate.AnimatedProp.TriggerEffect(m_applyEffect);
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		Card card = Card;
		if (!(card != null))
		{
			return;
		}
		CardTemplate cardTemplate = card.CardTemplate;
		if (cardTemplate != null)
		{
			cardTemplate.AnimatedProp.TriggerEffect(m_revertEffect);
		}
	}

	public override string ToString()
	{
		return "Destroys the target";
	}
}
