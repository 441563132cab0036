/*
 * Passes when the entity's Controller is in every state whose flag is set: stunned, prone and
 * frozen. With m_ignoreLocked, a locked state does not count and the check fails. With no flags
 * set, any entity with a Controller passes.
 */
using UnityEngine;

public class CombatFilterDisabled : CombatFilter
{
	[Header("States")]
	[SerializeField]
	private bool m_stunned;

	[SerializeField]
	private bool m_prone;

	[SerializeField]
	private bool m_frozen;

	[Header("Other")]
	[SerializeField]
	private bool m_ignoreLocked;

	public CombatFilterDisabled()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		Controller component = a_targetable.GetComponent<Controller>();
		if (component == null)
		{
			return false;
		}
		if (m_stunned)
		{
			if (!component.IsStunned())
			{
				return false;
			}
			if (m_ignoreLocked && component.Stunned.Value.Locked)
			{
				return false;
			}
		}
		if (m_prone)
		{
			if (!component.IsProne())
			{
				return false;
			}
			if (m_ignoreLocked && component.Prone.Value.Locked)
			{
				return false;
			}
		}
		if (m_frozen)
		{
			if (!component.IsFrozen())
			{
				return false;
			}
			if (m_ignoreLocked && component.Frozen.Value.Locked)
			{
				return false;
			}
		}
		return true;
	}
}
