/*
 * Moves one edge anchor of a UIPanel between a show and a hide relative value, either animated
 * with a Go tween or set at once. GetAnchor picks the anchor from m_anchorType, and all four show
 * and hide methods go through it, so changing the enum in the editor moves every operation to a
 * different edge.
 */
#region

using System;
using UnityEngine;

#endregion

public class AnchorWipe : IMenuTween
{
    public enum AnchorType
    {
        Left,
        Right,
        Bottom,
        Top
    }

    [SerializeField] private float m_showValue;
    [SerializeField] private float m_hideValue;
    [SerializeField] private float m_duration;
    [SerializeField] private UIPanel m_panel;
    [SerializeField] private AnchorType m_anchorType;
    [SerializeField] private float m_showDelay;
    [SerializeField] private float m_hideDelay;

    private GoTween m_currentTween;

    public override float ShowDelay { get { return m_showDelay; } set { m_showDelay = value; } }
    public override float HideDelay { get { return m_hideDelay; } set { m_hideDelay = value; } }

    public override float Show(float a_delay)
    {
        // The returned time is the tween length plus ShowDelay; e.g. m_duration 0.4 and ShowDelay
        // 0.1 return 0.5 seconds until the anchor settles.
        UIRect.AnchorPoint anchor = GetAnchor();
        m_currentTween =
            Go.to( anchor, m_duration, new GoTweenConfig().addTweenProperty( new AnchorRelativeTween( m_showValue, false ) ).setDelay( ShowDelay ) );

        return m_duration + ShowDelay;
    }

    public override float Hide()
    {
        UIRect.AnchorPoint anchor = GetAnchor();
        m_currentTween =
            Go.to( anchor, m_duration, new GoTweenConfig().addTweenProperty( new AnchorRelativeTween( m_hideValue, false ) ).setDelay(HideDelay) );
        // With m_duration 0.4 and HideDelay 0.3 this returns 0.7; the show and hide delays are set
        // separately.
        return m_duration + HideDelay;
    }

    public override void  SnapShow()
    {
        UIRect.AnchorPoint anchor = GetAnchor();
        // Writes the relative value directly, with no tween, delay or easing.
        anchor.relative = m_showValue;
    }

    public override void  SnapHide()
    {
        UIRect.AnchorPoint anchor = GetAnchor();
        anchor.relative = m_hideValue;
    }

    public override GoTween currentTween { get { return m_currentTween; } }

    private UIRect.AnchorPoint GetAnchor()
    {
        switch ( m_anchorType )
        {
            case AnchorType.Left:
                return m_panel.leftAnchor;
            case AnchorType.Right:
                return m_panel.rightAnchor;
            case AnchorType.Bottom:
                return m_panel.bottomAnchor;
            case AnchorType.Top:
                return m_panel.topAnchor;

            default:
                // Reached only if m_anchorType holds an integer outside the four declared members.
                throw new ArgumentOutOfRangeException();
        }
    }
}
