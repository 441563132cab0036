/*
 * Picks a target for this AI on each Process. In the play state, when its sacrifice action's Check
 * passes and the nav mesh agent is enabled, it looks for the nearest living ally with a Controller
 * inside m_sacrificeRange that has a complete nav path. Otherwise, or when no ally qualifies, it
 * takes the nearest attackable enemy within sight range. The chosen target, which is null outside
 * the play state, goes to the AI controller together with whether it may attack; attacking is off
 * while a hit or disabled action runs.
 */
using UnityEngine;
using UnityEngine.AI;
using Fentera;

public class ActionTargetLich : Action
{
    [SerializeField]
    private ActionSacrificeLich m_sacrificeAction;
    [SerializeField]
    private float m_sacrificeRange = 10.0f;

    /// <summary>
    /// Created once in Awake and reused by every CalculatePath call.
    /// </summary>
    private NavMeshPath m_path;

    private AIController Controller
    {
        get { return Actor.GetComponent<AIController>(); }
    }

    private Targetable Targetable
    {
        get
        {
            return Actor.GetComponent<Targetable>();
        }
    }

    private NavMeshAgent NavMeshAgent
    {
        get { return Actor.GetComponent<NavMeshAgent>(); }
    }

    protected override void Awake()
    {
        base.Awake();
        m_path = new NavMeshPath();
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        Targetable target = null;

        if (Game.Instance.ActiveGameState is GameState_Level_Play)
        {
            bool canSacrifice = m_sacrificeAction.Check();
            if (canSacrifice && NavMeshAgent.enabled)
            {
                target = FindSacrificeTarget();
            }
            // Falls back to a combat target when sacrifice is unavailable or no ally qualifies.
            if (!canSacrifice || target == null)
            {
                target = FindCombatTarget();
            }
        }

        // Attacking is blocked while the actor runs an ActionHit or an ActionDisabled.
        bool canAttackTarget = true;

        // Should we stop attacking?
        Actor actor = Actor;
        {
            ActionHit hit = actor.GetRunningAction<ActionHit>();
            if (hit != null)
            {
                canAttackTarget = false;
            }
        }
        {
            ActionDisabled disabled = actor.GetRunningAction<ActionDisabled>();
            if (disabled != null)
            {
                canAttackTarget = false;
            }
        }

        AIController controller = Controller;
        controller.Target = target;
        controller.CanAttackTarget = canAttackTarget;

        return true;
    }

    public override void Complete()
    {
        // Only the target is cleared; CanAttackTarget keeps its last value.
        Controller.Target = null;
        base.Complete();
    }

    private Targetable FindSacrificeTarget()
    {
        Targetable targetable = Targetable;
        NavMeshAgent navMeshAgent = NavMeshAgent;

        Targetable result = null;
        float bestTargetDistance = float.MaxValue;

        // The radius of 100 only narrows the search over the actor's own team; m_sacrificeRange
        // below sets the real limit.
        var targetables = targetable.EnumerateWithinRadius(100.0f, targetable.Team);
        for (int i = 0; i < targetables.size; ++i)
        {
            var candidate = targetables[i];

            var destroyable = candidate.GetComponent<Destroyable>();
            if (destroyable == null || destroyable.IsDead)
            {
                continue;
            }

            var controller = candidate.GetComponent<Controller>();
            if (controller == null)
            {
                continue;
            }

            float dist = targetable.Distance(candidate);
            // The path is computed only for in-range candidates that would beat the current best,
            // so the cheaper checks reject most candidates first.
            if (dist < m_sacrificeRange)
            {
                if ((result == null) || (dist < bestTargetDistance))
                {
                    if (navMeshAgent.CalculatePath(candidate.transform.position, m_path))
                    {
                        // Partial or invalid paths are rejected, so an unreachable ally is not
                        // chosen even when it is closer.
                        if (m_path.status == NavMeshPathStatus.PathComplete)
                        {
                            result = candidate;
                            bestTargetDistance = dist;
                        }
                    }
                }
            }
        }

        return result;
    }

    private Targetable FindCombatTarget()
    {
        Targetable targetable = Targetable;
        AIController controller = Controller;

        Targetable currentTarget = controller.Target;

        Targetable result = null;
        float bestTargetDistance = float.MaxValue;

        // Enemies are gathered out to sight range plus hysteresis so the current target can stay
        // selected a little beyond sight range.
        var targetables = targetable.EnumerateWithinRadius(controller.SightRange + controller.SightRangeHysteresis, targetable.GetOppositeTeam());
        for (int i = 0; i < targetables.size; ++i)
        {
            var candidate = targetables[i];
            if (!targetable.CanAttack(candidate) || candidate.IgnoreTargeting)
            {
                continue;
            }

            float dist = targetable.Distance(candidate);
            // For example, with a SightRange of 10 and a hysteresis of 2, the current target at 11
            // stays eligible but any other enemy at 11 does not.
            if ((dist < controller.SightRange) || (candidate == currentTarget))
            {
                // A closer candidate replaces the best only if its Team value is not lower; the
                // first eligible candidate is always taken.
                if ((result == null) || (dist < bestTargetDistance && candidate.Team >= result.Team))
                {
                    result = candidate;
                    bestTargetDistance = dist;
                }
            }
        }

        return result;
    }

}
