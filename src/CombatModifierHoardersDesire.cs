/*
 * Returns m_baseModifier plus m_offsetPerItem for each reserve item, capped at m_cap. With the
 * defaults this is 0.85 for an empty reserve and reaches 1.5 at 13 items.
 */
using UnityEngine;

public class CombatModifierHoardersDesire : CombatModifier {

	[SerializeField] private float m_baseModifier = 0.85f;
	[SerializeField] private float m_offsetPerItem = 0.05f;
	[SerializeField] private float m_cap = 1.5f;

	protected override float GetValue(Targetable a_targetable) {
		int reserveSize = Player.Instance.InventoryData.Reserve.Count;
		return Mathf.Min(m_cap, m_baseModifier + (m_offsetPerItem * reserveSize));
	}
}
