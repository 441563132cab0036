/*
 * Applies the combat effects under its own transform to the owning Equipment's source when it
 * starts, and keeps the returned mask so RevertEffects can undo exactly those effects. Source,
 * Model and EffectSet come from that owner, while the combat flags are fixed to none or false.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Simple container of combat effects linked to equipment
/// </summary>

public class EquipmentTemplate : MonoBehaviour, ICombatEffectContainer
{
	private Equipment m_owner;
	private int m_effectsMask = 0;
	private CombatEffect[] m_cachedCombatEffects;

	protected virtual void Start()
	{
		m_owner = ObjectUtils.GetParent<Equipment>(transform.parent);
		// The owner must be found first, because Source reads it.
		m_effectsMask = CombatEffect.Apply(this, new CombatTarget(Source), transform);
	}

	public void RevertEffects()
	{
		CombatEffect.Revert(this, new CombatTarget(Source), m_effectsMask);
	}

	public Targetable Source
	{
		get { return m_owner.Source; }
	}

	public Model Model
	{
		get { return m_owner.Model; }
	}

	public EffectSet EffectSet
	{
		get { return m_owner.EffectSet; }
	}

	public CombatSourceInfo CombatSourceInfo
	{
		get { return null; }
	}

	public CombatCategory Category
	{
		get { return CombatCategory.NONE; }
	}

	public CombatStage Stage
	{
		get { return CombatStage.NONE; }
	}

	public bool IsBlockable
	{
		get { return false; }
	}

	public bool IsInterceptable
	{
		get { return false; }
	}

	public bool IgnoreBlock
	{
		get { return false; }
	}

	public CombatEffect[] CombatEffects
	{
		get
		{
			if (m_cachedCombatEffects == null)
			{
				// Cached on the first read and not refreshed.
				m_cachedCombatEffects = transform.GetChildren<CombatEffect>().ToArray();
			}
			return m_cachedCombatEffects;
		}
	}
}
