/*
 * Applies this proxy's effects once to a chosen subset of the combat manager's targets after a
 * short delay, then disengages. OnEngage stamps the start time, and Update waits until more than
 * m_selectionDelay seconds have passed. ApplyToSelection then copies, filters and orders the
 * target list, and ApplyToTargets walks it, applying effects until m_max targets are recorded in
 * m_applyTargets. OnDisengage clears that record so a later engagement starts fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

public class CombatProxySelect : CombatProxy
{
    public enum Order
    {
        Random,
        Distance,
        Health
    }

    [SerializeField]
    private int m_max = 0;
    [SerializeField]
    private float m_selectionDelay = 0.1f;
    [SerializeField]
    private Order m_order = Order.Random;
    [SerializeField]
    private bool m_reverseOrder = false;
    [SerializeField]
    private bool m_checkSpecial = false;

    private float m_time = 0.0f;
    private List<Targetable> m_applyTargets = new List<Targetable>();

    private void Update()
    {
        if ((Time.time - m_time) > m_selectionDelay)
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
        // Copied so the filtering and sorting below never shrink or reorder the manager's own
        // list.
        List<Targetable> applyTargets = new List<Targetable>(CombatManager.Instance.Targets);

        if (m_checkSpecial)
        {
            // Iterates backwards so RemoveAt does not shift entries that are still to be checked.
            for (int i = applyTargets.Count - 1; i >= 0; i--)
            {
                Targetable target = applyTargets[i];
                if (CheckSpecial(target))
                {
                    applyTargets.RemoveAt(i);
                }
            }
        }

        switch (m_order)
        {
            case Order.Random:
                applyTargets.Shuffle();
                break;

            case Order.Distance:
                applyTargets = applyTargets.OrderBy(t => this.Targetable.DistanceSq(t)).ToList();
                break;

            case Order.Health:
                // Targets without a Destroyable sort as float.MaxValue, so they come last in
                // ascending order, or first once m_reverseOrder flips the list.
                applyTargets = applyTargets.OrderBy(t => t.GetComponent<Destroyable>() != null ? t.GetComponent<Destroyable>().CurrentHealth : float.MaxValue).ToList();
                break;
        }

        if (m_reverseOrder)
        {
            applyTargets.Reverse();
        }

        ApplyToTargets(applyTargets);
    }

    private void ApplyToTargets(List<Targetable> a_targets)
    {
        for (int i = 0; i < a_targets.Count; ++i)
        {
            Targetable target = a_targets[i];
            if (IsTarget(target) == true)
            {
                // With m_max 2 and five valid targets sorted by distance, the two nearest get
                // effects and the rest are skipped, though the loop still visits them.
                if ((m_max == 0) || (m_applyTargets.Count < m_max))
                {
                    ApplyEffects(new CombatTarget(target), transform);

                    m_applyTargets.Add(target);
                }
            }
        }
    }

    private bool IsTarget(Targetable a_target)
    {
        // Blocks a target already recorded during this engagement before the base proxy's own
        // check runs.
        if (m_applyTargets.Contains(a_target) == true)
        {
            return false;
        }

        return base.IsTarget(a_target);
    }

    private bool CheckSpecial(Targetable a_target)
    {
        AI ai = a_target.GetComponent<AI>();
        if (ai == null)
        {
            return false;
        }

        return ai.Spawner != null && ai.Spawner.SpecialRef != null;
    }
}
