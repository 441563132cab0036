/*
 * Decides whether an effect came from the equipment this filter sits under. Start finds that
 * Equipment above the parent transform, and Check climbs to the effect's top container. It accepts
 * the equipment itself, or effects matching the equipment's kind: tiered or counter attacks and
 * abilities for a weapon, stun attacks for a shield, and artifact-category effects for an
 * artifact.
 */
using UnityEngine;

public class CombatFilterFromEquipment : CombatFilter
{
	private Equipment m_equipment;

	public CombatFilterFromEquipment()
		: base()
	{
	}

	private void Start()
	{
		m_equipment = ObjectUtils.GetParent<Equipment>(base.transform.parent);
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		ICombatEffectContainer topContainer = CombatUtils.GetTopContainer(a_container);
		if (ReferenceEquals(topContainer, m_equipment))
		{
			return true;
		}
		// Branches on the runtime subclass of the equipment; any other kind falls through to
		// false.
		if (m_equipment is Weapon)
		{
			if (topContainer is PlayerCombatAttack)
			{
				PlayerCombatAttack playerCombatAttack = topContainer as PlayerCombatAttack;
				// A weapon attack counts when it has a tier or its parent carries a
				// PlayerCombatCounter.
				return playerCombatAttack.Tier != null || playerCombatAttack.transform.parent.GetComponent<PlayerCombatCounter>() != null;
			}
			if (topContainer.Category == CombatCategory.Ability)
			{
				return true;
			}
		}
		else if (m_equipment is Shield)
		{
			if (topContainer is PlayerCombatAttack)
			{
				PlayerCombatAttack playerCombatAttack = topContainer as PlayerCombatAttack;
				return PlayerController.Instance.Combat.IsStunAttack(playerCombatAttack);
			}
		}
		else if (m_equipment is Artifact && topContainer.Category == CombatCategory.Artifact)
		{
			return true;
		}
		return false;
	}
}
