/*
 * Drives a group of ProtectionAttachment components from one ratio and relays their changes to
 * effects and AI. Start finds the parent Controller and Actor and this object's Model, then
 * subscribes to each attachment's OnFix and OnBreak. UpdateAttachments turns the ratio into a
 * count: attachments are broken from the front of the array and the rest are fixed. The handlers
 * trigger the attachment's named effect on the model and post a StimulusProtection to the actor,
 * each only when its target was found.
 */
using System;
using UnityEngine;

public class ProtectionAttachments : MonoBehaviour
{
	[SerializeField]
	private ProtectionAttachment[] m_attachments;

	[SerializeField]
	private bool m_useCurve;

	[SerializeField]
	private AnimationCurve m_curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	private Actor m_actor;

	private Controller m_controller;

	private Model m_model;

	private void Start()
	{
		Controller parent = ObjectUtils.GetParent<Controller>(base.transform);
		if (parent != null)
		{
			this.m_controller = parent;
		}
		Actor parent2 = ObjectUtils.GetParent<Actor>(base.transform);
		if (parent2 != null)
		{
			this.m_actor = parent2;
		}
		this.m_model = base.GetComponent<Model>();
		foreach (ProtectionAttachment protectionAttachment in this.m_attachments)
		{
			// Delegate.Combine appends these handlers and keeps any already assigned.
			protectionAttachment.OnFix = (ProtectionAttachment.StateChangeDelegate)Delegate.Combine(protectionAttachment.OnFix, new ProtectionAttachment.StateChangeDelegate(this.OnAttachmentFix));
			protectionAttachment.OnBreak = (ProtectionAttachment.StateChangeDelegate)Delegate.Combine(protectionAttachment.OnBreak, new ProtectionAttachment.StateChangeDelegate(this.OnAttachmentBreak));
		}
	}

	public void UpdateAttachments(float a_ratio)
	{
		// a_ratio is the remaining fraction, so 1 means nothing broken. When the curve is used it
		// remaps the broken fraction, and the result is clamped to 0..1. Example: 4 attachments at
		// ratio 0.3 give brokenRatio 0.7, RoundToInt(2.8) = 3 broken, and index 3 fixed.
		float brokenRatio = 1f - a_ratio;
		if (this.m_useCurve)
		{
			brokenRatio = Mathf.Clamp01(this.m_curve.Evaluate(brokenRatio));
		}
		int brokenCount = Mathf.RoundToInt((float)this.m_attachments.Length * brokenRatio);
		// Array order decides which attachments break first; SetState ignores unchanged states, so
		// only attachments that cross the threshold fire callbacks.
		for (int i = 0; i < brokenCount; i++)
		{
			this.m_attachments[i].SetState(ProtectionAttachment.State.Broken);
		}
		for (int j = brokenCount; j < this.m_attachments.Length; j++)
		{
			this.m_attachments[j].SetState(ProtectionAttachment.State.Unbroken);
		}
	}

	private void OnAttachmentFix(ProtectionAttachment a_attachment)
	{
		// The effect needs the controller, its EffectSet and the model; the stimulus is posted
		// independently of that check.
		if (this.m_controller != null && this.m_controller.EffectSet != null && this.m_model != null)
		{
			this.m_controller.EffectSet.Trigger(a_attachment.FixEffect, this.m_model, null, EffectController.EffectChannel.None);
		}
		if (this.m_actor != null)
		{
			this.m_actor.PostStimulus(new StimulusProtection(a_attachment));
		}
	}

	private void OnAttachmentBreak(ProtectionAttachment a_attachment)
	{
		if (this.m_controller != null && this.m_controller.EffectSet != null && this.m_model != null)
		{
			this.m_controller.EffectSet.Trigger(a_attachment.BreakEffect, this.m_model, null, EffectController.EffectChannel.None);
		}
		if (this.m_actor != null)
		{
			this.m_actor.PostStimulus(new StimulusProtection(a_attachment));
		}
	}
}
