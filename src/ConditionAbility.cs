/*
 * Checks whether the player's weapon or artifact ability can be used now.
 */
using System;
using UnityEngine;

public class ConditionAbility : Condition
{
	public enum Source
	{
		Weapon,
		Artifact,
	}

	public enum Category
	{
		Self,
		Melee,
		Ranged,
		Thrown,
	}

	[SerializeField] private Source m_source;
	[SerializeField] private Category m_category;
	
	public override bool Check()
	{
		PlayerController player = PlayerController.Instance;
		if (ReferenceEquals(player, null))
		{
			return false;
		}

		Ability ability = null;
		switch (m_source)
		{
			case Source.Weapon:
				Weapon weapon = player.Inventory.Weapon;
				// No ability is taken when the item is missing or its disable counter is nonzero.
				if (!ReferenceEquals(weapon, null) && player.DisableWeaponAbility == 0)
				{
					ability = weapon.Ability;
				}
				break;
			case Source.Artifact:
				Artifact artifact = player.Inventory.Artifact;
				if (!ReferenceEquals(artifact, null) && player.DisableArtifactAbility == 0)
				{
					ability = artifact.Ability;
				}
				break;
			default:
				throw new NotSupportedException();
		}

		// The `as` casts leave null when the ability is not of the chosen category, so a mismatch
		// returns false below. An unknown enum value throws.
		switch (m_category)
		{
			case Category.Self:
				ability = ability as AbilitySelf;
				break;
			case Category.Melee:
				ability = ability as AbilityMelee;
				break;
			case Category.Ranged:
				ability = ability as AbilityRanged;
				break;
			case Category.Thrown:
				ability = ability as AbilityThrown;
				break;
			default:
				throw new NotSupportedException();
		}

		if (ReferenceEquals(ability, null))
		{
			return false;
		}

		if (!ability.CanUse)
		{
			return false;
		}

		return true;
	}
}
