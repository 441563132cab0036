using UnityEngine;

public class CombatFilterIsBlocking : CombatFilter
{
	[SerializeField]
	private bool m_isBlocking = true;

	public CombatFilterIsBlocking()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return !m_isBlocking;
		}
		Actor component = a_targetable.GetComponent<Actor>();
		if (component == null)
		{
			return !m_isBlocking;
		}
		ActionBlock runningAction = component.GetRunningAction<ActionBlock>();
		bool flag = runningAction != null;
		if (!flag)
		{
			Controller component2 = a_targetable.GetComponent<Controller>();
			if (component2 == null)
			{
				return !m_isBlocking;
			}
			flag = component2.Blocking;
		}
		return flag == m_isBlocking;
	}
}
