/*
 * Passes when the creature type flags of the entity's Controller share at least one bit with
 * m_creatures. Null entities and entities without a Controller fail.
 */
using UnityEngine;

public class CombatFilterCreature : CombatFilter
{
	[SerializeField]
	[HideInInspector]
	private CreatureType m_creatures;

	public CreatureType Creatures
	{
		get
		{
			return m_creatures;
		}
		set
		{
			m_creatures = value;
		}
	}

	public CombatFilterCreature()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		Controller component = a_targetable.GetComponent<Controller>();
		if (component == null)
		{
			return false;
		}
		// With an empty m_creatures mask no entity can pass.
		return (component.CreatureType & m_creatures) != 0;
	}
}
