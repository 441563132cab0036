/*
 * Routes animator events whose string parameter begins with "effect_" to this object's effect set,
 * and keeps a list of tags for effects that have been started. Start looks up the effect set and
 * the model, then subscribes to the model's animator events. Each matching event is looked up in
 * the registry and triggered. Its tag is then added to or removed from the started list, depending
 * on the event type.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationEffects : MonoBehaviour
{
    private EffectSet m_effectSet;
    private Model m_model;
    private BetterList<string> m_startedEffects = new BetterList<string>();

    // Use this for initialization
    void Start()
    {
        m_effectSet = EffectUtils.GetEffectSet(this);
        m_model = ModelUtils.GetModel(this);
        AnimatorEvents animatorEvents = AnimatorEvents.Get(m_model.AnimatorProxy);
        animatorEvents.OnAnimationEvent += OnAnimationEvent;
    }

    private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_animationEvent)
    {
        string eventName = a_animationEvent.stringParameter;
        if (eventName.StartsWith("effect_"))
        {
            EffectEventInfo eventInfo = EffectEventRegistry.Get(eventName);

            if (m_effectSet != null)
            {
                m_effectSet.Trigger(eventInfo.Name, m_model);
                bool start;
                switch (eventInfo.Type)
                {
                    case EffectEventType.Default:
                        // For Default events the float parameter decides: any nonzero value, such
                        // as 1, counts as a start, and 0 does not.
                        start = a_animationEvent.floatParameter != 0;
                        break;
                    case EffectEventType.Start:
                        start = true;
                        break;
                    case EffectEventType.Stop:
                        start = false;
                        m_startedEffects.Remove(eventInfo.Tag);
                        break;
                    default:
                        // Any event type other than these three throws, so a new type needs its
                        // own case here.
                        throw new System.NotSupportedException();
                }
                if (start)
                {
                    m_startedEffects.Add(eventInfo.Tag);
                }
            }
        }
    }
}
