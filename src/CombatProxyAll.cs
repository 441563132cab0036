/*
 * Applies this proxy's effects to each CombatManager targetable that passes IsTarget, both at
 * engage time and when targets are added later. Each applied target is kept in m_targets with the
 * effect mask ApplyEffects returned, so RevertEffects undoes exactly those effects on removal or
 * disengage. A positive m_timeOut disengages that many seconds after engage; zero means no
 * timeout.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class CombatProxyAll : CombatProxy
{
    [SerializeField] private float m_timeOut = 0.0f;

    private float m_time;
    private List<ProxyTarget> m_targets = new List<ProxyTarget>();

    private void Update()
    {
        if (m_timeOut > 0.0f && Time.time - m_time > m_timeOut)
        {
            Disengage();
            return;
        }
    }

    protected override void OnEngage()
    {
        m_time = Time.time;

        CombatManager.Instance.OnTargetAdded += OnTargetAdded;
        CombatManager.Instance.OnTargetRemoved += OnTargetRemoved;

        List<Targetable> targets = CombatManager.Instance.Targets;
        for (int i = 0; i < targets.Count; i++)
        {
            Targetable target = targets[i];
            if (IsTarget(target))
            {
                Apply(target);
            }
        }
    }

    protected override void OnDisengage()
    {
        CombatManager.Instance.OnTargetAdded -= OnTargetAdded;
        CombatManager.Instance.OnTargetRemoved -= OnTargetRemoved;

        // Revert removes the entry it is given, so each pass shortens the list until it is empty.
        while (m_targets.Count > 0)
        {
            Revert(m_targets[m_targets.Count - 1]);
        }
    }

    private void OnTargetAdded(Targetable a_target)
    {
        if (IsTarget(a_target))
        {
            Apply(a_target);
        }
    }

    private void OnTargetRemoved(Targetable a_target)
    {
        ProxyTarget proxyTarget = m_targets.FirstOrDefault(t => t.Targetable == a_target);
        // When no entry matches, FirstOrDefault yields a default entry whose Targetable is null,
        // so targets never applied here are skipped.
        if (proxyTarget.Targetable != null)
        {
            Revert(proxyTarget);
        }
    }

    private void Apply(Targetable a_target)
    {
        int effectMask = ApplyEffects(new CombatTarget(a_target), transform);
        m_targets.Add(new ProxyTarget(a_target, effectMask));
    }

    private void Revert(ProxyTarget a_target)
    {
        RevertEffects(new CombatTarget(a_target.Targetable), a_target.EffectMask);
        m_targets.Remove(a_target);
    }
}
