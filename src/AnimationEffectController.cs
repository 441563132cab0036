/*
 * Visual-channel effect controller that counts as done once its animation has stopped and the
 * minimum duration since enable has passed, and the base also reports done.
 */
using UnityEngine;

public class AnimationEffectController : EffectController
{
    [SerializeField]
    private Animation m_animation;
    [SerializeField]
    private float m_minimumDuration;
    private float m_time;

    public override bool IsDone
    {
        // A missing animation counts as done without waiting for the minimum duration.
        get { return ((m_animation == null || !m_animation.isPlaying && (Time.time - m_time) >= m_minimumDuration) && base.IsDone); }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_time = Time.time;
    }

    public override EffectChannel Channel()
    {
        return EffectChannel.Visual;
    }
}
