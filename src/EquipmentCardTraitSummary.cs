/*
 * A hover summary that also passes the attached card to an equipment stat display.
 */
using UnityEngine;

public class EquipmentCardTraitSummary : HoverCardTraitSummary
{
	[Header("Equipment Values")]
	[SerializeField]
	private EquipmentStatDisplay m_EquipmentStatDisplay;

	protected override void OnAttach(Card a_card)
	{
		base.OnAttach(a_card);
		m_EquipmentStatDisplay.AttachCard(a_card);
	}
}
