/*
 * Plays a start or stop effect whenever the controller's stun state changes, checking it on every
 * Process frame and forcing the stunned state off when the action completes.
 */
using System;
using UnityEngine;

public class ActionDisabledEffects : Fentera.Action
{
    [SerializeField] private DisabledEffect m_stun = null;

    private Controller m_controller = null;

    protected Controller Controller { get { return m_controller; } }

    protected override void Start()
    {
        base.Start();
        m_controller = Actor.GetComponent<Controller>();
    }

    public override bool Begin()
    {
        if (!base.Begin())
        {
            return false;
        }

        return true;
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        ProcessDisabled(m_stun, m_controller.IsStunned());

        return true;
    }

    private void ProcessDisabled(DisabledEffect a_effect, bool a_active)
    {
        // Effects fire only on a change, so a stun lasting many frames plays the start effect once
        // and the stop effect once.
        if (a_active != a_effect.active)
        {
            a_effect.active = a_active;

            TriggerEffect(!a_active ? a_effect.stopEffect : a_effect.startEffect);
        }
    }

    private void TriggerEffect(string a_effect)
    {
        if (!string.IsNullOrEmpty(a_effect))
        {
            m_controller.EffectSet.Trigger(a_effect, m_controller.Model);
        }
    }

    public override void Complete()
    {
        // Treats completion as the stun ending, which plays the stop effect only if the start
        // effect had fired.
        ProcessDisabled(m_stun, false);

        base.Complete();
    }

    [Serializable]
    public class DisabledEffect
    {
        public string startEffect = null;
        public string stopEffect = null;
        /// <summary>
        /// Excluded from serialization, so it holds runtime state only.
        /// </summary>
        [NonSerialized] public bool active = false;
    }
}
