/*
 * Moves a material instance's main texture offset to the show or hide offset with a GoKit tween.
 * Each new tween destroys the previous one, so the last call wins. The float returned is the
 * seconds until that tween ends.
 */
using UnityEngine;

/// <summary>
/// Scrolls the texture offset of a material instance between a show and a hide value.
/// </summary>
public class UVOffsetTween : IMenuTween
{
    [SerializeField] private MaterialInstanceRef m_materialInstanceRef;
    [SerializeField] protected float m_initialDelay = 0;
    [SerializeField] private Vector2 m_showOffset;
    [SerializeField] private Vector2 m_hideOffset;
    [SerializeField] protected float tweenTime = 0.3f;
    [SerializeField] protected GoEaseType easeType = GoEaseType.QuintOut;

    GoTween m_currentTween;

    /// <summary>
    /// ShowDelay and HideDelay both read and write m_initialDelay, so setting one changes the
    /// other.
    /// </summary>
    public override float ShowDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }
    public override float HideDelay { get { return m_initialDelay; } set { m_initialDelay = value; } }

    public override float Show(float a_delay)
    {
        // The caller's delay is added to the initial delay; Hide uses the initial delay alone.
        // With tweenTime 0.3, initial 0.1 and a_delay 0.2, Show returns 0.6.
        return TweenTo(m_showOffset, a_delay + m_initialDelay);
    }

    public override float Hide()
    {
        return TweenTo(m_hideOffset, m_initialDelay);
    }

    public override void SnapShow()
    {
        m_materialInstanceRef.MaterialInstance.mainTextureOffset = m_showOffset;
    }

    public override void SnapHide()
    {
        m_materialInstanceRef.MaterialInstance.mainTextureOffset = m_hideOffset;
    }

    public override GoTween currentTween { get { return m_currentTween; } }

    private float TweenTo(Vector2 a_offset, float a_delay)
    {
        if (m_currentTween != null)
        {
            // Stops a show and a hide from both writing the offset at once.
            m_currentTween.destroy();
        }

        // The offset is absolute, not relative, so the tween runs from wherever the offset is now.
        m_currentTween = Go.to(m_materialInstanceRef.MaterialInstance, tweenTime,
            new GoTweenConfig().vector2Prop("mainTextureOffset", a_offset, false).setEaseType(easeType).setDelay(a_delay));
        return tweenTime + a_delay;
    }
}
