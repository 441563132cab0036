/*
 * Unequips the companion card only when the card exists and is currently equipped, passing null as
 * the second argument to PlayerCompanion.Unequip. The task ends in the unequip callback, or
 * immediately when there is nothing to unequip.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Companions")]
[Name("Unequip Companion (Silent)")]
public class UnequipCompanionSilentTask : ActionTaskCompanionCard
{
	public UnequipCompanionSilentTask()
	{
	}

	protected override string info
	{
		get
		{
			return string.Format("Unequip {0} (Silent)", this.agentInfo);
		}
	}

	protected override void OnExecute()
	{
		CompanionCard card = base.Card;
		if (card != null && card.IsEquipped)
		{
			PlayerCompanion.Unequip(card, null, new Action<Card, CardContainer>(this.OnUnequip));
		}
		else
		{
			this.OnUnequip(null, null);
		}
	}

	private void OnUnequip(Card a_card, CardContainer a_container)
	{
		base.EndAction();
	}
}
