/*
 * Plays a hit-reaction animation on an AI actor that was struck, turns it to face the hit, and
 * picks a follow-up action by weighted random choice. Begin triggers the animation, registers an
 * exit delegate and a root-motion hook, and raises the controller's IgnoreHits. Complete reverses
 * each of these steps. The chosen action is posted as a stimulus when the animation state exits,
 * and also at once in Begin if that option is Immediate.
 */
using System;
using UnityEngine;
using AnimatorParameter = UnityEngine.AnimatorControllerParameter;
using AnimatorParameterType = UnityEngine.AnimatorControllerParameterType;
using Fentera;

public class ActionAntiBully : Fentera.Action
{
    [Serializable]
    public class Option
    {
        /// <summary>
        /// Neither means the option allows any hand; any other value must share a flag with the
        /// player's weapon handedness.
        /// </summary>
        [EnumFlag]
        public Handedness Handedness;
        public Fentera.Action Action;
        public float Weight;
        public bool PlayerOnly;
        public bool Immediate;
    }

    [SerializeField]
    Option[] m_options;
    [SerializeField]
    string m_animation = "HitAntiBully";

    AIController Controller
    {
        get
        {
            return Actor.GetComponent<AIController>();
        }
    }

    AnimatorProxy Animator
    {
        get
        {
            return Controller.Animator;
        }
    }

    Option m_option;

    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        // Begin reads LastHitBy.Value from this running action, so an ActionHitByCount with a
        // recorded hit must already be running.
        var hitByCount = Actor.GetRunningAction<ActionHitByCount>();

        var animator = Animator;
        animator.Trigger(m_animation);
        animator.SetStateExitedDelegate(m_animation, OnAnimationExit);
        
        // Hook up the animator move
        var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
        if (animatorMove != null)
        {
            animatorMove.OnMove += OnDeltaMove;
        }
        
        var controller = Controller;
        // IgnoreHits is a counter; Complete decrements it, so the increments and decrements stay
        // paired.
        controller.IgnoreHits++;

        bool lastHitByPlayer = hitByCount.LastHitBy.Value.Source != null &&
            hitByCount.LastHitBy.Value.Source.Controller is PlayerController;
        
        Vector3 forward = hitByCount.LastHitBy.Value.Direction;
        forward.y = 0;
        forward.Normalize();
        // The hit direction is flattened to the horizontal plane, and the actor turns to face back
        // along it, toward the hit.
        ActorTransform.rotation = Quaternion.LookRotation(-forward);
        
        Handedness playerHandedness = Player.Instance.PlayerController.WeaponHandedness;
        
        bool canBlock = controller.CanBlock;
        bool isAttacker = AIManager.Instance.CanCombatantAttack(controller.Target, controller, false);
        float totalWeight = 0.0f;
        
        foreach (Option option in m_options)
        {
            if (!CheckOption(option, playerHandedness, lastHitByPlayer, canBlock, isAttacker))
                continue;
            totalWeight += option.Weight;
        }

        // Example: with passing weights 1 and 3, the total is 4. If rnd is 2.5, the running sum is
        // 1 after the first option and 4 after the second, so the second is chosen. If no option
        // passes, m_option stays null and nothing is posted.
        float rnd = UnityEngine.Random.Range(0.0f, totalWeight);
        float cumulativeWeight = 0.0f;
        m_option = null;
        foreach (Option option in m_options)
        {
            if (!CheckOption(option, playerHandedness, lastHitByPlayer, canBlock, isAttacker))
                continue;
            cumulativeWeight += option.Weight;
            if (cumulativeWeight >= rnd)
            {
                m_option = option;
                break;
            }
        }
        
        if (m_option != null && m_option.Immediate)
        {
            Actor.PostStimulus(new StimulusAntiBully(m_option.Action));
        }
        
        return true;
    }
    
    public override void Complete()
    {
        var animator = Animator;
        animator.SetStateExitedDelegate(m_animation, null);
        animator.ResetTrigger(m_animation);
        // Unhook the animator move
        if (animator != null)
        {
            if (animator.Animator != null)
            {
                var animatorMove = animator.Animator.GetComponent<AnimatorMove>();
                if (animatorMove != null)
                {
                    animatorMove.OnMove -= OnDeltaMove;
                }
            }
        }

        // Complete assumes Begin succeeded, because it undoes the IgnoreHits increment
        // unconditionally.
        Controller.IgnoreHits--;
        base.Complete();
    }
    
    void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
    {
        if (m_option != null)
            Actor.PostStimulus(new StimulusAntiBully(m_option.Action));
        // The exit delegate ends the action itself, so Complete is reached through the animation
        // rather than through a timer.
        Complete();
    }
    
    void OnDeltaMove(Vector3 a_deltaPosition, Quaternion a_deltaRotation)
    {
        var actorTransform = ActorTransform;
        // Root motion is added to the position, and the rotation delta is post-multiplied, which
        // applies it in the actor's local frame.
        actorTransform.SetPositionAndRotation(
            actorTransform.position + a_deltaPosition,
            actorTransform.rotation * a_deltaRotation);
    }
    
    /// <summary>
    /// An option is rejected if it needs a player hit, a matching hand, the ability to block, or
    /// permission to attack, and that condition is not met.
    /// </summary>
    bool CheckOption(Option a_option, Handedness a_handedness, bool a_lastHitByPlayer, bool a_canBlock, bool a_isAttacker)
    {
        if (a_option.PlayerOnly && !a_lastHitByPlayer)
            return false;
        if (a_option.Handedness != Handedness.Neither &&
            (a_option.Handedness & a_handedness) == 0)
            return false;
        if (a_option.Action is ActionBlock && !a_canBlock)
            return false;
        if (a_option.Action is IActionAICombat && !a_isAttacker)
            return false;
        return true;
    }
}
