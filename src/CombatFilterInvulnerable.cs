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
		bool flag = false;
		if (a_targetable == null)
		{
			return !m_invulnerable;
		}
		Destroyable component = a_targetable.GetComponent<Destroyable>();
		if (component != null)
		{
			flag = component.Invulnerable > 0;
		}
		return flag == m_invulnerable;
	}
}
