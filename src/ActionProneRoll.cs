/*
 * Makes a prone actor roll sideways away from an attacker. Begin clears the prone state, picks a
 * side from the attacker's facing, plays the matching animation and stops the NavMeshAgent. Each
 * Process then moves the agent along m_rollCurve over a frame-based duration, counted at 30 frames
 * per second. The action completes when the animator leaves the m_rollAnimationExit state.
 */
using Fentera;
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.AI;

public class ActionProneRoll : Fentera.Action
{
    [SerializeField]
    private string m_rollAnimationLeft = "ProneRollLeft";
    [SerializeField]
    private string m_rollAnimationRight = "ProneRollRight";
    [SerializeField]
    private string m_rollAnimationExit = "ProneRoll_To_Idle";

    /// <summary>
    /// Maps roll progress from 0 to 1 onto the fraction of m_rollDistance already covered.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_rollCurve = AnimationCurve.Linear(0, 0, 1, 1);

    /// <summary>
    /// Roll length in frames at 30 per second: 20 frames take about 0.667s.
    /// </summary>
    [SerializeField]
    private int m_rollFrames = 20;

    [SerializeField]
    private int m_rollStartFrame;

    [SerializeField]
    private float m_rollDistance = 1.5f;

    [SerializeField]
    private float m_rollDirectionTolerance = 0.3f;

    private Vector3 m_origin;
    private Vector3 m_direction;
    /// <summary>
    /// Time at which movement begins, i.e. Begin time plus the start-frame delay.
    /// </summary>
    private float m_moving;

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

    private NavMeshAgent NavMeshAgent
    {
        get
        {
            return Actor.GetComponent<NavMeshAgent>();
        }
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // The active stimulus is expected to be a StimulusProneRoll; its Attacker is read below.
        StimulusProneRoll stimulus = Actor.ActiveStimulus as StimulusProneRoll;

        // Clear Prone State
        Controller.Prone = null;

        Transform transform = Actor.transform;

        Vector3 right = transform.right;
        Vector3 left = -right;
        // In both coin-flip branches, moving along the actor's true right plays
        // m_rollAnimationRight and moving left plays m_rollAnimationLeft; the flip only changes
        // which side is tested first.
        string animLeft = m_rollAnimationRight;
        string animRight = m_rollAnimationLeft;

        // Random left or right rolls to support animations where these vary slightly
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            left = transform.right;
            right = -left;
            animLeft = m_rollAnimationLeft;
            animRight = m_rollAnimationRight;
        }

        // The candidate side is chosen unless the attacker faces against it past the tolerance:
        // with 0.3, a dot of -0.2 picks it and -0.5 picks the other side.
        string anim = string.Empty;

        // Could raycast for hits if there are complications with this simple dot-based algorithm:
        if (Vector3.Dot(stimulus.Attacker.transform.forward, right) > -m_rollDirectionTolerance)
        {
            m_direction = right;
            anim = animLeft;
        }
        else
        {
            m_direction = left;
            anim = animRight;
        }

        m_origin = transform.position;
        // With m_rollStartFrame 6, movement starts 0.2s after Begin.
        m_moving = Time.time + (m_rollStartFrame / 30.0f);

        NavMeshAgent nma = NavMeshAgent;
        // The agent is held at its current spot; during the roll, position changes come only from
        // Move in Process.
        nma.SetDestination(m_origin);
        nma.isStopped = true;

        AnimatorProxy animator = Animator;
        animator.Trigger(anim);
        animator.SetStateExitedDelegate(m_rollAnimationExit, OnAnimationExit);
    
        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        NavMeshAgent nma = NavMeshAgent;

        // Move
        float rollTime = m_rollFrames / 30.0f;
        // Before m_moving, progress clamps to 0; with 20 frames, 0.333s after the start gives 0.5,
        // so the linear curve places the actor 0.75 along a 1.5 roll.
        float progress = Mathf.Clamp01((Time.time - m_moving) / rollTime);
        float add = m_rollCurve.Evaluate(progress);
        Vector3 desiredPosition = m_origin + (m_direction * (add * m_rollDistance));
        // The delta is measured from the current position to an absolute target, so steps do not
        // accumulate error.
        Vector3 delta = (desiredPosition - Actor.transform.position);
        nma.Move(delta);

        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animator = Animator;
        // Removes the exit callback and resets both roll triggers, whichever one fired.
        animator.SetStateExitedDelegate(m_rollAnimationExit, null);
        animator.ResetTrigger(m_rollAnimationRight);
        animator.ResetTrigger(m_rollAnimationLeft);

        base.Complete();
    }

    private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }
}
