/*
 * Makes the target's controller treat incoming effects as ignored when they pass this effect's
 * filters. While applied, the controller's OnIgnore hook calls back here with the incoming
 * container and target. Every filter must accept them, and an empty filter set accepts everything.
 * Filters are read from m_filters, or from this transform when that is unset, and cached on first
 * use.
 */
using System.Linq;
using UnityEngine;

public class CombatEffectIgnore : CombatEffect
{
	[SerializeField]
	private Transform m_filters;
	private CombatFilter[] m_cachedFilters;
	private CombatFilter[] Filters
	{
		get
		{
			if (m_cachedFilters == null)
			{
				m_cachedFilters = ObjectUtils.GetChildren<CombatFilter>(m_filters != null ? m_filters : transform).ToArray();
			}
			return m_cachedFilters;
		}
	}

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller controller = a_context.Target.Targetable.GetComponent<Controller>();
			if (controller != null)
			{
				controller.OnIgnore += OnIgnore;
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller controller = a_context.Target.Targetable.GetComponent<Controller>();
			if (controller != null)
			{
				controller.OnIgnore -= OnIgnore;
			}
		}
	}

	private bool OnIgnore(ICombatEffectContainer a_container, Targetable a_target)
	{
		return CheckFilters(a_container, a_target);
	}

	/// <summary>
	/// Stops at the first filter that rejects; returns true when there are no filters.
	/// </summary>
	private bool CheckFilters(ICombatEffectContainer a_container, Targetable a_target)
	{
		var filters = Filters;
		foreach(var filter in filters)
		{
			if (!filter.DoCheck(a_container, a_target))
			{
				return false;
			}
		}
		return true;
	}

	public override string ToString()
	{
		return string.Format("Ignores incoming effects");
	}
}
