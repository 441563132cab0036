/*
 * Unequips the companion card through PlayerCompanion.Unequip and ends when the callback fires.
 * Unlike the silent variant, it does not check IsEquipped first; only a null card ends the task
 * immediately.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Companions")]
[Name("Unequip Companion")]
public class UnequipCompanionTask : ActionTaskCompanionCard
{
	public UnequipCompanionTask()
	{
	}

	protected override string info
	{
		get
		{
			return string.Format("Unequip {0}", this.agentInfo);
		}
	}

	protected override void OnExecute()
	{
		CompanionCard card = base.Card;
		if (card != null)
		{
			PlayerCompanion.Unequip(card, new Action<Card, CardContainer>(this.OnUnequip));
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
