/*
 * Base for one step of a trap sequence: subclasses supply Process, and ProcessPhase wraps it with
 * effects on the parent Trap's model. Before the step, ProcessPhase subscribes to the model
 * animator's events and fires the start effect. Afterwards it unsubscribes, sends a tag + "_stop"
 * effect for each effect an animation event left running, and fires the stop effect. If the model
 * or effect set is missing, Process still runs, but no effects fire and no subscription is made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fentera.Traps;
using UnityEngine;

public abstract class TrapPhase : MonoBehaviour
{
	[SerializeField]
	private string m_startEffect;

	[SerializeField]
	private string m_stopEffect;

	private List<string> m_startedEffects = new List<string>();

	protected Trap Trap
	{
		get
		{
			return ObjectUtils.GetParent<Trap>(base.transform.parent);
		}
	}

	private Model Model
	{
		get
		{
			return ModelUtils.GetModel<Trap>(Trap);
		}
	}

	private EffectSet EffectSet
	{
		get
		{
			return EffectUtils.GetEffectSet<Trap>(Trap);
		}
	}

	protected virtual void Awake()
	{
	}

	public IEnumerator ProcessPhase()
	{
		Model model = Model;
		EffectSet effectSet = EffectSet;
		if ((bool)model && (bool)effectSet)
		{
			if (model.AnimatorProxy != null)
			{
				AnimatorEvents animatorEvents = AnimatorEvents.Get(model.AnimatorProxy);
				animatorEvents.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)Delegate.Combine(animatorEvents.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
			}
			if (!string.IsNullOrEmpty(m_startEffect))
			{
				effectSet.Trigger(m_startEffect, model);
			}
		}
		IEnumerator processEnumerator = Process();
		// Stepping Process by hand and yielding each value again passes its waits, such as
		// WaitForSeconds, up to whatever coroutine runs ProcessPhase.
		while (processEnumerator.MoveNext())
		{
			yield return processEnumerator.Current;
		}
		if ((bool)model && (bool)effectSet)
		{
			if (model.AnimatorProxy != null)
			{
				AnimatorEvents animatorEvents2 = AnimatorEvents.Get(model.AnimatorProxy);
				animatorEvents2.OnAnimationEvent = (AnimatorEvents.AnimationEventDelegate)Delegate.Remove(animatorEvents2.OnAnimationEvent, new AnimatorEvents.AnimationEventDelegate(OnAnimationEvent));
			}
			for (int i = 0; i < m_startedEffects.Count; i++)
			{
				string tag = m_startedEffects[i];
				effectSet.Trigger(tag + "_stop", model);
			}
			m_startedEffects.Clear();
			if (!string.IsNullOrEmpty(m_stopEffect))
			{
				effectSet.Trigger(m_stopEffect, model);
			}
		}
	}

	protected abstract IEnumerator Process();

	/// <summary>
	/// Only "effect_" events are handled, and each one triggers its registered effect. A Default
	/// event counts as started when floatParameter is nonzero and a Start event always does; a Stop
	/// event removes its tag so ProcessPhase will not stop it again, and any other type throws.
	/// </summary>
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{
		string s = a_animationEvent.stringParameter;
		if (s.StartsWith("effect_"))
		{
			Model model = ModelUtils.GetModel<Trap>(Trap);
			EffectSet effectSet = EffectUtils.GetEffectSet<Trap>(Trap);
			EffectEventInfo effectEventInfo = EffectEventRegistry.Get(s);
			effectSet.Trigger(effectEventInfo.Name, model);
			bool started;
			switch (effectEventInfo.Type)
			{
			case EffectEventType.Default:
				started = a_animationEvent.floatParameter != 0f;
				break;
			case EffectEventType.Start:
				started = true;
				break;
			case EffectEventType.Stop:
				started = false;
				m_startedEffects.Remove(effectEventInfo.Tag);
				break;
			default:
				throw new NotSupportedException();
			}
			if (started)
			{
				m_startedEffects.Add(effectEventInfo.Tag);
			}
		}
	}
}
