/*
 * Runs a summon animation and, through Check, picks a random portal transform near the actor for
 * ActionPortalGoblin to read. The static Summoning counter is shared by every instance, and Check
 * refuses while it is non-zero, so only one summon runs at a time. Begin registers a state-exit
 * callback and an animation-event handler; Complete removes both, hides the horn and decrements
 * the counter. Animation events from the summon state drive the horn attach node and post a custom
 * stimulus on "hit".
 */
#pragma warning disable 108
using Fentera;
using System;
using System.Linq;
using UnityEngine;

public class ActionPortalSummonGoblin : Fentera.Action, IActionCondition
{
    [SerializeField]
    private string m_animation = "Summon";

    /// <summary>
    /// Passed whole to the range query; if that finds nothing, only x is passed for a second query.
    /// </summary>
    [SerializeField]
    private Vector2 m_range = new Vector2(5, 15);

    /// <summary>
    /// Attach node toggled by the horn events; an empty name turns both toggles into no-ops.
    /// </summary>
    [SerializeField]
    private string m_hornAttach = "horn_hand";

    public Transform PortalTransform
    {
        get
        {
            return m_portalTransform;
        }
    }

    private AIController Controller
    {
        get
        {
            return Actor.GetComponent<AIController>();
        }
    }

    private AnimatorProxy Animator
    {
        get
        {
            return Controller.Animator;
        }
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        AnimatorProxy animator = Animator;
        animator.Trigger(m_animation);

        // Leaving the summon state calls Complete, which ends the action.
        animator.SetStateExitedDelegate(m_animation, OnAnimationExit);

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;

        // Raised here and lowered in Complete; while it is non-zero, Check fails on every
        // instance.
        Summoning++;

        return true;
    }

    public override void Complete()
    {
        // Hides the horn in case the action ends before a horn_off event arrives.
        OnHornOff();

        AnimatorProxy animator = Animator;
        // Unregisters the exit callback so a later exit of the same state does not call Complete
        // again.
        animator.SetStateExitedDelegate(m_animation, null);

        animator.ResetTrigger(m_animation);

        AnimatorEvents animatorEvents = AnimatorEvents.Get(animator);
        animatorEvents.OnAnimationEvent -= OnAnimationEvent;

        Summoning--;

        base.Complete();
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        // Events from other animator states are ignored.
        if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
        {
            return;
        }

        string value = a_animationEvent.stringParameter;

        switch (value)
        {
            case "hit":
            {
                OnHit();
            }
            break;

            case "horn_on":
            {
                OnHornOn();
            }
            break;

            case "horn_off":
            {
                OnHornOff();
            }
            break;
        }
    }

    private void OnHornOn()
    {
        if (string.IsNullOrEmpty(m_hornAttach))
        {
            return;
        }

        Transform attachTransform = Controller.Model.FindAttachNode(m_hornAttach);
        attachTransform.gameObject.SetActive(true);
    }

    private void OnHornOff()
    {
        if (string.IsNullOrEmpty(m_hornAttach))
        {
            return;
        }

        Transform attachTransform = Controller.Model.FindAttachNode(m_hornAttach);
        attachTransform.gameObject.SetActive(false);
    }

    private void OnHit()
    {
        PostCustomStimulus();
    }

    public int CheckCost
    {
        get
        {
            return 20;
        }
    }

    /// <summary>
    /// Set by Check, read through PortalTransform by ActionPortalGoblin; null after a failed
    /// search.
    /// </summary>
    private Transform m_portalTransform;
    private static int Summoning;

    public bool Check()
    {
        var combat = CombatEncounter.Instance;

        // Requires a live encounter whose duration has elapsed and no summon in progress anywhere.
        if (combat == null || !combat.HasDurationElapsed || Summoning != 0)
        {
            return false;
        }

        // PortalManager is preferred; Level supplies the portal list only when no manager instance
        // exists.
        if (PortalManager.Instance != null)
        {
            var portals = PortalManager.Instance.GetPortalTransformsInRange(transform.position, m_range);

            // Falls back to a query with m_range.x alone; if that is empty too, the stored
            // transform is cleared and Check fails.
            if (portals.Count == 0)
            {
                portals = PortalManager.Instance.GetPortalTransformsInRange(transform.position, m_range.x);
                if (portals.Count == 0)
                {
                    m_portalTransform = null;
                    return false;
                }
            }

            // The integer overload excludes the upper bound, so with 3 portals the index is 0, 1
            // or 2.
            int index = UnityEngine.Random.Range(0, portals.Count);
            m_portalTransform = portals[index];
        }
        else
        {
            var portals = Level.Instance.GetPortalTransformsInRange(transform.position, m_range);

            if (portals.Count == 0)
            {
                portals = Level.Instance.GetPortalTransformsInRange(transform.position, m_range.x);
                if (portals.Count == 0)
                {
                    m_portalTransform = null;
                    return false;
                }
            }

            int index = UnityEngine.Random.Range(0, portals.Count);
            m_portalTransform = portals[index];
        }

        return true;
    }
}
