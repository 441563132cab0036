/*
 * Each frame this keeps the proxy at the target model's "hit" attach node. It applies effects to
 * the target when the configured animation state fires a "hit" event. Engage registers a
 * state-exit delegate and an event handler on the model's animator, and disengage removes both
 * before calling the base. Leaving the state disengages the proxy.
 */
using UnityEngine;

public class CombatProxyKrakenClaw : CombatProxy
{
	[SerializeField] private string m_animation;


	private void Update()
	{
		CombatTarget target = this.Target;

		if (target.Targetable)
		{
			Model targetModel = ModelUtils.GetModel(Target.Targetable);

			if (targetModel)
			{
				Transform hitAttachNode = targetModel.FindAttachNode("hit");
				transform.position = hitAttachNode.position;
			}
		}
	}

	protected override void OnEngage()
	{
		base.OnEngage();

		AnimatorProxy animatorProxy = Model.AnimatorProxy;
		animatorProxy.SetStateExitedDelegate(m_animation, OnAnimationExit);

		AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
		animatorEvents.OnAnimationEvent += OnAnimationEvent;
	}

	protected override void OnDisengage()
	{
		AnimatorProxy animatorProxy = Model.AnimatorProxy;
		animatorProxy.SetStateExitedDelegate(m_animation, null);

		AnimatorEvents animatorEvents = AnimatorEvents.Get(animatorProxy);
		animatorEvents.OnAnimationEvent -= OnAnimationEvent;

		base.OnDisengage();
	}


	private void OnAnimationExit(AnimatorStateInfo? a_stateInfo)
	{
		Disengage();
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		// Events from other states are ignored, so the shared animator only triggers hits during
		// the configured animation.
		if (!a_animatorEvents.IsEventFromState(m_animation, a_animationEvent))
			return;

		switch (a_animationEvent.stringParameter)
		{
		case "hit":
			OnHit();
			break;
		}
	}

	private void OnHit()
	{
		CombatTarget target = this.Target;

		// The target is checked again at hit time, because it may be gone or no longer valid since
		// engage.
		if (target.Targetable)
		{
			if (IsTarget(Target.Targetable))
			{
				ApplyEffects(Target, transform);
			}
		}
	}
}
