/*
 * Animates the BlendAmount of a BlurRampEffect between a show and a hide value with a Go tween,
 * and switches the effect component on and off around that animation. Show enables the effect when
 * its tween actually starts, after the delay, and Hide disables it once its tween completes.
 * SnapShow and SnapHide only set BlendAmount and leave enabled unchanged. ShowDelay and HideDelay
 * both read and write the same m_initialDelay field.
 */
#region

using UnityEngine;

#endregion

#pragma warning disable 0414        // private field assigned but not used.

public class CameraBlurBlendTween : IMenuTween
{
    [SerializeField] private BlurRampEffect m_blurRampEffect;

    [SerializeField] private float m_tweenTime = 0.3f;
    [SerializeField] private float m_initialDelay;
    [SerializeField] private GoEaseType m_easeType = GoEaseType.QuintInOut;

    [SerializeField] private float m_showBlendValue = 1.0f;
    [SerializeField] private float m_hideBlendValue;

    private GoTween m_currentTween;

    public override float ShowDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }
    public override float HideDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }

    public override float Show(float a_delay)
    {
        // Stops any running show or hide tween before the new one is created, so only one tween
        // drives BlendAmount at a time.
        if (m_currentTween != null)
        {
            m_currentTween.destroy();
        }

        // The caller's shared delay is added to this component's own; e.g. a_delay 0.2 and
        // m_initialDelay 0.1 start the tween after 0.3 s, and with m_tweenTime 0.3 Show returns
        // 0.6.
        float delay = a_delay + m_initialDelay;

        m_currentTween =
            Go.to( m_blurRampEffect, m_tweenTime,
                   new GoTweenConfig().floatProp( "BlendAmount", m_showBlendValue, false ).setEaseType( m_easeType ).setDelay( delay ).onStart( OnTweenStart ) );

        return m_tweenTime + delay;
    }

    public override float Hide()
    {
        if(m_currentTween != null)
        {
            m_currentTween.destroy();
        }

        m_currentTween =
            Go.to( m_blurRampEffect, m_tweenTime,
                   new GoTweenConfig().floatProp( "BlendAmount", m_hideBlendValue, false ).setEaseType( m_easeType ).setDelay( m_initialDelay ).onComplete( OnTweenComplete ) );

        // Hide takes no caller delay, so only m_initialDelay is added: with the values above it
        // returns 0.3 + 0.1 = 0.4.
        float result = m_tweenTime + m_initialDelay;
        return result;
    }

    public override void  SnapShow()
    {
        m_blurRampEffect.BlendAmount = m_showBlendValue;
    }

    public override void  SnapHide()
    {
        m_blurRampEffect.BlendAmount = m_hideBlendValue;
    }

    /// <summary>
    /// Runs from onStart, so during the delay the effect keeps whatever enabled state it had.
    /// </summary>
    private void OnTweenStart(AbstractGoTween a_tween)
    {
        m_blurRampEffect.enabled = true;
    }

    private void OnTweenComplete(AbstractGoTween a_tween)
    {
        m_blurRampEffect.enabled = false;
    }

    public override GoTween currentTween { get { return m_currentTween; } }
}
