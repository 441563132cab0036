/*
 * Changes the player's global Fame stat by a fixed amount, clamping removals so Fame never drops
 * below zero.
 */
using UnityEngine;

public class CombatEffectFame : CombatEffect
{
	[SerializeField]
	private int m_amount;

	protected override void Apply(ApplyContext a_context)
	{
		var origin = a_context.Target.Position;
		if (a_context.Target.Targetable != null)
		{
			origin = a_context.Target.Targetable.transform.position;
		}

		if (m_amount > 0)
		{
			var stat = Player.Instance.Fame;
			stat.Set(stat.Get() + m_amount);
		}
		else
		{
			var fame = Player.Instance.Fame.Get();
			// Example: fame 3 and amount -5 give max(-2, 0) - 3 = -3, so Fame becomes 0; an amount
			// of 0 also lands here and gives delta 0.
			var delta = Mathf.Max(fame + m_amount, 0) - fame;
			if (delta != 0)
			{
				Player.Instance.Fame.Set(fame + delta);
			}
		}
	}

	public override string ToString()
	{
		if (m_amount >= 0)
		{
			return "Adds fame to the player";
		}
		else
		{
			return "Removes fame from the player";
		}
	}
}
