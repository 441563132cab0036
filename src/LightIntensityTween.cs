/*
 * Tweens a Light's intensity between m_show and m_hide through a LightIntensityPropertyTween, and
 * offers instant snaps to either value. The fields are protected so LightIntensityTweenDuration
 * can reuse the light, targets, delay and easing while replacing the timing. ShowDelay and
 * HideDelay both map to m_initialDelay.
 */
#region

using UnityEngine;

#endregion

public class LightIntensityTween : IMenuTween
{
    #region SerializedInEditor

    [SerializeField] protected Light m_light;
    [SerializeField] protected float m_show;
    [SerializeField] protected float m_hide;
    /// <summary>
    /// Length of both the show and the hide tween here.
    /// </summary>
    [SerializeField] private float m_duration;
    [SerializeField] protected float m_initialDelay;
    [SerializeField] protected GoEaseType m_easeType;

    #endregion

    protected GoTween m_currentTween;

    public override float ShowDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }
    public override float HideDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }

    public override float Show(float a_delay)
    {
        if (m_currentTween != null)
        {
            m_currentTween.destroy();
        }

        // e.g. a_delay 0.25 and m_initialDelay 0.25 give a 0.5 s delay; with m_duration 1.0 Show
        // returns 1.5.
        float delay = a_delay + m_initialDelay;

        m_currentTween =
            Go.to( m_light, m_duration,
                new GoTweenConfig().addTweenProperty( new LightIntensityPropertyTween( m_show, false ) ).setEaseType( m_easeType ).setDelay( delay ) );

        return m_duration + delay;
    }

    public override float Hide()
    {
        if (m_currentTween != null)
        {
            m_currentTween.destroy();
        }

        m_currentTween =
            Go.to( m_light, m_duration,
                new GoTweenConfig().addTweenProperty( new LightIntensityPropertyTween( m_hide, false ) ).setEaseType( m_easeType ).setDelay( m_initialDelay ) );

        // With no caller delay, the result is m_duration plus m_initialDelay only.
        return m_duration + m_initialDelay;
    }

    public override void  SnapShow()
    {
        m_light.intensity = m_show;
    }

    public override void  SnapHide()
    {
        m_light.intensity = m_hide;
    }

    public override GoTween currentTween { get { return m_currentTween; } }
}
