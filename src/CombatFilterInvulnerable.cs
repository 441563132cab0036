/*
 * Passes when the entity's invulnerable state equals m_invulnerable, counting an Invulnerable
 * value above zero as invulnerable. A null entity, or one without a Destroyable, counts as not
 * invulnerable.
 */
using UnityEngine;

public class CombatFilterInvulnerable : CombatFilter
{
	[SerializeField]
	private bool m_invulnerable = true;

	public CombatFilterInvulnerable()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		bool invulnerable = false;
		if (a_targetable == null)
		{
			return !m_invulnerable;
		}
		Destroyable destroyable = a_targetable.GetComponent<Destroyable>();
		if (destroyable != null)
		{
			invulnerable = destroyable.Invulnerable > 0;
		}
		return invulnerable == m_invulnerable;
	}
}
