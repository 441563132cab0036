/*
 * A composite effect that also acts as a container for its child effects. Each read of
 * CombatEffects makes a weighted random pick of one configured group and returns its effects. With
 * no groups configured, it returns every CombatEffect child of this transform. Filters gate
 * targets, and all must pass. Container queries such as Model, Stage and blockability are
 * forwarded to the parent container, except interceptability and block-ignoring, which are fixed
 * false.
 */
using System.Linq;
using System;
using UnityEngine;

public class CombatEffectGroup : CombatEffect, ICombatEffectContainer
{
	[Serializable]
	public class EffectGroup
	{
		/// <summary>
		/// Root whose child effects form this group; when unset, the transform passed to
		/// GetCombatEffects is used.
		/// </summary>
		public Transform Effects;
		public float Weight = 1f;
		private CombatEffect[] m_cachedCombatEffects;

		/// <summary>
		/// Collects the child effects once and caches them; later calls return the cached array
		/// even if a different transform is passed.
		/// </summary>
		public CombatEffect[] GetCombatEffects(Transform a_transform)
		{
			if (m_cachedCombatEffects == null)
			{
				m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(Effects != null ? Effects : a_transform).ToArray();
			}
			return m_cachedCombatEffects;
		}
	}

	[SerializeField]
	private Transform m_filters;

	[SerializeField]
	private EffectGroup[] m_effects;

	[SerializeField]
	private bool m_ignoreShowCard;
	public bool IgnoreShowCard{ get{ return m_ignoreShowCard; } }
	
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
	
	/// <summary>
	/// Returns false at the first failing filter; with no filters it returns true.
	/// </summary>
	public bool CheckFilters(Targetable a_target)
	{
		var filters = Filters;
		foreach(var filter in filters)
		{
			if (!filter.DoCheck(this, a_target))
			{
				return false;
			}
		}
		return true;
	}

	private CombatEffect[] m_cachedCombatEffects;
	public CombatEffect[] CombatEffects
	{
		get
		{
			// Weighted pick: with weights 1 and 3 the total is 4, so a roll of 0.5 picks the first
			// group, and a roll of 2 passes the first (1 < 2) and picks the second (4 >= 2).
			if (m_effects.Length > 0)
			{
				var total = 0f;
				foreach(var effect in m_effects)
				{
					total += effect.Weight;
				}
				var value = UnityEngine.Random.Range(0, total);
				var current = 0f;
				foreach(var effect in m_effects)
				{
					current += effect.Weight;
					if (current >= value)
					{
						return effect.GetCombatEffects(transform);
					}
				}
			}
				
			// Reached only when no groups are configured, or if no cumulative sum reaches the
			// roll.
			if (m_cachedCombatEffects == null)
			{
				m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(transform).ToArray();
			}
			return m_cachedCombatEffects;
		}
	}
	
	public override string ToString()
	{
		// Reads CombatEffects, so each call makes a new random group pick and the text can differ
		// between calls.
		return string.Join(", ", CombatEffects.Select(e => e.ToString()).ToArray());
	}

	public Model Model
	{
		get
		{
			return Container.Model;
		}
	}
	
	public EffectSet EffectSet
	{
		get
		{
			return Container.EffectSet;
		}
	}
	
	public CombatSourceInfo CombatSourceInfo
	{
		get
		{
			return Container.CombatSourceInfo;
		}
	}
	
	public CombatCategory Category
	{
		get
		{
			return Container.Category;
		}
	}
	
	public CombatStage Stage
	{
		get
		{
			return Container.Stage;
		}
	}
	
	public bool IsBlockable
	{
		get
		{
			return Container.IsBlockable;
		}
	}
	
	public bool IsInterceptable
	{
		get
		{
			return false;
		}
	}
	
	public bool IgnoreBlock
	{
		get
		{
			return false;
		}
	}
}
