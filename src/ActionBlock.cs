/*
 * Holds a block. Begin sets the controller's Blocking flag unless m_dummyBlock is set, plays the
 * block animation and start effect, and routes root motion to the actor. Process can turn the
 * actor toward move input and, once the block conditions fail, triggers the block end animation.
 * The action completes when that end state exits, or after m_blockEndFrameMax frames counted at 30
 * per second, whichever comes first. For a PlayerController, the start and stop effects play on
 * the equipped shield instead of the controller.
 */
using System;
using UnityEngine;
using AnimatorParameter = UnityEngine.AnimatorControllerParameter;
using AnimatorParameterType = UnityEngine.AnimatorControllerParameterType;
using Fentera;

public class ActionBlock : Fentera.Action, IActionCondition
{
    [SerializeField]
    string m_blockAnim = "Block";
    [SerializeField]
    ConditionAND m_blockCondition;
    [SerializeField]
    float m_rotationRate;
    [SerializeField]
    bool m_dummyBlock;
    [SerializeField]
    int m_blockEndFrameMax = 60;
    
    bool m_animatorMoveCallRemoved;
    Controller m_controller;
    /// <summary>
    /// Frame the block began; Check stays false on that frame.
    /// </summary>
    int m_startFrame;
    /// <summary>
    /// Null while the block is held; set to the time the end animation was triggered.
    /// </summary>
    float? m_blockCompletingTime;
    
    Controller Controller
    {
        get
        {
            return Actor.GetComponent<Controller>();
        }
    }
    
    AnimatorProxy Animator
    {
        get
        {
            return Controller.Animator;
        }
    }
    
    string BlockEndAnim
    {
        get
        {
            // For example, "Block" gives "BlockEnd".
            return m_blockAnim + "End";
        }
    }
    
    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        m_controller = Controller;
        m_startFrame = Time.frameCount;
        if (!m_dummyBlock)
        {
            m_controller.Blocking = true;
        }
        EffectSet hitEffectSet = m_controller.EffectSet;
        Model hitModel = m_controller.Model;
        m_blockCompletingTime = null;
        
        // Players show block effects on their shield rather than on the controller's own effect
        // set and model.
        PlayerController controller = m_controller as PlayerController;
        if (controller != null)
        {
            hitEffectSet = controller.Inventory.Shield.EffectSet;
            hitModel = controller.Inventory.Shield.Model;
        }

        var animator = Animator;

        // Reset on each Begin so RemoveAnimMoveCallback detaches the handler only once per run.
        m_animatorMoveCallRemoved = false;
        var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
        animatorMove.OnMove += OnDeltaMove;
        // Clears any stale end trigger so the new block does not end at once.
        animator.ResetTrigger(BlockEndAnim);
        animator.Trigger(m_blockAnim);
        animator.SetStateExitedDelegate(BlockEndAnim, OnBlockEndAnimationExit);
        if (hitEffectSet != null && hitModel != null)
        {
            hitEffectSet.Trigger("block_start", hitModel);
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
            return false;

        if (m_rotationRate > 0.0f)
        {
            // Face the movement direction
            Vector2 movement = InputManager.Instance.GetRelativeAxis(InputAxis.Move);
            Vector3 forward = new Vector3(movement.x, 0, movement.y).normalized;
            // With no move input it keeps the current facing, so LookRotation never gets a zero
            // vector.
            if (forward.magnitude == 0)
                forward = Actor.transform.forward;
            Quaternion desiredRotation = Quaternion.RotateTowards(
                Actor.transform.rotation,
                Quaternion.LookRotation(forward),
                m_rotationRate * Time.deltaTime);
            Actor.transform.rotation = desiredRotation;
        }

        if (m_blockCompletingTime != null)
        {
            // For example, 60 frames gives 2 seconds; percent reaches exactly 1 once 2 seconds
            // have passed since the end trigger, and the action completes even if the end state
            // never exits.
            float seconds = ((float)m_blockEndFrameMax) / 30;
            float percent = Mathf.Clamp01((Time.time - (float)m_blockCompletingTime) / seconds);
            if (percent == 1.0f)
            {
                Complete();
                return false;
            }
        }
        else if (!CheckBlockConditions())
        {
            Animator.Trigger(BlockEndAnim);
            m_blockCompletingTime = Time.time;
        }

        return true;
    }
    
    void OnBlockEndAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        // The timer in Process may already have completed the action.
        if (!IsRunning)
            return;
        Complete();
    }
    
    public override void Complete()
    {
        if (!m_dummyBlock)
        {
            m_controller.Blocking = false;
        }
        EffectSet hitEffectSet = m_controller.EffectSet;
        Model hitModel = m_controller.Model;
        PlayerController controller = m_controller as PlayerController;
        if (controller != null)
        {
            controller.Combat.ResetAttack(true, true);
            hitEffectSet = controller.Inventory.Shield.EffectSet;
            hitModel = controller.Inventory.Shield.Model;
        }
        if (hitEffectSet != null && hitModel != null)
        {
            hitEffectSet.Trigger("block_stop", hitModel);
        }
        
        RemoveAnimMoveCallback();
        Animator.ResetTrigger(m_blockAnim);
        Animator.ResetTrigger(BlockEndAnim);
        Animator.SetStateExitedDelegate(BlockEndAnim, null);

        base.Complete();
    }

    bool CheckBlockConditions()
    {
        return m_blockCondition == null || m_blockCondition.Check();
    }
    
    void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        Complete();
    }
    
    void RemoveAnimMoveCallback()
    {
        // Guarded so the handler is detached only once per run.
        if (!m_animatorMoveCallRemoved)
        {
            m_animatorMoveCallRemoved = true;
            var animatorMove = Animator.Animator.GetComponent<AnimatorMove>();
            animatorMove.OnMove -= OnDeltaMove;
        }
    }
    
    void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        var actorTransform = ActorTransform;
        actorTransform.SetPositionAndRotation(
            actorTransform.position + a_deltaPosition,
            actorTransform.rotation * a_deltaRotation);
    }

    public int CheckCost
    {
        get
        {
            return 1;
        }
    }
    
    public bool Check()
    {
        // True only while the block runs and from the frame after it began, so a condition using
        // it cannot pass on the starting frame.
        return IsRunning && Time.frameCount > m_startFrame;
    }
}
