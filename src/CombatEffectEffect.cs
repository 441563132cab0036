/*
 * Triggers a named visual effect: an effect set from one entity, optionally one of a player's
 * equipped items, is played on the model of another. Apply picks the blocked or normal effect
 * name, Revert the revert name; both give up quietly on an empty name, a missing effect set or a
 * missing model, and may append the container's hit suffix.
 */
using UnityEngine;

public class CombatEffectEffect : CombatEffect
{
	public string ApplyEffect
	{
		get
		{
			return m_applyEffect;
		}
	}

	/// <summary>
	/// Chooses whose objects are used: the hit target, the base class's Source, or this effect's
	/// own container.
	/// </summary>
	public enum Entity
	{
		Target,
		Source,
		Self
	}

	/// <summary>
	/// Shares its name with the global Equipment type, which is why the inventory lookups below
	/// spell out global::Equipment.
	/// </summary>
	public enum Equipment
	{
		None,
		Weapon,
		Shield,
		Armour,
		Artifact
	}

	[SerializeField]
	private string m_applyEffect;

	[SerializeField]
	private string m_revertEffect;

	[SerializeField]
	private string m_blockedEffect;

	[SerializeField]
	private Entity m_sourceEntity;

	[SerializeField]
	private Equipment m_sourceEquipment;

	[SerializeField]
	private Entity m_targetEntity;

	[SerializeField]
	private Equipment m_targetEquipment;

	[SerializeField]
	private bool m_useHitSuffix;

	/// <summary>
	/// Self returns the container's model at once and ignores a_equipment. For a player with a slot
	/// chosen, the equipped item's model is used; an empty slot or a non-player falls back to the
	/// entity's own model via ModelUtils.
	/// </summary>
	private Model GetEntityModel(Entity a_entity, Equipment a_equipment, Targetable a_target)
	{
		Targetable targetable = null;
		switch (a_entity)
		{
		default:
			return null;
		case Entity.Target:
			targetable = a_target;
			break;
		case Entity.Source:
			targetable = Source;
			break;
		case Entity.Self:
			return base.Container.Model;
		}
		if (targetable != null)
		{
			PlayerController playerController = targetable.GetComponent<PlayerController>();
			if (playerController != null && a_equipment != Equipment.None)
			{
				global::Equipment equipment = null;
				switch (a_equipment)
				{
				case Equipment.Weapon:
					equipment = playerController.Inventory.Weapon;
					break;
				case Equipment.Shield:
					equipment = playerController.Inventory.Shield;
					break;
				case Equipment.Armour:
					equipment = playerController.Inventory.Armour;
					break;
				case Equipment.Artifact:
					equipment = playerController.Inventory.Artifact;
					break;
				}
				if (equipment != null)
				{
					return equipment.Model;
				}
			}
			return ModelUtils.GetModel(targetable);
		}
		return null;
	}

	/// <summary>
	/// Mirrors GetEntityModel, but an empty equipment slot returns null instead of falling back, so
	/// Apply and Revert then do nothing.
	/// </summary>
	private EffectSet GetEntityEffectSet(Entity a_entity, Equipment a_equipment, Targetable a_target)
	{
		Targetable targetable = null;
		switch (a_entity)
		{
		default:
			return null;
		case Entity.Target:
			targetable = a_target;
			break;
		case Entity.Source:
			targetable = Source;
			break;
		case Entity.Self:
			return base.Container.EffectSet;
		}
		if (targetable != null)
		{
			PlayerController playerController = targetable.GetComponent<PlayerController>();
			if (playerController != null && a_equipment != Equipment.None)
			{
				global::Equipment equipment = null;
				switch (a_equipment)
				{
				case Equipment.Weapon:
					equipment = playerController.Inventory.Weapon;
					break;
				case Equipment.Shield:
					equipment = playerController.Inventory.Shield;
					break;
				case Equipment.Armour:
					equipment = playerController.Inventory.Armour;
					break;
				case Equipment.Artifact:
					equipment = playerController.Inventory.Artifact;
					break;
				}
				if (equipment != null)
				{
					return equipment.EffectSet;
				}
				return null;
			}
			return EffectUtils.GetEffectSet(targetable);
		}
		return null;
	}

	protected override void Apply(ApplyContext a_context)
	{
		bool blocked = a_context.Blocked && !ApplyWhenBlocked;
		// A blocked hit uses m_blockedEffect unless ApplyWhenBlocked is true; an unset blocked
		// name then plays nothing.
		string effectName = (!blocked) ? m_applyEffect : m_blockedEffect;
		if (string.IsNullOrEmpty(effectName))
		{
			return;
		}
		Targetable target = a_context.Target.Targetable;
		EffectSet entityEffectSet = GetEntityEffectSet(m_sourceEntity, m_sourceEquipment, target);
		if (entityEffectSet == null)
		{
			return;
		}
		// The effect set comes from the source settings and the model from the target settings, so
		// e.g. a weapon's effect can play on the hit target's model.
		Model entityModel = GetEntityModel(m_targetEntity, m_targetEquipment, target);
		if (!(entityModel == null))
		{
			if (m_useHitSuffix)
			{
				effectName += base.Container.CombatSourceInfo.HitEffectSuffix;
			}
			entityEffectSet.Trigger(effectName, entityModel);
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		// Revert has no blocked variant and always uses m_revertEffect.
		string effectName = m_revertEffect;
		if (string.IsNullOrEmpty(effectName))
		{
			return;
		}
		Targetable target = a_context.Target.Targetable;
		EffectSet entityEffectSet = GetEntityEffectSet(m_sourceEntity, m_sourceEquipment, target);
		if (entityEffectSet == null)
		{
			return;
		}
		Model entityModel = GetEntityModel(m_targetEntity, m_targetEquipment, target);
		if (!(entityModel == null))
		{
			if (m_useHitSuffix)
			{
				effectName += base.Container.CombatSourceInfo.HitEffectSuffix;
			}
			entityEffectSet.Trigger(effectName, entityModel);
		}
	}

	public override string ToString()
	{
		return "Plays an effect";
	}
}
