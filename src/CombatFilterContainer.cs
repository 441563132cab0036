/*
 * Passes only when the container being checked is, by reference, the ICombatEffectContainer
 * component on the configured GameObject.
 */
using UnityEngine;

public class CombatFilterContainer : CombatFilter
{
	[SerializeField]
	private GameObject m_container;

	public CombatFilterContainer()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		return object.ReferenceEquals(a_container, m_container.GetComponent<ICombatEffectContainer>());
	}
}
