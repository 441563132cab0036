using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A combat applicant that applies to the targetables inside its trigger collider: setting ApplyToTargets applies
/// to all those inside, and while it stays set, to those that enter; those that leave have the effects reverted.
/// </summary>
public class CombatApplicantTrigger : CombatApplicant
{
    private List<Targetable> m_targets = new List<Targetable>();
    private bool m_applyToTargets;

    public List<Targetable> Targets { get { return m_targets; } }

    public bool ApplyToTargets
    {
        get { return m_applyToTargets; }
        set
        {
            // Only the change from off to on applies to those already inside, so setting it on
            // twice applies nothing twice. Turning it off reverts nothing; effects stay until the
            // target leaves.
            if (value && !m_applyToTargets)
            {
                for (int i = 0; i < m_targets.Count; ++i)
                    Apply(new CombatTarget(m_targets[i]));
            }
            m_applyToTargets = value;
        }
    }

    private void OnTriggerEnter(Collider a_collider)
    {
        Targetable targetable = TargetUtils.GetTargetable(a_collider);
        // Several colliders of one targetable count once.
        if (targetable == null || m_targets.Contains(targetable))
            return;

        m_targets.Add(targetable);
        if (m_applyToTargets)
            Apply(new CombatTarget(targetable));
    }

    private void OnTriggerExit(Collider a_collider)
    {
        Targetable targetable = TargetUtils.GetTargetable(a_collider);
        // Only a listed targetable is reverted. If nothing was applied to it, Revert finds no mask
        // and does nothing.
        if (targetable == null || !m_targets.Remove(targetable))
            return;

        Revert(new CombatTarget(targetable));
    }
}
