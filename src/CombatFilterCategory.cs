/*
 * Passes when the container's category flags share at least one bit with m_categories. With no
 * container it fails, so the two-Targetable DoCheck overload never passes this filter.
 */
using UnityEngine;

public class CombatFilterCategory : CombatFilter
{
	[SerializeField]
	[HideInInspector]
	private CombatCategory m_categories;

	public CombatCategory Categories
	{
		get
		{
			return m_categories;
		}
		set
		{
			m_categories = value;
		}
	}

	public CombatFilterCategory()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_container == null)
		{
			return false;
		}
		return (a_container.Category & m_categories) != 0;
	}
}
