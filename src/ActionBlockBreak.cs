/*
 * Breaks an actor's block. Begin raises DisableBlock, can switch a named limb to ragdoll with an
 * impulse from the last hit, and plays a limb effect. Complete lowers DisableBlock, so each Begin
 * must be paired with one Complete.
 */
using System;
using UnityEngine;
using AnimatorParameter = UnityEngine.AnimatorControllerParameter;
using AnimatorParameterType = UnityEngine.AnimatorControllerParameterType;
using Fentera;

public class ActionBlockBreak : Fentera.Action
{
    [SerializeField]
    string m_limbToBreak;
    [SerializeField]
    string m_limbEffect;
    
    Controller Controller
    {
        get
        {
            return Actor.GetComponent<Controller>();
        }
    }

    Model Model
    {
        get
        {
            return Controller.Model;
        }
    }

    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        var controller = Controller;
        controller.DisableBlock++;

        // A missing node or RagdollLimb skips only the ragdoll; the limb effect still plays.
        if (!string.IsNullOrEmpty(m_limbToBreak))
        {
            Transform node = Model.FindAttachNode(m_limbToBreak);
            if (node != null)
            {
                RagdollLimb ragdoll = node.GetComponent<RagdollLimb>();
                if (ragdoll != null)
                {
                    Hit lastHitBy = controller.LastHitBy;
                    HitImpulse impulse = lastHitBy.Effect.Impulse;
                    // The hit direction is rotated by the impulse's pitch, yaw and roll, then
                    // scaled by Strength. With zero angles and Strength 10, the limb is pushed 10
                    // units along the hit direction.
                    Quaternion impulseRotation = Quaternion.Euler(
                        impulse.Pitch,
                        impulse.Yaw,
                        impulse.Roll);
                    Vector3 impulseVector = impulseRotation * lastHitBy.Direction * impulse.Strength;
                    ragdoll.SwitchToRagdoll(lastHitBy.Position, impulseVector);
                }
            }
        }
        
        controller.EffectSet.Trigger(m_limbEffect, controller.Model);

        return true;
    }

    public override void Complete()
    {
        Controller.DisableBlock--;
        base.Complete();
    }
}
