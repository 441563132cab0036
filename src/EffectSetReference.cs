using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A child of an EffectSet that brings in the effects of another effect set: what the owning set is asked, it
/// passes on to the referenced one.
/// </summary>
public class EffectSetReference : MonoBehaviour
{
	/// <summary>
	/// Optional. When unset, every method below does nothing: the reference adds no effects,
	/// enumerates nothing and leaves the seed maximum as passed in.
	/// </summary>
	[SerializeField]
	private EffectSet m_effectSet;

	public void Init()
	{
		if (m_effectSet != null)
		{
			m_effectSet.Init();
		}
	}

	public void Done()
	{
		if (m_effectSet != null)
		{
			m_effectSet.Done();
		}
	}

	public void Trigger(string a_event, Model a_model, EffectContext? a_context, EffectController.EffectChannel a_channelsTriggered)
	{
		if (m_effectSet != null)
		{
			m_effectSet.Trigger(a_event, a_model, a_context, a_channelsTriggered);
		}
	}

	public void Query(string a_event, Model a_model, List<Effect> a_effects, EffectController.EffectChannel a_channelsTriggered)
	{
		if (m_effectSet != null)
		{
			m_effectSet.Query(a_event, a_model, a_effects, a_channelsTriggered);
		}
	}

	/// <summary>
	/// The referenced set works on the same ref value, so its maximum joins the owning set's.
	/// </summary>
	public void CalculateSeedMax(ref int a_seedMax)
	{
		if (m_effectSet != null)
		{
			m_effectSet.CalculateSeedMax(ref a_seedMax);
		}
	}

	public void Enumerate(Model a_model, List<EffectSet> a_effectSets)
	{
		if (m_effectSet != null)
		{
			m_effectSet.Enumerate(a_model, a_effectSets);
		}
	}
}
