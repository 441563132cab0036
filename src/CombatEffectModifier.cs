/*
 * Base for combat effects that, while applied to a target, hook one of its value-modification
 * events and change the value through the CombatModifier component on the same object. Apply calls
 * the subclass Subscribe for the target's Targetable, and Revert calls Unsubscribe, so the two
 * must stay paired. When a subclass handler fires, it calls one of the Modify overloads. The value
 * changes only if every filter passes, and the container overload then also notifies registered
 * observers.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public abstract class CombatEffectModifier : CombatEffect
{
    public delegate void ModifyEventDelegate(ICombatEffectContainer a_container, Targetable a_target, Targetable a_source);

	public class Observer
	{
		public Targetable Targetable;
		public ModifyEventDelegate OnModifyEvent;
	}

	[SerializeField] private Transform m_filters;

	private CombatFilter[] m_cachedFilters;
	/// <summary>
	/// One entry per Targetable, with all its handlers combined into a single delegate; entries
	/// stay in the list once added.
	/// </summary>
	private List<Observer> m_observers = new List<Observer>();

	protected abstract string Name { get; }

	protected abstract void Subscribe(Targetable a_target);
	protected abstract void Unsubscribe(Targetable a_target);

	private CombatModifier Modifier
	{
		get { return GetComponent<CombatModifier>(); }
	}

	private CombatFilter[] Filters
	{
		get
		{
			if (m_cachedFilters == null)
			{
				// Filters come from the children of m_filters if it is set, otherwise from this
				// object's own children. They are cached on first access, so children added later
				// are not seen.
				m_cachedFilters = ObjectUtils.GetChildren<CombatFilter>(m_filters != null ? m_filters : transform).ToArray();
			}
			return m_cachedFilters;
		}
	}

	public void AddObserver(Targetable a_targetable, ModifyEventDelegate a_onModifyEvent)
	{
		// Reusing the existing entry means repeated calls for one Targetable stack handlers on one
		// delegate instead of adding another entry.
		Observer observer = m_observers.FirstOrDefault(o => o.Targetable == a_targetable);
		if (observer == null)
        {
			observer = new Observer { Targetable = a_targetable };
			m_observers.Add(observer);
        }

		observer.OnModifyEvent += a_onModifyEvent;
	}

	public void RemoveObserver(Targetable a_targetable, ModifyEventDelegate a_onModifyEvent)
	{
		Observer observer = m_observers.FirstOrDefault(o => o.Targetable == a_targetable);
		if (observer != null)
        {
			// The Observer stays in the list even when its delegate becomes null; Modify skips
			// null delegates.
			observer.OnModifyEvent -= a_onModifyEvent;
		}
	}

	protected override void Apply(ApplyContext a_context)
	{
		Subscribe(a_context.Target.Targetable);
	}

	protected override void Revert(RevertContext a_context)
	{
		Unsubscribe(a_context.Target.Targetable);
	}

	// Container modification
	protected void Modify(ICombatEffectContainer a_container, Targetable a_target, ref float a_value)
	{
		if (CheckFilters(a_container, a_target))
		{
			// The value is changed first, then each observer is called with its own Targetable as
			// the third argument.
			CombatModifier.Modify(Modifier, a_container.Source, a_target, ref a_value);

			for(int i = 0; i < m_observers.Count; ++i)
            {
				Observer observer = m_observers[i];
				if (observer.OnModifyEvent != null)
				{
					observer.OnModifyEvent(a_container, a_target, observer.Targetable);
				}
            }
		}
	}

	// Source modification
	protected void Modify(Targetable a_source, Targetable a_target, ref float a_value)
	{
		if (CheckFilters(a_source, a_target))
		{
			// This overload changes the value but does not notify observers.
			CombatModifier.Modify(Modifier, a_source, a_target, ref a_value);
		}
	}

	private bool CheckFilters(ICombatEffectContainer a_container, Targetable a_target)
	{
		CombatFilter[] filters = Filters;
		// An empty filter array passes, so a modifier with no filters always applies; the first
		// failing filter stops the check.
		foreach (CombatFilter filter in filters)
		{
			if (!filter.DoCheck(a_container, a_target))
			{
				return false;
			}
		}
		return true;
	}

	private bool CheckFilters(Targetable a_source, Targetable a_target)
	{
		CombatFilter[] filters = Filters;
		foreach (CombatFilter filter in filters)
		{
			if (!filter.DoCheck(a_source, a_target))
			{
				return false;
			}
		}
		return true;
	}

	public override string ToString()
	{
		return string.Format("Modifies {0} by {1} when {2}", Name, Modifier.ToString(), string.Join(", ", Filters.Select(f => f.ToString()).ToArray()));
	}
}
