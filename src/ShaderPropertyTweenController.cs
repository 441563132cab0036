/*
 * Plays a configured ShaderProperty on the effect's model at Init. It counts as done once that
 * property is inactive, or when none is set, and the base effect is done; Stop forwards to the
 * property.
 */
using UnityEngine;

public class ShaderPropertyTweenController : EffectController
{
    [SerializeField] ShaderProperty m_propertyTween;

    public override bool IsDone
    {
        get { return ((m_propertyTween == null) || (m_propertyTween.IsActive == false)) && base.IsDone; }
    }

    public override void Init(EffectInstance a_effectInstance, Effect.Attachment a_attachment, Model a_model, EffectContext? a_context)
    {
        base.Init(a_effectInstance, a_attachment, a_model, a_context);
        if (m_propertyTween == null)
        {
            return;
        }

        m_propertyTween.Play(a_model);
    }

    public override EffectChannel Channel()
    {
        return EffectChannel.Visual;
    }

    public void Stop()
    {
        if (m_propertyTween == null)
        {
            return;
        }

        m_propertyTween.Stop();
    }
}
