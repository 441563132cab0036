/*
 * Base for a filter component that answers yes or no about one Targetable. The serialized Entity
 * choice decides whether the source or the target is passed on, and each subclass supplies Check
 * for that chosen entity.
 */
using System;
using UnityEngine;

public abstract class CombatFilter : MonoBehaviour
{
	public enum Entity
	{
		Target,
		Source
	}

	[SerializeField]
	private Entity m_entity;

	protected CombatFilter()
		: base()
	{
	}

	protected abstract bool Check(ICombatEffectContainer a_container, Targetable a_targetable);

	/// <summary>
	/// The source comes from the container, so a null container leaves it null and a Source filter
	/// then checks null.
	/// </summary>
	public bool DoCheck(ICombatEffectContainer a_container, Targetable a_target)
	{
		Targetable source = a_container != null ? a_container.Source : null;
		Targetable entity = GetEntity(source, a_target);
		return Check(a_container, entity);
	}

	public bool DoCheck(Targetable a_source, Targetable a_target)
	{
		Targetable entity = GetEntity(a_source, a_target);
		return Check(null, entity);
	}

	/// <summary>
	/// An enum value other than Target or Source throws NotSupportedException.
	/// </summary>
	private Targetable GetEntity(Targetable a_source, Targetable a_target)
	{
		switch (m_entity)
		{
		case Entity.Target:
			return a_target;
		case Entity.Source:
			return a_source;
		default:
			throw new NotSupportedException();
		}
	}
}
