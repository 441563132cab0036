/*
 * Plays a portal-exit animation on the actor and halts its NavMeshAgent, then reports IsDone once
 * m_delay seconds have passed since Begin. Check lets the action run only while a combat encounter
 * exists whose data lists an exit-trigger objective with a completion trigger set. Begin reads the
 * Controller and NavMeshAgent components without null checks, so the actor needs both.
 */
#pragma warning disable 108
using Fentera;
using System;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Play a portal out animation
/// Pre-condition: Has the completion criteria of at least one CombatObjectiveExitTrigger (i.e. still worth escaping)
/// </summary>
public class ActionPortalEscape : Fentera.Action, IActionCondition, IActionLevelOut
{
    [SerializeField]
    private string m_animation;
    /// <summary>
    /// Time at which Begin ran; IsDone measures elapsed time from here.
    /// </summary>
    private float m_time;

    [SerializeField]
    private float m_delay = 0.1f;

    public bool IsDone 
    {
        // With the default delay of 0.1, a Begin at time 10.0 reports done from 10.1 onward.
        get { return (Time.time - m_time >= m_delay); }
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        m_time = Time.time;

        Controller controller = Actor.GetComponent<Controller>();
        controller.Animator.Animator.SetTrigger(m_animation);

        NavMeshAgent agent = Actor.GetComponent<NavMeshAgent>();
        agent.isStopped = true;

        return true;
    }

    /// <summary>
    /// Fixed cost reported for running Check, which scans the encounter's objective list.
    /// </summary>
    public int CheckCost
    {
        get
        {
            return 2;
        }
    }

    public bool Check()
    {
        var currentEncounter = CombatEncounter.Instance;

        if (currentEncounter == null)
        {
            return false;
        }

        var data = currentEncounter.GetData();

        if (data != null)
        {
            var objectives = data.Objectives;
            for (int i = 0; i < objectives.Count; i++)
            {
                var objective = objectives[i];
                var exitTriggerObjective = objective as CombatObjectiveExitTrigger;

                if (exitTriggerObjective != null && exitTriggerObjective.CompletionTrigger != null)
                {
                    // The first matching objective is enough; the rest of the list is not
                    // examined.
                    return true; // Still valid for level out / escape
                }
            }
        }

        // No encounter, no data, or no exit objective with a completion trigger all end here.
        return false;
    }
}
