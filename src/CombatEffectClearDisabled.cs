/*
 * Clears the chosen disabling states from the target's Controller by setting each selected one to
 * null; states whose flag is false are left as they are. There is no Revert, so cleared states are
 * not restored.
 */
using UnityEngine;

public class CombatEffectClearDisabled : CombatEffect
{
	[SerializeField]
	private bool m_stunned;

	[SerializeField]
	private bool m_prone;

	[SerializeField]
	private bool m_frozen;

	[SerializeField]
	private bool m_exhausted;

	[SerializeField]
	private bool m_snared;

	[SerializeField]
	private bool m_flurried;

	protected override void Apply(ApplyContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		Controller component = a_context.Target.Targetable.GetComponent<Controller>();
		if (!(component != null))
		{
			return;
		}
		if (m_stunned)
		{
			component.Stunned = null;
		}
		if (m_prone)
		{
			component.Prone = null;
		}
		if (m_frozen)
		{
			component.Frozen = null;
		}
		if (m_exhausted)
		{
			component.Exhausted = null;
		}
		if (m_snared)
		{
			component.Snared = null;
		}
		if (m_flurried)
		{
			component.Flurried = null;
		}
	}
}
