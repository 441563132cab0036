/*
 * Once a short delay has passed since engaging, this picks companion targets that are not snared.
 * It orders them randomly or by distance, optionally reversed, and applies effects to those that
 * pass the base target test, up to m_max, then disengages at once. The applied list blocks
 * duplicates and is cleared on disengage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CombatProxyKallasCompanionSelect : CombatProxy
{
	public enum Order
	{
		Random,
		Distance
	};

	[SerializeField] private float m_selectionDelay = 0.1f;
	[SerializeField] private int m_max;
	[SerializeField] private Order m_order;
	[SerializeField] private bool m_reverseOrder;

	private List<Targetable> m_applyTargets = new List<Targetable>();
	private float m_time;


	private void Update()
	{
		if (Time.time - m_time > m_selectionDelay)
		{
			ApplyToSelection();
			Disengage();
		}
	}

	protected override void OnEngage()
	{
		m_time = Time.time;
	}

	protected override void OnDisengage()
	{
		m_applyTargets.Clear();
	}


	private void ApplyToSelection()
	{
		List<Targetable> selection = new List<Targetable>(CombatManager.Instance.Targets);

		// Iterates backwards so that RemoveAt does not skip the element after each removal.
		for (int i = selection.Count - 1; i >= 0; --i)
		{
			Targetable t = selection[i];
			if (t.AIController == null || t.AIController.CreatureType != CreatureType.Companion || t.AIController.IsSnared())
				selection.RemoveAt(i);
		}

		switch (m_order)
		{
		case Order.Random:
			selection.Shuffle();
			break;

		case Order.Distance:
			selection = selection.OrderBy(t => Targetable.DistanceSq(t)).ToList();
			break;
		}

		if (m_reverseOrder)
			selection.Reverse();

		ApplyToTargets(selection);
	}

	private void ApplyToTargets(List<Targetable> a_targets)
	{
		for (int i = 0; i < a_targets.Count; ++i)
		{
			Targetable t = a_targets[i];

			if (IsTarget(t))
			{
				// Zero means no limit. For example, with m_max 2 and five eligible companions,
				// only the first two in the chosen order are affected.
				if (m_max == 0 || m_applyTargets.Count < m_max)
				{
					ApplyEffects(new CombatTarget(t), transform);

					m_applyTargets.Add(t);
				}
			}
		}
	}

	/// <summary>
	/// Declared with new rather than override, so only calls made from this class get the duplicate
	/// check.
	/// </summary>
	private new bool IsTarget(Targetable a_target)
	{
		if (m_applyTargets.Contains(a_target))
			return false;

		return base.IsTarget(a_target);
	}
}
