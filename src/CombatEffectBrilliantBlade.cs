/*
 * Lowers the hit count that the PlayerController.Instance weapon's ability needs by one per Apply;
 * the target is not used.
 */
using UnityEngine;

public class CombatEffectBrilliantBlade : CombatEffect
{
	[SerializeField]
	private int m_minAttackCounterTarget = 3;

	protected override void Apply(ApplyContext a_context)
	{
		PlayerController instance = PlayerController.Instance;
		if (instance != null)
		{
			Ability component = instance.Inventory.Weapon.GetComponent<Ability>();
			if (component != null)
			{
				// The floor is m_minAttackCounterTarget; e.g. with 3: 5 becomes 4, 3 stays 3, and
				// 2 is raised to 3.
				component.AttackHitsRequired = Mathf.Max(m_minAttackCounterTarget, component.AttackHitsRequired - 1);
			}
		}
	}

	public override string ToString()
	{
		return "Brilliant Blade's ability hit requirement modification";
	}
}
