/*
 * True whenever the player has the chosen source item and that source is not disabled, whatever
 * the ability's CanUse says. It is false without a player. An unknown source throws.
 */
using UnityEngine;

public class ConditionAbilityFail : Condition
{
	public enum Source
	{
		Weapon,
		Artifact,
	}

	[SerializeField] private Source m_source;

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
				throw new System.NotSupportedException();
		}

		if (ability == null)
		{
			return false;
		}
		
		return true;
	}
}
