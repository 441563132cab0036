/*
 * Adds m_value free uses to a player controller's artifact ability counter. There is no Revert
 * override here, so applied uses stay after the effect ends.
 */
using UnityEngine;

public class CombatEffectFreeArtifactAbility : CombatEffect
{
	[SerializeField]
	private int m_value = 1;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			PlayerController controller = a_context.Target.Targetable.GetComponent<PlayerController>();
			if (controller != null)
			{
				controller.FreeArtifactAbility += m_value;
			}
		}
	}

	public override string ToString()
	{
		return "Provides " + m_value + " free uses of the target's artifact ability";
	}
}
