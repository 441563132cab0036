/*
 * Spawns a beam child on engage and applies or reverts this proxy's effects as the beam reports
 * targets entering and leaving it. The beam calls back through the ICombatProxyBeamParent members:
 * Apply records each new target with the effect mask it received, Revert undoes one target, and
 * RemoveBeam disengages. OnDisengage then reverts every target still recorded, so no target keeps
 * the beam's effects after it ends.
 */
using UnityEngine;

using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

public class CombatProxySkeletonKingBeam : CombatProxy, ICombatProxyBeamParent
{
    [SerializeField]
    private CombatProxyBeam m_beamPrefab;
    private CombatProxyBeam m_beam;

    [SerializeField]
    private float m_beamLife = 5.0f;
    [SerializeField]
    private float m_beamDistance = 10.0f;
    [SerializeField]
    private float m_beamGrowTime = 0.5f;

    private System.Collections.Generic.List<ProxyTarget> m_targets = new System.Collections.Generic.List<ProxyTarget>();

    protected override void OnEngage()
    {
        m_beam = ObjectUtils.Instantiate(m_beamPrefab, transform, transform.position, transform.rotation, true);
        // The length is a local offset along forward; with m_beamDistance 10 it is (0, 0, 10).
        m_beam.Engage(this, Vector3.forward * m_beamDistance, m_beamLife, m_beamGrowTime);
    }

    protected override void OnDisengage()
    {
        m_beam = null;

        while (m_targets.Count > 0)
        {
            // Works from the end of the list, removing each entry before its effects are reverted,
            // until the list is empty.
            int targetIndex = (m_targets.Count - 1);
            ProxyTarget proxyTarget = m_targets[targetIndex];
            m_targets.RemoveAt(targetIndex);
            RevertEffects(new CombatTarget(proxyTarget.Targetable), proxyTarget.EffectMask);
        }
    }

    private bool IsTarget(Targetable a_target)
    {
        // A target already held is refused, so effects land once per stay in the beam.
        for (int i = 0; i < m_targets.Count; ++i)
        {
            if (m_targets[i].Targetable == a_target)
            {
                return false;
            }
        }

        return base.IsTarget(a_target);
    }

    public bool RevertOnExit { get { return true; } }

    public void RemoveBeam(CombatProxyBeam a_beam)
    {
        Disengage();
    }

    public void Apply(CombatProxyBeam a_beam, Targetable a_target)
    {
        if (IsTarget(a_target) == true)
        {
            int effectMask = ApplyEffects(new CombatTarget(a_target), transform);

            ProxyTarget proxyTarget = new ProxyTarget(a_target, effectMask);
            m_targets.Add(proxyTarget);
        }
    }

    public void Revert(CombatProxyBeam a_beam, Targetable a_target)
    {
        // A target that was never recorded leaves the list untouched and reverts nothing.
        int index = -1;
        for (int t = 0; t < m_targets.Count; ++t)
        {
            if (m_targets[t].Targetable == a_target)
            { 
                index = t;
                break; 
            }
        }

        if (index != -1)
        {
            ProxyTarget proxyTarget = m_targets[index];
            m_targets.RemoveAt(index);
            RevertEffects(new CombatTarget(a_target), proxyTarget.EffectMask);
        }
    }
}
