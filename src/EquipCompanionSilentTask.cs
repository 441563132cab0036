/*
 * Equips the task's companion card through PlayerCompanion.Equip and ends when the equip callback
 * fires; with no card it ends at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

#pragma warning disable 0649

[Name("Equip Companion (Silent)")]
[Category("Companions")]
public class EquipCompanionSilentTask : ActionTaskCompanionCard
{
	[SerializeField]
	[HideInInspector]
	private BBParameter<bool> m_instant = new BBParameter<bool>(false);

	/// <summary>
	/// Deal duration handed to the equip call: zero seconds when instant is set, otherwise half a
	/// second.
	/// </summary>
	private float DealDuration
	{
		get
		{
			return m_instant ? 0f : 0.5f;
		}
	}

	protected override void OnExecute()
	{
		CompanionCard newCard = Card;
		if (newCard != null)
		{
			CompanionCard oldCard = Player.Instance.CompanionCard;
			PlayerCompanion.Equip(newCard, OnEquip, DealDuration);
		}
		else
		{
			OnEquip(null, null);
		}
	}

	private void OnEquip(Card a_card, CardContainer a_container)
	{
		EndAction();
	}
}
