/*
 * Animates the BlurSpread of a BlurRampEffect between a show and a hide value. Show and Hide each
 * destroy the running tween first and then start a new one. The effect is enabled when a show
 * tween starts and disabled when a hide tween completes; the snap methods set BlurSpread only.
 * Both delay properties share m_initialDelay.
 */
#region

using UnityEngine;

#endregion

public class CameraBlurSpreadTween : IMenuTween
{
    [SerializeField] private BlurRampEffect m_blurRampEffect;

    [SerializeField] private float m_tweenTime = 0.3f;
    [SerializeField] private float m_initialDelay;
    [SerializeField] private GoEaseType m_easeType = GoEaseType.QuintInOut;

    [SerializeField] private float m_showSpreadValue = 1.0f;
    [SerializeField] private float m_hideSpreadValue;

    private GoTween m_currentTween;

    public override float ShowDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }
    public override float HideDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }
    
    public override float Show(float a_delay)
    {
        if (m_currentTween != null)
            m_currentTween.destroy();

        // For a_delay 0.5 and m_initialDelay 0.0 the spread starts after 0.5 s; with the default
        // m_tweenTime of 0.3, Show returns 0.8.
        float delay = a_delay + m_initialDelay;

        m_currentTween =
            Go.to( m_blurRampEffect, m_tweenTime,
                new GoTweenConfig().floatProp( "BlurSpread", m_showSpreadValue, false ).setEaseType( m_easeType ).setDelay( delay ).onStart( OnTweenStart ) );

        return m_tweenTime + delay;
    }

    public override float Hide()
    {
        if (m_currentTween != null)
            m_currentTween.destroy();

        m_currentTween =
            Go.to( m_blurRampEffect, m_tweenTime,
                new GoTweenConfig().floatProp( "BlurSpread", m_hideSpreadValue, false ).setEaseType( m_easeType ).setDelay( m_initialDelay ).onComplete( OnTweenComplete ) );

        // Only this component's own delay applies to hiding; with defaults 0.3 + 0 returns 0.3.
        float result = m_tweenTime + m_initialDelay;
        return result;
    }

    public override void  SnapShow()
    {
        m_blurRampEffect.BlurSpread = m_showSpreadValue;
    }

    public override void  SnapHide()
    {
        m_blurRampEffect.BlurSpread = m_hideSpreadValue;
    }

    private void  OnTweenStart(AbstractGoTween a_tween)
    {
        m_blurRampEffect.enabled = true;
    }

    /// <summary>
    /// Called only when the hide tween finishes, so a tween destroyed early by a new Show does not
    /// reach this.
    /// </summary>
    private void  OnTweenComplete(AbstractGoTween a_tween)
    {
        m_blurRampEffect.enabled = false;
    }

    public override GoTween currentTween { get { return m_currentTween; } }
}
