using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A volume below a drop: a combatant falling into it screams (the effect of its controller's effect set),
/// and OnTargetEntered tells who fell (achievements count enemies thrown off). Each one counts once.
/// </summary>
public class FallingScreamTrigger : MonoBehaviour
{
    public delegate void TargetEnteredDelegate(Targetable a_target);

    public static TargetEnteredDelegate OnTargetEntered;

    [SerializeField]
    private string m_screamEffect = null;

    private HashSet<Targetable> m_entered = new HashSet<Targetable>();

    private void OnTriggerEnter(Collider a_other)
    {
        Targetable targetable = a_other.GetTargetable();
        // HashSet.Add returns false for a target already seen, so each targetable screams and is
        // reported only once for this trigger, even if it has several colliders.
        if (targetable == null || !m_entered.Add(targetable))
            return;

        Controller controller = targetable.GetComponent<Controller>();
        // An empty effect name skips the scream, but the target is still reported.
        if (controller != null && !string.IsNullOrEmpty(m_screamEffect))
            controller.EffectSet.Trigger(m_screamEffect, controller.Model);

        if (OnTargetEntered != null)
            OnTargetEntered(targetable);
    }
}
