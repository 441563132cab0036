/*
 * Is both an effect and an effect container. On Awake it instantiates a prefab effect under
 * itself; on Apply the base helper applies the child effects to the target with this object as
 * their container, and the returned mask is kept for Revert. Model, EffectSet, source info,
 * category and stage forward to the outer Container, while the block and intercept flags come from
 * this object's own fields.
 */
using System.Linq;
using UnityEngine;

public class CombatEffectUtility : CombatEffect, ICombatEffectContainer
{
	[SerializeField] private CombatEffect m_effectPrefab;
	[SerializeField] private bool m_isBlockable = false;
	[SerializeField] private bool m_isInterceptable = false;
	[SerializeField] private bool m_ignoreBlock = false;

	/// <summary>
	/// Holds the mask returned by Apply until Revert hands it back. There is one value per
	/// instance, so a second Apply before Revert overwrites it.
	/// </summary>
	private int m_effectMask;
	private CombatEffect[] m_cachedCombatEffects;

	public Model Model
	{
		get { return Container.Model; }
	}

	public EffectSet EffectSet
	{
		get { return Container.EffectSet; }
	}

	public CombatSourceInfo CombatSourceInfo
	{
		get { return Container.CombatSourceInfo; }
	}

	public CombatCategory Category
	{
		get { return Container.Category; }
	}

	public CombatStage Stage
	{
		get { return Container.Stage; }
	}

	public bool IsBlockable
	{
		get { return m_isBlockable; }
	}

	public bool IsInterceptable
	{
		get { return m_isInterceptable; }
	}

	public bool IgnoreBlock
	{
		get { return m_ignoreBlock; }
	}

	private void Awake()
	{
		// Creating the child in Awake makes it exist before CombatEffects is first read and
		// cached.
		ObjectUtils.Instantiate(m_effectPrefab, transform, true);
	}

	protected override void Apply(ApplyContext a_context)
	{
		m_effectMask = Apply(this, a_context.Target, a_context.Origin);
	}

	protected override void Revert(RevertContext a_context)
	{
		Revert(this, a_context.Target, m_effectMask);
	}

	public override string ToString()
	{
		return "Applies utility effects - " + (m_effectPrefab != null ? m_effectPrefab.name : "<null>");
	}

	public CombatEffect[] CombatEffects
	{
		get
		{
			if (m_cachedCombatEffects == null)
			{
				// Cached on first read, so children added after that are not included.
				m_cachedCombatEffects = ObjectUtils.GetChildren<CombatEffect>(transform).ToArray();
			}
			return m_cachedCombatEffects;
		}
	}
}
