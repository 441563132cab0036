/*
 * Reports whether a prone target can be found for the context controller. The search uses the
 * range and angle of a PlayerCombatProne component, plus CombatFilter children as extra tests. For
 * a player, the search direction follows the move input, falling back to the controller's forward
 * when there is no input. Other controllers search along their forward, with 360 added to the
 * angle. The filters are gathered once and cached, and every filter must pass for a candidate to
 * count.
 */
using UnityEngine;
using System.Linq;

[TaxonomyDescription("Check If Prone Target Exists")]
public class ConditionProneTarget : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private Transform m_filters;

    private Targetable m_conditionSource;
    private CombatFilter[] m_cachedFilters;

    public override int CheckCost
    {
        get { return 50; }
    }

    private CombatFilter[] Filters
    {
        get
        {
            // Built on first access and then reused, so children added under m_filters later are
            // not seen; with no m_filters the array is empty and every candidate passes.
            if (m_cachedFilters == null)
            {
                if (m_filters != null)
                {
                    m_cachedFilters = m_filters.GetChildren<CombatFilter>().ToArray();
                }
                else
                {
                    m_cachedFilters = new CombatFilter[0];
                }
            }

            return m_cachedFilters;
        }
    }

    public override bool Check()
    {
        Controller contextController = BehaviourUtils.GetContextController((Condition)this, m_context);
        if (object.ReferenceEquals(contextController, null))
        {
            return false;
        }

        PlayerCombatProne polePlungeAttack;
        Vector3 direction;

        float erroneousAngle = 0;

        PlayerController playerController = contextController as PlayerController;
        if (playerController != null)
        {
            polePlungeAttack = playerController.Combat.Prone;

            Vector2 inputDirection = Fentera.InputManager.Instance.GetRelativeAxis(InputAxis.Move);
            direction = new Vector3(inputDirection.x, 0, inputDirection.y).normalized;

            // A normalized vector has length 1 or 0, so this only catches the no-input case and
            // falls back to facing direction.
            if (direction.sqrMagnitude < 0.1f)
            {
                direction = contextController.transform.forward;
            }
        }
        else
        {
            // fallback for non-player controllers
            polePlungeAttack = contextController.transform.GetChild<PlayerCombatProne>();
            direction = contextController.transform.forward;
            erroneousAngle = 360;
        }

        // Kept in a field because CheckFilters runs as a callback inside FindProneTarget and needs
        // this source to hand to each filter.
        m_conditionSource = contextController.Targetable;

        var target = TargetUtils.FindProneTarget(m_conditionSource, direction, polePlungeAttack.Range, polePlungeAttack.Angle + erroneousAngle, CheckFilters);

        return target != null;
    }

    /// <summary>
    /// Callback for FindProneTarget: true only if every cached filter accepts the target with
    /// m_conditionSource as source, so Check must have set that field first.
    /// </summary>
    private bool CheckFilters(Targetable target)
    {
        var filters = Filters;
        foreach (var filter in filters)
        {
            if (!filter.DoCheck(m_conditionSource, target))
            {
                return false;
            }
        }

        return true;
    }
}
