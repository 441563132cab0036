/*
 * Holds an animator boolean true from Begin until Complete, so a looping animation plays for as
 * long as the action runs. Start caches the actor's Controller and its animator proxy for Begin
 * and Complete to use.
 */
using System;
using UnityEngine;
using AnimatorParameter = UnityEngine.AnimatorControllerParameter;
using AnimatorParameterType = UnityEngine.AnimatorControllerParameterType;
using Fentera;

public class ActionAnimationLoop : Fentera.Action
{
    [SerializeField]
    string m_animatorBoolean;
    Controller m_controller;
    AnimatorProxy m_animator;

    protected override void Start()
    {
        base.Start();
        m_controller = Actor.GetComponent<Controller>();
        m_animator = m_controller.Animator;
    }

    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        m_animator.SetBool(m_animatorBoolean, true);
        return true;
    }
    
    public override void Complete()
    {
        m_animator.SetBool(m_animatorBoolean, false);
        base.Complete();
    }
}
