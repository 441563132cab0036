/*
 * Passes when the player's equipped weapon has handedness flags sharing a bit with m_handedness.
 * Null entities, entities without a PlayerController and players with no weapon fail.
 */
using UnityEngine;

public class CombatFilterHandedness : CombatFilter
{
	[SerializeField]
	[EnumFlag]
	private Handedness m_handedness;

	public CombatFilterHandedness()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		PlayerController component = a_targetable.GetComponent<PlayerController>();
		if (component == null)
		{
			return false;
		}
		Weapon weapon = component.Inventory.Weapon;
		if (weapon == null)
		{
			return false;
		}
		return (weapon.Ref.Handedness & m_handedness) != 0;
	}
}
