/*
 * Decides whether the owning action's actor is the closest to, or the furthest from, its AI
 * target. It is compared only with other combat targets that share that target and pass the
 * filters. It walks CombatManager's target list, skipping itself and targets without an AI
 * controller or with a different target. It fails at the first qualifying rival that beats it.
 */
using System.Linq;
using UnityEngine;

[TaxonomyDescription("Selects Closest Or Furthest From Target, Based Of Other Selection Conditions.")]
public class ConditionRelativeDistanceToTarget: Condition
{
    public enum CheckType
    {
        Closest = 0,
        Furthest = 1
    }

    [SerializeField] private Transform m_filters;
    [SerializeField] private CheckType m_check = CheckType.Closest;

    private CombatFilter[] m_cachedFilters;

    private CombatFilter[] Filters
    {
        get
        {
            if (m_cachedFilters == null)
            {
                // With no m_filters, the CombatFilter children of this object's own transform are
                // used; the array is cached after the first read.
                m_cachedFilters = (m_filters != null ? m_filters : transform).GetChildren<CombatFilter>().ToArray();
            }

            return m_cachedFilters;
        }
    }

    public override bool Check()
    {
        Fentera.Action thisAction = Owner as Fentera.Action;
        if (object.ReferenceEquals(thisAction, null))
        {
            return false;
        }

        Targetable local = thisAction.ActorTargetable;
        if (object.ReferenceEquals(local, null))
        {
            return false;
        }

        if (object.ReferenceEquals(local.AIController, null) || object.ReferenceEquals(local.AIController.Target, null))
        {
            return false;
        }

        Targetable target = local.AIController.Target;
        // Squared distances are compared throughout, which keeps the ordering without taking a
        // square root.
        float localDistance = target.DistanceSq(local);

        var targets = CombatManager.Instance.Targets;
        for (var i = 0; i < targets.Count; i++)
        {
            Targetable otherTargetable = targets[i];

            if (object.ReferenceEquals(local, otherTargetable)) continue;
            if (object.ReferenceEquals(otherTargetable.AIController, null)) continue;

            if (!object.ReferenceEquals(target, otherTargetable.AIController.Target)) continue;

            bool checkedOk = true;

            var filters = Filters;
            foreach (var filter in filters)
            {
                if (!filter.DoCheck(local, otherTargetable))
                {
                    checkedOk = false;
                    break;
                }
            }

            if (!checkedOk) continue;

            float otherDistance = target.DistanceSq(otherTargetable);

            // True when mode and comparison disagree. Example: Closest with local 4 and rival 9
            // gives true ^ true = false, so the loop goes on. A tie fails Closest but passes
            // Furthest.
            if ((m_check == CheckType.Closest) ^ (localDistance < otherDistance))
            {
                return false;
            }
        }

        // Also reached when no other targetable shares the target.
        return true;
    }
}
