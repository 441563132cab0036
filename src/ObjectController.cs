/*
 * Base controller for objects whose states and animations fire effects from an effect set on the
 * model. Subclasses announce states with TriggerStateStart and TriggerStateStop, which fire
 * name_start and name_stop effects, and call OnObjectStateChange to end effects started by
 * animation events. Animation events whose string begins with "effect_" are looked up in the
 * registry, fired, and their tags kept in m_startedEffects until stopped or cleared. HitBy gives
 * subclasses an OnObjectReset hook before the base hit handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectController : Controller
{
	/// <summary>
	/// Tags of effects started by animation events and not yet stopped; the same tag can appear
	/// more than once.
	/// </summary>
	private List<string> m_startedEffects = new List<string>();
	
	#region Initialization
	
	protected override void Awake()
	{
		base.Awake();

        if(Model != null)
        {
            var animator = Animator;
            if (animator != null)
            {
                var animatorEvents = AnimatorEvents.Get(animator);
                if(animatorEvents != null)
                {
                    animatorEvents.OnAnimationEvent += OnAnimationEvent;
                }
            }
        }
	}

	#endregion

	public override void HitBy(Hit a_hit, Vector3 a_direction)
	{
		var destroyable = GetComponent<Destroyable>();
		// && binds tighter than ||, so the reset runs for a missing Destroyable, a dead one, or an
		// unblocked hit whose category overlaps HitAndBlockable.
		if(destroyable == null || destroyable.IsDead || a_hit.Blocked == false && (a_hit.Effect.Container.Category & CombatCategory.HitAndBlockable) != 0)
		{
			OnObjectReset();
		}

		// Base handling runs whether or not the reset fired.
		base.HitBy(a_hit, a_direction);
	}
	
	protected virtual void OnObjectReset()
    {
    }

	protected void TriggerStateStart(string a_stateName)
	{  
		TriggerEffect(a_stateName + "_start");
	}
	protected void TriggerStateStop(string a_stateName)
	{
		TriggerEffect(a_stateName + "_stop");
	}
	
	private void TriggerEffect(string a_effect)
	{
		var effectSet = EffectSet;
		var model = Model;
		// Without an effect set or a model the effect is skipped.
		if(effectSet != null && model != null)
		{
			effectSet.Trigger(a_effect, model, null, EffectController.EffectChannel.None);
		}
	}
	
	protected void OnObjectStateChange()
	{
		ClearStartedEffects();
	}
	
	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
	{		
        var effectSet = EffectSet;
		var model = Model;
        if (effectSet != null && model != null)
		{
			string effectName = a_animationEvent.stringParameter;
			if (effectName.StartsWith("effect_"))
			{
                var eventInfo = EffectEventRegistry.Get(effectName);
                effectSet.Trigger(eventInfo.Name, model, null, EffectController.EffectChannel.None);
				
				bool add = false;
				switch(eventInfo.Type)
				{
					// Default events count as started only when their float parameter is nonzero;
					// Stop removes just the first matching tag.
					case EffectEventType.Default: add = a_animationEvent.floatParameter != 0.0f; break;
					case EffectEventType.Start: add = true; break;
					case EffectEventType.Stop: add = false; m_startedEffects.Remove(eventInfo.Tag); break;
					default: throw new System.NotSupportedException();
				}
				
				if(add)
				{
					m_startedEffects.Add(eventInfo.Tag);
				}
			}
		}
	}

    private void ClearStartedEffects()
    {
		var effectSet = EffectSet;
		var model = Model;
        // Without an effect set or a model the list is kept rather than cleared, so its tags are
        // stopped on a later call.
        if (effectSet != null && model != null)
		{
			for(int i=0; i< m_startedEffects.Count; ++i)
			{
				string effectName = m_startedEffects[i];
                // Each tracked tag is closed by firing the tag name plus "_stop".
                effectSet.Trigger(effectName + "_stop", model, null, EffectController.EffectChannel.None);
            }
			
			m_startedEffects.Clear();
		}
    }
}
