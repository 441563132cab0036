/*
 * Passes when the Actor on the chosen entity's Controller holds an action whose runtime type is
 * the type named by m_actionTypeName, which Awake resolves once.
 */
using System;
using UnityEngine;

public class CombatFilterAction : CombatFilter
{
	[SerializeField]
	private string m_actionTypeName;

	private Type m_actionType;

	public CombatFilterAction()
		: base()
	{
	}

	private void Awake()
	{
		if (!string.IsNullOrEmpty(m_actionTypeName))
		{
			string typeName = m_actionTypeName;
			// Type.GetType returns null for a name it cannot resolve, and Check then fails.
			m_actionType = Type.GetType(typeName);
		}
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (ReferenceEquals(m_actionType, null))
		{
			return false;
		}
		Actor component = a_targetable.Controller.GetComponent<Actor>();
		foreach (Fentera.Action allAction in component.AllActions)
		{
			// This is exact type equality, so subclasses of the named type do not match.
			if (m_actionType == allAction.GetType())
			{
				return true;
			}
		}
		return false;
	}
}
