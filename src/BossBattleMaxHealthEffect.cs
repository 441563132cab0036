/*
 * Changes the player's max health while the effect is active. On apply it passes the current max
 * through the attached combat modifier and stores the difference; on revert it subtracts that same
 * difference.
 */
using UnityEngine;

/// <summary>
/// Modifies player max health by the given amount
/// </summary>
public class BossBattleMaxHealthEffect : BossBattlePlayerStatEffect
{
	private float m_diff;

	private CombatModifier Modifier { get { return GetComponent<CombatModifier>(); } }

	protected override void OnApply()
	{
		base.OnApply();

		var destroyable = PlayerController.Instance.GetComponent<Destroyable>();
		var maxHealth = destroyable.MaxHealth;
		float newMaxHealth = maxHealth;
		ModifyMaxHealth( destroyable, ref newMaxHealth );
		// Storing the delta rather than the new value means revert removes exactly what this
		// effect added.
		m_diff = newMaxHealth - maxHealth;
		destroyable.MaxHealth += m_diff;
	}

	protected override void OnRevert()
	{
		base.OnRevert();

		var destroyable = PlayerController.Instance.GetComponent<Destroyable>();
		destroyable.MaxHealth -= m_diff;
	}

	private void ModifyMaxHealth( Destroyable a_destroyable, ref float a_maxHealth  )
	{
		var targetable = a_destroyable.GetComponent<Targetable>();
		CombatModifier.Modify( Modifier, targetable, targetable, ref a_maxHealth );
	}
}
