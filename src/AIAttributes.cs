/*
 * Applies the combat effects found under a child transform to the parent's Targetable once, at
 * Start. It acts as its own effect container with fixed settings: no category, no stage, and not
 * blockable or interceptable. When the flag is set, the effects apply only if the parent AI's
 * spawner is brimstone.
 */
using System.Linq;
using UnityEngine;

public class AIAttributes : MonoBehaviour, ICombatEffectContainer
{
	[SerializeField] private Transform m_effects;
	[SerializeField] private EffectSet m_effectSet;
	[SerializeField] private bool m_onlyApplyIfBrimstone;

	private Model m_model;

	private CombatEffect[] m_cachedCombatEffects;

	private Targetable Targetable
	{
		get { return transform.parent.GetComponent<Targetable>(); }
	}

	public bool ApplyIfBrimstone
	{
		get
		{
			return m_onlyApplyIfBrimstone;
		}
	}

	private void Start()
	{
		// With the flag set, a parent without an AI component also skips application, and m_model
		// stays unset.
		if (m_onlyApplyIfBrimstone)
		{
			AI ai = transform.parent.GetComponent<AI>();

			if (ai != null)
			{
				if (!ai.Spawner.Brimstone)
				{
					return;
				}
			}
			else
			{
				return;
			}
		}

		m_model = transform.parent.GetModel();

		if (m_effectSet != null)
		{
			// The effect set is initialised before Apply reads it through the EffectSet property.
			m_effectSet.Init();
		}

		CombatEffect.Apply(this, new CombatTarget(Targetable), transform);
	}

	#region ICombatEffectContainer

	public Targetable Source { get { return Targetable; } }
	public Model Model { get { return m_model; } }
	public EffectSet EffectSet { get { return m_effectSet; } }
	public CombatSourceInfo CombatSourceInfo { get { return null; } }
	public CombatCategory Category { get { return CombatCategory.None; } }
	public CombatStage Stage { get { return CombatStage.None; } }
	public bool IsBlockable { get { return false; } }
	public bool IsInterceptable { get { return false; } }
	public bool IgnoreBlock { get { return false; } }
	public CombatEffect[] CombatEffects
	{
		get
		{
			if (m_cachedCombatEffects == null)
			{
				// Built on first access and reused afterwards, so children added later are not
				// picked up; falls back to this transform when no effects root is assigned.
				m_cachedCombatEffects = (m_effects != null ? m_effects : transform).GetChildren<CombatEffect>().ToArray();
			}

			return m_cachedCombatEffects;
		}
	}

	#endregion
}
