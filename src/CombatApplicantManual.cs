using UnityEngine;

/// <summary>
/// A combat applicant that its owner applies when it chooses: to its set target, or else at its own position.
/// </summary>
public class CombatApplicantManual : CombatApplicant
{
    [SerializeField]
    private Targetable m_target;

    public CombatTarget GetTarget()
    {
        return GetTarget(m_target);
    }

    public CombatTarget GetTarget(Targetable a_target)
    {
        // With no targetable, the target is position-only, at this object's position.
        if (a_target != null)
            return new CombatTarget(a_target, a_target.transform.position);

        return new CombatTarget(transform.position);
    }
}
