/*
 * Passes while a boss battle manager exists, and can also require that the battle is in a chosen
 * state.
 */
using UnityEngine;

public class ConditionBossFight : Condition
{
	[SerializeField]
	private bool m_checkState;

	[SerializeField]
	private BossBattleManager.State m_state;

	public override bool Check()
	{
		BossBattleManager instance = BossBattleManager.Instance;
		if (object.ReferenceEquals(instance, null))
		{
			return false;
		}
		// With m_checkState off, any state passes.
		if (m_checkState && instance.CurrentState != m_state)
		{
			return false;
		}
		return true;
	}
}
