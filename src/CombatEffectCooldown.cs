/*
 * Adjusts the remaining cooldown of a player target's weapon ability, artifact ability or both,
 * picked by the bits in m_categories. Each chosen ability gets m_time added either to its cooldown
 * percentage or to its cooldown time.
 */
using UnityEngine;

public class CombatEffectCooldown : CombatEffect
{
	/// <summary>
	/// Values are single bits tested with &amp;, so a stored value of 3 selects both weapon and
	/// artifact.
	/// </summary>
	public enum Category
	{
		Weapon = 1,
		Artifact = 2
	}

	[SerializeField]
	[HideInInspector]
	private Category m_categories;

	[SerializeField]
	private float m_time;

	[SerializeField]
	private bool m_isRatio;

	public Category Categories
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

	protected override void Apply(ApplyContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		PlayerController playerController = a_context.Target.Targetable.GetComponent<PlayerController>();
		if (!(playerController != null))
		{
			return;
		}
		if ((m_categories & Category.Weapon) != 0)
		{
			Weapon weapon = playerController.Inventory.Weapon;
			if (weapon != null)
			{
				Ability weaponAbility = weapon.GetComponent<Ability>();
				if (weaponAbility != null)
				{
					UpdateCooldown(weaponAbility);
				}
			}
		}
		if ((m_categories & Category.Artifact) == 0)
		{
			return;
		}
		Artifact artifact = playerController.Inventory.Artifact;
		if (artifact != null)
		{
			Ability artifactAbility = artifact.GetComponent<Ability>();
			if (artifactAbility != null)
			{
				UpdateCooldown(artifactAbility);
			}
		}
	}

	private void UpdateCooldown(Ability a_ability)
	{
		// m_isRatio selects the percentage field; a negative m_time lowers the value instead of
		// raising it.
		if (m_isRatio)
		{
			a_ability.CooldownPercent += m_time;
		}
		else
		{
			a_ability.CooldownTime += m_time;
		}
	}

	public override string ToString()
	{
		return "Adjusts the remaining cooldown time of the target's abilities";
	}
}
