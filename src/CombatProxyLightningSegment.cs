/*
 * This is one lightning segment: a trigger volume that reports targets entering and leaving to its
 * owning CombatProxyLightning, and removes itself after a timeout. Engage must run first to set
 * the owner and start time, and trigger events are ignored until then. Disengage plays the stop
 * effect, reports every remaining target as exited, unregisters from the owner and destroys its
 * game object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatProxyLightningSegment : MonoBehaviour
{
	[SerializeField] protected Model m_modelPrefab;
	[SerializeField] protected EffectSet m_effectSet;
	[SerializeField] private float m_timeOut = 3.0f;

	private List<Targetable> m_targets = new List<Targetable>();
	private CombatProxyLightning m_lightning;
	private Transform m_cachedStartEffect;
	private float m_time;
	private Model m_model;


	private void Awake()
	{
		if (m_modelPrefab)
		{
			m_model = Model.Create(
				a_prefab: m_modelPrefab,
				a_parent: transform);
		}

		if (m_effectSet)
		{
			m_effectSet.Init();
		}
	}

	private void Update()
	{
		// A timeout of zero or less turns off automatic disengage.
		if (m_timeOut > 0.0f && Time.time - m_time > m_timeOut)
		{
			Disengage();
		}
	}

	private void OnTriggerEnter(Collider a_other)
	{
		if (m_lightning == null)
			return;

		Targetable target = a_other.GetTargetable();
		// The list limits OnEnter to one call per target while that target is inside.
		if (target != null && !m_targets.Contains(target))
		{
			m_targets.Add(target);

			m_lightning.OnEnter(target);
		}
	}

	private void OnTriggerExit(Collider a_other)
	{
		if (m_lightning == null)
			return;

		Targetable target = a_other.GetTargetable();
		if (target != null && m_targets.Contains(target))
		{
			m_targets.Remove(target);

			m_lightning.OnExit(target);
		}
	}

	public void Engage(CombatProxyLightning a_lightning)
	{
		m_lightning = a_lightning;
		m_time = Time.time;

		if (m_effectSet)
		{
			m_effectSet.Trigger("start", m_model, null, EffectController.EffectChannel.None);
		}
	}

	public void Disengage()
	{
		if (m_effectSet)
		{
			m_effectSet.Trigger("stop", m_model, null, EffectController.EffectChannel.None);
		}

		for (int i = 0; i < m_targets.Count; ++i)
		{
			Targetable target = m_targets[i];
			if (target != null)
				m_lightning.OnExit(target);
		}

		m_targets.Clear();

		m_lightning.RemoveSegment(this);
		m_lightning = null;

		ObjectUtils.Destroy(gameObject);
	}
}
