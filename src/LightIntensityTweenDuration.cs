/*
 * Replaces LightIntensityTween's Show and Hide so each direction has its own tween length and its
 * own separately returned duration. The value a caller waits on is the reported duration, not the
 * real one, so the caller can move on before the light finishes or wait past it. Delay, targets,
 * easing and the tween reference come from the base class.
 */
#region

using UnityEngine;

#endregion

/// <summary>
/// Tweens the intensity of a light, introducing overrides for the duration value, return value should then be a return duration value.
/// </summary>
public class LightIntensityTweenDuration : LightIntensityTween
{
    #region SerializedInEditor
    /// <summary>
    /// Real tween length for Show; the base class's m_duration is not used by these overrides.
    /// </summary>
    [SerializeField] private float m_showDuration;
    /// <summary>
    /// Time Show reports instead of m_showDuration, before the delay is added.
    /// </summary>
    [SerializeField] private float m_showReportedDuration;
    [SerializeField] private float m_hideDuration;
    [SerializeField] private float m_hideReportedDuration;
    #endregion

    public override float Show(float a_delay)
    {
        if (m_currentTween != null)
        {
            m_currentTween.destroy();
        }

        float delay = a_delay + m_initialDelay;

        m_currentTween =
            Go.to( m_light, m_showDuration,
                   new GoTweenConfig().addTweenProperty( new LightIntensityPropertyTween( m_show, false ) ).setEaseType( m_easeType ).setDelay( delay ) );

        // e.g. m_showDuration 1.0, m_showReportedDuration 0.4 and a total delay of 0.2: the light
        // fades for 1.0 s after the delay, but Show returns 0.6.
        return m_showReportedDuration + delay;
    }

    public override float Hide()
    {
        if (m_currentTween != null)
        {
            m_currentTween.destroy();
        }

        m_currentTween =
            Go.to( m_light, m_hideDuration,
                   new GoTweenConfig().addTweenProperty( new LightIntensityPropertyTween( m_hide, false ) ).setEaseType( m_easeType ).setDelay( m_initialDelay ) );

        // Hide reports m_hideReportedDuration plus m_initialDelay, independent of m_hideDuration.
        return m_hideReportedDuration + m_initialDelay;
    }
}
