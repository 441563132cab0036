/*
 * Changes the durations of timed buffs. It hooks either the assigned effect's own ModifyDuration
 * event or, when none is assigned, the global event, which it limits to buffs in m_buffGroup.
 */
using UnityEngine;

public class CombatEffectModifierBuffTimedDuration : CombatEffectModifier
{
	[SerializeField] private CombatEffectBuffTimed m_effect;
	[SerializeField] private string m_buffGroup;
	/// <summary>
	/// Counts Subscribe calls so that the shared event is hooked once, however many targets this
	/// effect is applied to.
	/// </summary>
	private int m_subscribeCount;

	protected override string Name
	{
		get { return "Buff Timed Duration"; }
	}

	private void OnDestroy()
	{
		// Removes the global handler on destruction in case the subscribe count never returned to
		// zero.
		CombatEffectBuffTimed.GlobalModifyDuration -= GlobalModifyDuration;
	}

	protected override void Subscribe(Targetable a_target)
	{
		// Only the first call hooks the event; later calls just raise the count.
		if (m_subscribeCount++ > 0)
		{
			return;
		}
		if (m_effect != null)
		{
			m_effect.ModifyDuration += ModifyDuration;
		}
		else
		{
			CombatEffectBuffTimed.GlobalModifyDuration += GlobalModifyDuration;
		}
	}

	protected override void Unsubscribe(Targetable a_target)
	{
		// Unhooks only when the count drops to zero. A call made while the count is already zero
		// also unhooks.
		if (m_subscribeCount > 0 && --m_subscribeCount > 0)
		{
			return;
		}
		if (m_effect != null)
		{
			m_effect.ModifyDuration -= ModifyDuration;
		}
		else
		{
			CombatEffectBuffTimed.GlobalModifyDuration -= GlobalModifyDuration;
		}
	}

	private void ModifyDuration(Targetable a_target, ref float a_duration)
    {
		Modify(m_effect.Container, a_target, ref a_duration);
	}

	private void GlobalModifyDuration(CombatEffectBuffTimed a_effect, Targetable a_target, ref float a_duration)
    {
		// An empty group matches no buff, so in global mode nothing is modified.
		if(!string.IsNullOrEmpty(m_buffGroup) && a_effect.Group == m_buffGroup)
        {
			Modify(a_effect.Container, a_target, ref a_duration);
        }
	}
}
