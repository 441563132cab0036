/*
 * Plays a hit reaction on the player when a StimulusRatmanKingReaction is active. Begin clears the
 * stun, prone and frozen states, resets the attack, triggers the reaction animation and turns the
 * actor against the sender's forward. When that animation exits, the action either posts its
 * custom stimulus or completes, and Complete removes the exit delegate and the trigger.
 */
using Fentera;
using UnityEngine;
using UnityEngine.AI;

public class ActionTeleportRatmanKingReaction : Fentera.Action
{
    [SerializeField]
    string m_animation = "Hit";

    #region Properties (Private)

    PlayerController Controller
    {
        get { return Actor.GetComponent<PlayerController>(); }
    }

    AnimatorProxy Animator
    {
        get { return Controller.Animator; }
    }

    NavMeshAgent NavMeshAgent
    {
        get { return Actor.GetComponent<NavMeshAgent>(); }
    }

    Targetable Targetable
    {
        get { return Actor.GetComponent<Targetable>(); }
    }

    #endregion

    #region Action

    #region Action (Public)

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        // Expects the active stimulus to be the one posted by the teleport action; its Action
        // supplies the attacker used for facing below.
        StimulusRatmanKingReaction stimulus = Actor.ActiveStimulus as StimulusRatmanKingReaction;
        PlayerController controller = Controller;
        controller.Stunned = null;
        controller.Prone = null;
        controller.Frozen = null;
        controller.Combat.ResetAttack(true, true);
        
        AnimatorProxy animator = controller.Animator;
        if (animator != null)
        {
            animator.Trigger(m_animation);
            animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
        }

        // Faces the opposite of the attacker's forward direction.
        Actor.transform.rotation = Quaternion.LookRotation(-stimulus.Action.Actor.transform.forward);

        return true;
    }

    public override void Complete()
    {
        AnimatorProxy animator = Animator;
        if (animator != null)
        {
            animator.SetStateExitedDelegate(m_animation, null);
            animator.ResetTrigger(m_animation);
        }
        
        StopAllCoroutines();

        base.Complete();
    }

    #endregion

    #region Action (Private)

    void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // PostStimulii comes from the base Action and chooses between handing off through a custom
        // stimulus and ending here.
        if (PostStimulii)
        {
            PostCustomStimulus();
        }
        else
        {
            Complete();
        }
    }
    
    #endregion

    #endregion
}
