/*
 * Unequips a modifier card through PlayerModifiers.Unequip and ends in its callback. Only a card
 * that is not a ModifierCard ends the task immediately. There is no equipped-state check, so the
 * callback alone finishes the task.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Unequip Modifier")]
public class UnequipModifierTask : ActionTaskCard
{
	public UnequipModifierTask()
	{
	}

	protected override string info
	{
		get
		{
			return "Unequip " + this.agentInfo + " (Modifier Card)";
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		ModifierCard modifierCard = base.Card as ModifierCard;
		if (modifierCard == null)
		{
			base.EndAction();
			return;
		}
		PlayerModifiers.Unequip(modifierCard, null, new Action<Card, CardContainer>(this.OnUnequip));
	}

	private void OnUnequip(Card a_card, CardContainer a_container)
	{
		base.EndAction();
	}
}
