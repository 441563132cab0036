/*
 * For a weapon equipment card on the graph's agent, records whether the player has any poison. It
 * then shifts weapon damage and the ability attack counter by the configured offsets, adding them
 * when poisoned and subtracting them otherwise.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Bespoke")]
[Name("Scarab Grasp")]
public class ScarabGraspTask : ActionTask
{
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	[RequiredField]
	public BBParameter<bool> m_applied;
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	[RequiredField]
	public BBParameter<int> m_damageOffset;
	[UnityEngine.SerializeField]
	[UnityEngine.HideInInspector]
	[RequiredField]
	public BBParameter<int> m_abilityOffset;

	protected override void OnExecute()
	{
		EquipmentCard equipment = ownerSystem.agent.GetComponent<EquipmentCard>();
		if (equipment != null && equipment.EquipmentCategory == Equipment.EquipmentType.Weapon)
		{
			bool crit = Player.Instance.Poison.Get() != 0;
			m_applied.value = crit;

			int damage = m_damageOffset.value;
			int ability = m_abilityOffset.value;
			if (!crit)
			{
				// E.g. offsets 2 and 1 with zero poison give -2 damage and -1 to the counter.
				damage = -damage;
				ability = -ability;
			}
			equipment.WeaponDamage += damage;
			equipment.AbilityAttackCounter += ability;
		}
		EndAction();
	}
}
