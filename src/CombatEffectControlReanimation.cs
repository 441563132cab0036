/*
 * Shifts the CanReanimate value of the target's Destroyable by m_canReanimateDelta on Apply and
 * back by the same amount on Revert.
 */
using UnityEngine;

public class CombatEffectControlReanimation : CombatEffect
{
	[SerializeField]
	private int m_canReanimateDelta;

	protected override void Apply(ApplyContext a_context)
	{
		Targetable targetable = a_context.Target.Targetable;
		if (targetable != null)
		{
			Destroyable component = targetable.GetComponent<Destroyable>();
			if (component != null)
			{
				// Adding rather than assigning lets effects stack: two deltas of -1 lower it by 2,
				// and one Revert restores only 1.
				component.CanReanimate += m_canReanimateDelta;
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		Targetable targetable = a_context.Target.Targetable;
		if (targetable != null)
		{
			Destroyable component = targetable.GetComponent<Destroyable>();
			if (component != null)
			{
				component.CanReanimate -= m_canReanimateDelta;
			}
		}
	}

	public override string ToString()
	{
		return string.Empty;
	}
}
