/*
 * Lets the player pick out a prone enemy to finish. Every m_postInterval seconds it looks for a
 * prone target in the direction of move input, or the actor's facing when there is no input. A
 * target with an actor gets a soft stimulus and a ProneFinisher hint; otherwise the hint is
 * stopped. Start caches the player controller and targetable used on every check.
 */
using Fentera;
using System;
using System.Diagnostics;
using UnityEngine;

public class ActionProneTargeting : Fentera.Action
{
    [SerializeField]
    private string m_softStimulusKey;
    [SerializeField]
    private float m_softStimulusTimeBuffer;

    private PlayerController m_controller;
    private Targetable m_targetable;
    /// <summary>
    /// Starts at 0, so the first Process runs a search immediately.
    /// </summary>
    private float m_nextPost;

    [SerializeField]
    private float m_postInterval = 0.1f;

    protected override void Start()
    {
        base.Start();

        m_controller = Actor.GetComponent<PlayerController>();
        m_targetable = Actor.GetComponent<Targetable>();
    }

    public override bool Process()
    {
        if (!base.Process())
        {
            return false;
        }

        // Find targets
        if (m_nextPost < Time.time)
        {
            Vector2 inputMove = InputManager.Instance.GetRelativeAxis(InputAxis.Move);
            // Zero input normalizes to a zero vector, which triggers the facing fallback below.
            Vector3 forward = new Vector3(inputMove.x, 0.0f, inputMove.y).normalized;

            if (forward.magnitude == 0.0f)
            {
                forward = transform.forward;
            }

            PlayerCombatProne prone = m_controller.Combat.Prone;
            // Search range and angle come from the player's combat prone settings.
            Targetable target = TargetUtils.FindProneTarget(m_targetable, forward, prone.Range, prone.Angle, null);

            var targetsByTargetable = ActorManager.Instance.TargetsByTargetable;

            Actor targetActor;
            // A target with no actor entry is handled the same as no target at all.
            if (target != null && targetsByTargetable.TryGetValue(target, out targetActor))
            {
                targetActor.PostSoftStimulus(m_softStimulusKey, m_softStimulusTimeBuffer);
                DoUIHint(InputHintsUI.HintType.ProneFinisher, target);
            }
            else
            {
                InputHintsUI.StopHint(InputHintsUI.HintType.ProneFinisher);
            }

            // With the default 0.1, searches run at most about ten times per second.
            m_nextPost = Time.time + m_postInterval;
        }

        return true;
    }

    /// <summary>
    /// Attaches the hint to the target model's "parry" node for three seconds; it returns without a
    /// hint when there is no AIController or model.
    /// </summary>
    private void DoUIHint(InputHintsUI.HintType a_hintType, Targetable a_target)
    {
        var controller = a_target.GetComponent<AIController>();
        if (controller == null)
        {
            return;
        }

        var model = controller.Model;
        if (model == null)
        {
            return;
        }

        var attachNode = model.FindAttachNode("parry");
        var transform = model.transform;
        const float HintDuration = 3f;
        InputHintsUI.Hint(a_hintType, attachNode, transform, HintDuration);
    }
}
